/*
 * Draws the default layout: header, spinner, a page header built from the private fields, then the
 * page body. Everything sits inside a fixed CascadingValue of the layout itself, so pages under
 * Body get this same instance and fill the header through Reset and the Set methods. Each of those
 * stores a value and calls StateHasChanged. The fields live as long as the layout instance, so
 * they carry over from one page to the next unless the page calls Reset, as the policy list does
 * before SetTitle.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using ZENNOLOR.Homepage.Client.Shared.Components;
using ZENNOLOR.Homepage.Shared.Models;

namespace ZENNOLOR.Homepage.Client.Shared
{
    /// <summary>
    /// The default layout. It cascades itself, so a page can fill the page header above its body
    /// through the setters; each setter re-renders the layout.
    /// </summary>
    public class MainLayout : LayoutComponentBase
    {
        private string? _title;
        private string? _subtitle;
        private string? _downloadUrl;
        private string? _downloadLabel;
        private BlogPostDto? _blog;
        private string? _backgroundImage;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<MainLayout>>(0);
            builder.AddComponentParameter(1, "Value", this);
            // IsFixed means the cascade never tracks or re-renders subscribers; pages see changes
            // only because they hold this very instance and call its methods.
            builder.AddComponentParameter(2, "IsFixed", true);
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(child =>
            {
                child.OpenComponent<Header>(4);
                child.CloseComponent();
                child.OpenComponent<PageSpinner>(5);
                child.CloseComponent();

                child.OpenElement(6, "header");
                child.AddAttribute(7, "class", "page-header");
                // While no background image is set, the style attribute is left out altogether
                // instead of being written with an empty url.
                if (_backgroundImage is not null)
                {
                    // The URL sits in a single-quoted CSS url(). Blazor encodes the attribute, so
                    // the quotes show up as &#x27; in the prerendered HTML, as the prerender test
                    // expects.
                    child.AddAttribute(8, "style", $"background-image: url('{_backgroundImage}')");
                }
                child.OpenElement(9, "div");
                child.AddAttribute(10, "class", "container");
                // The post heading comes first; a title set as well adds a second h1 after the
                // author and date.
                if (_blog is not null)
                {
                    child.OpenElement(11, "h1");
                    child.AddContent(12, _blog.Title);
                    child.CloseElement();
                    child.OpenElement(13, "div");
                    child.AddAttribute(14, "class", "author");
                    child.OpenElement(15, "img");
                    child.AddAttribute(16, "src", _blog.Author.AvatarUrl);
                    child.AddAttribute(17, "alt", _blog.Author.DisplayName);
                    child.CloseElement();
                    child.OpenElement(18, "span");
                    child.AddContent(19, " by ");
                    child.OpenElement(20, "b");
                    child.AddContent(21, _blog.Author.DisplayName);
                    child.CloseElement();
                    child.CloseElement();
                    child.CloseElement();
                    child.OpenElement(22, "small");
                    child.AddAttribute(23, "class", "post-date");
                    // Converted to the local time of whichever machine renders it, so prerendered
                    // and browser output can differ by time zone. The format gives the day as two
                    // digits, the full month name, the year and 24-hour time.
                    child.AddContent(24, _blog.PublishedAt.ToLocalTime().ToString("dd MMMM, yyyy HH:mm"));
                    child.CloseElement();
                }
                if (_title is not null)
                {
                    child.OpenElement(25, "h1");
                    child.AddContent(26, _title);
                    child.CloseElement();
                }
                if (_subtitle is not null)
                {
                    child.OpenElement(27, "p");
                    child.AddContent(28, _subtitle);
                    child.CloseElement();
                }
                if (_downloadUrl is not null)
                {
                    child.OpenElement(29, "a");
                    child.AddAttribute(30, "href", _downloadUrl);
                    child.AddAttribute(31, "class", "button-download");
                    // The bare download attribute makes the browser save the target file instead
                    // of opening it.
                    child.AddAttribute(32, "download");
                    child.AddContent(33, _downloadLabel);
                    child.CloseElement();
                }
                child.CloseElement();
                child.CloseElement();

                child.OpenElement(34, "main");
                child.AddContent(35, Body);
                child.CloseElement();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Clears everything the setters set, so a page starts from an empty page header.
        /// </summary>
        public void Reset()
        {
            // Each block in BuildRenderTree is guarded by a null check on one of these fields, so
            // once they are cleared the page header draws as an empty container.
            _title = _subtitle = _downloadUrl = _downloadLabel = _backgroundImage = null;
            _blog = null;
            StateHasChanged();
        }

        public void SetTitle(string title)
        {
            _title = title;
            StateHasChanged();
        }

        public void SetSubtitle(string subtitle)
        {
            _subtitle = subtitle;
            StateHasChanged();
        }

        public void SetDownload(string url, string label)
        {
            _downloadUrl = url;
            _downloadLabel = label;
            StateHasChanged();
        }

        public void SetBlog(BlogPostDto post)
        {
            _blog = post;
            StateHasChanged();
        }

        public void SetBackgroundImage(string url)
        {
            _backgroundImage = url;
            StateHasChanged();
        }
    }
}
