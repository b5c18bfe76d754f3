/*
 * Shows one blog post, chosen by the GUID in the route, and renders its Markdown body as HTML. It
 * also writes Open Graph and Twitter meta tags and a page title into the document head.
 * OnInitializedAsync loads the post either from persistent component state under "blogpost" or
 * from /api/blog/{id}, then hands the post and its thumbnail to the layout. When the same instance
 * later receives a different PostId, OnParametersSetAsync fetches the new post and hands it over
 * the same way; a matching id makes no request. The persisting callback saves the current post and
 * is released on disposal.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ZENNOLOR.Homepage.Client.Services.Interfaces;
using ZENNOLOR.Homepage.Client.Shared;
using ZENNOLOR.Homepage.Shared.Models;
using Newtonsoft.Json;
using Markdig;

namespace ZENNOLOR.Homepage.Client.Pages
{
    [Route("/blog/{PostId:guid}")]
    public class BlogPost : ComponentBase, IDisposable
    {
        [Inject]
        private PersistentComponentState ApplicationState { get; set; }
        [Inject]
        NavigationManager NavigationManager { get; set; }
        [Inject]
        private ILoadingScreenService _loadingScreen { get; set; } = default!;
        [Inject]
        private HttpClient Http { get; set; }
        [CascadingParameter]
        public MainLayout Layout { get; set; } = default!;
        [Parameter]
        public Guid? PostId { get; set; } = default!;

        /// <summary>
        /// Null until the first load finishes; the render code checks for null while the fetch is
        /// awaited.
        /// </summary>
        BlogPostDto _post = default!;
        private PersistingComponentStateSubscription persistingSubscription;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<HeadContent>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(child =>
            {
                // Head tags are emitted only once a post exists, so the head carries none of them
                // during the first load.
                if (_post != null)
                {
                    // BaseUri ends with a slash, so this yields the post's absolute address, which
                    // is reused for og:url and twitter:url.
                    var postUrl = NavigationManager.BaseUri + "blog/" + PostId.ToString();

                    child.OpenElement(2, "meta");
                    child.AddAttribute(3, "property", "og:title");
                    child.AddAttribute(4, "content", _post.Title);
                    child.CloseElement();
                    child.AddMarkupContent(5, "\r\n        ");

                    child.OpenElement(6, "meta");
                    child.AddAttribute(7, "property", "og:image");
                    child.AddAttribute(8, "content", _post.ThumbnailUrl);
                    child.CloseElement();
                    // Meta tags with fixed values are added together as one literal markup block.
                    child.AddMarkupContent(9, "\r\n        <meta property=\"og:image:alt\" content=\"Blog post thumbnail\">\r\n        <meta property=\"og:type\" content=\"website\">\r\n        <meta property=\"og:locale\" content=\"en_GB\">\r\n        ");

                    child.OpenElement(10, "meta");
                    child.AddAttribute(11, "property", "og:url");
                    child.AddAttribute(12, "content", postUrl);
                    child.CloseElement();
                    child.AddMarkupContent(13, "\r\n        <meta property=\"og:site_name\" content=\"ZENNOLOR Blog\">");
                    child.AddMarkupContent(14, "<meta name=\"twitter:card\" content=\"summary_large_image\">\r\n        ");

                    child.OpenElement(15, "meta");
                    child.AddAttribute(16, "property", "twitter:domain");
                    child.AddAttribute(17, "content", NavigationManager.BaseUri);
                    child.CloseElement();
                    child.AddMarkupContent(18, "\r\n        ");

                    child.OpenElement(19, "meta");
                    child.AddAttribute(20, "property", "twitter:url");
                    child.AddAttribute(21, "content", postUrl);
                    child.CloseElement();
                    child.AddMarkupContent(22, "\r\n        ");

                    child.OpenElement(23, "meta");
                    child.AddAttribute(24, "name", "twitter:title");
                    child.AddAttribute(25, "content", _post.Title);
                    child.CloseElement();
                    child.AddMarkupContent(26, "\r\n        ");

                    child.OpenElement(27, "meta");
                    child.AddAttribute(28, "name", "twitter:image");
                    child.AddAttribute(29, "content", _post.ThumbnailUrl);
                    child.CloseElement();
                }
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(30, "\r\n\r\n");

            builder.OpenComponent<PageTitle>(31);
            builder.AddAttribute(32, "ChildContent", (RenderFragment)(child =>
            {
                child.AddContent(33, "ZENNOLOR ~ ");
                // The title reads "ZENNOLOR ~ Loading" until the post arrives, then "ZENNOLOR ~ "
                // followed by the post title.
                if (_post == null)
                {
                    child.AddContent(34, "Loading");
                }
                else
                {
                    child.AddContent(35, _post.Title);
                }
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(36, "\r\n\r\n    ");

            builder.OpenElement(37, "section");
            builder.AddAttribute(38, "class", "content-section");
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "container");
            if (_post != null)
            {
                // A new pipeline is built on every render in which a post exists.
                var pipeline = new MarkdownPipelineBuilder().UseAdvancedExtensions().Build();

                builder.OpenElement(41, "div");
                builder.AddAttribute(42, "class", "blog-post single-post");
                builder.OpenElement(43, "div");
                builder.AddAttribute(44, "class", "post-content");
                // MarkupString inserts the generated HTML without encoding, so tags produced from
                // the Markdown become real elements.
                builder.AddContent(45, new MarkupString(Markdown.ToHtml(_post.Content, pipeline)));
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();

            // Blazor awaits OnInitializedAsync before calling this method, so _post is already set
            // here. On the first load the ids therefore match and nothing is fetched again.
            if (PostId != null)
            {
                // Compares the nullable route value with the loaded post's Id; it differs only
                // after navigation to another post reuses this instance.
                if (PostId != _post.Id)
                {
                    _loadingScreen.SetLoading(true);
                    var json = await Http.GetStringAsync("/api/blog/" + PostId.ToString());
                    _loadingScreen.SetLoading(false);
                    _post = JsonConvert.DeserializeObject<BlogPostDto>(json);
                    // Same order as in the first load: Reset, then the post, then its thumbnail as
                    // the background.
                    Layout.Reset();
                    Layout.SetBlog(_post);
                    
                    Layout.SetBackgroundImage(_post.ThumbnailUrl);

                }
            }
        }

        protected override async Task OnInitializedAsync()
        {
            persistingSubscription = ApplicationState.RegisterOnPersisting(PersistBlogPost);
            
            // A hit means an earlier render saved this post, so no request is made; taking the
            // entry also removes it from state.
            if (!ApplicationState.TryTakeFromJson<BlogPostDto>("blogpost", out var restored))
            {
                _loadingScreen.SetLoading(true);
                var json = await Http.GetStringAsync("/api/blog/" + PostId.ToString());
                _loadingScreen.SetLoading(false);
                _post = JsonConvert.DeserializeObject<BlogPostDto>(json);
                Layout.Reset();
            }
            else
            {
                _post = restored!;
            }
            
            // Both paths reach this point, so the layout receives the post whether it was fetched
            // or restored.
            Layout.SetBlog(_post);
            
            Layout.SetBackgroundImage(_post.ThumbnailUrl);
        }
        
        private Task PersistBlogPost()
        {
            // Uses the same key that OnInitializedAsync tries to take.
            ApplicationState.PersistAsJson("blogpost", _post);
            return Task.CompletedTask;
        }
        
        void IDisposable.Dispose()
        {
            persistingSubscription.Dispose();
        }
    }
}
