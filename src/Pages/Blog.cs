/*
 * Renders the blog index as a list of post cards. Each card links to /blog/{id} and shows the
 * thumbnail, the local publish time, the title and the author. Posts come from the first page of
 * ten at /api/blog, unless persistent component state holds a copy saved under "posts" by the
 * persisting callback, in which case no request is made. The callback is registered in
 * OnInitializedAsync and released in Dispose. Both load paths end by giving the layout its title.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Newtonsoft.Json;
using ZENNOLOR.Homepage.Client.Services.Interfaces;
using ZENNOLOR.Homepage.Client.Shared;
using ZENNOLOR.Homepage.Shared.Common;
using ZENNOLOR.Homepage.Shared.Models;

namespace ZENNOLOR.Homepage.Client.Pages
{
    [Route("/blog")]
    public class Blog : ComponentBase, IDisposable
    {
        [CascadingParameter] 
        public MainLayout Layout { get; set; }
        [Inject]
        private PersistentComponentState ApplicationState { get; set; }
        [Inject]
        private ILoadingScreenService _loadingScreen { get; set; } = default!;
        [Inject]
        private HttpClient Http { get; set; }
        /// <summary>
        /// Starts empty, so a render that happens while the fetch is still awaited draws an empty
        /// container instead of failing on null.
        /// </summary>
        private List<BlogPostDto> _posts = new();
        /// <summary>
        /// Handle returned by RegisterOnPersisting; disposing it stops PersistBlogPosts from being
        /// called.
        /// </summary>
        private PersistingComponentStateSubscription persistingSubscription;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(child => child.AddContent(2, "ZENNOLOR ~ Blog")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n\r\n");

            builder.OpenElement(4, "section");
            builder.AddAttribute(5, "class", "content-section");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "container");

            // Every post emits the same sequence numbers, from 8 up to 41, so the renderer tells
            // cards apart only by their position in the list.
            foreach (var post in _posts)
            {
                builder.OpenComponent<NavLink>(8);
                builder.AddComponentParameter(9, "href", "/blog/" + post.Id.ToString());
                builder.AddComponentParameter(10, "class", "blog-post-big-link");
                builder.AddAttribute(11, "ChildContent", (RenderFragment)(child =>
                {
                    child.OpenElement(12, "div");
                    child.AddAttribute(13, "class", "blog-post has-post-thumbnail");

                    child.OpenElement(14, "figure");
                    child.AddAttribute(15, "class", "post-image");
                    child.OpenElement(16, "img");
                    child.AddAttribute(17, "src", post.ThumbnailUrl);
                    child.AddAttribute(18, "alt", post.Title);
                    child.CloseElement();
                    child.CloseElement();
                    child.AddMarkupContent(19, "\r\n                    ");

                    child.OpenElement(20, "div");
                    child.AddAttribute(21, "class", "post-content");
                    child.OpenElement(22, "div");
                    child.AddAttribute(23, "class", "post-inner");

                    child.OpenElement(24, "small");
                    child.AddAttribute(25, "class", "post-date");
                    // The stored time is converted to the viewer's zone, then printed as a
                    // two-digit day, the full month name, a four-digit year and 24-hour time.
                    child.AddContent(26, post.PublishedAt.ToLocalTime().ToString("dd MMMM, yyyy HH:mm"));
                    child.CloseElement();
                    child.AddMarkupContent(27, "\r\n                            ");

                    child.OpenElement(28, "h3");
                    child.AddAttribute(29, "class", "post-title");
                    child.AddContent(30, post.Title);
                    child.CloseElement();
                    child.AddMarkupContent(31, "\r\n                            ");

                    child.OpenElement(32, "div");
                    child.AddAttribute(33, "class", "author post-author");
                    child.OpenElement(34, "img");
                    child.AddAttribute(35, "src", post.Author.AvatarUrl);
                    child.AddAttribute(36, "alt", post.Author.DisplayName);
                    child.CloseElement();
                    child.AddContent(37, " ");
                    child.OpenElement(38, "span");
                    child.AddContent(39, " by ");
                    child.OpenElement(40, "b");
                    child.AddContent(41, post.Author.DisplayName);
                    child.CloseElement();
                    child.CloseElement();
                    child.CloseElement();

                    child.CloseElement();
                    child.CloseElement();
                    child.CloseElement();
                }));
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.CloseElement();
        }
        
        protected override async Task OnInitializedAsync()
        {
            // Registered before the first await, so the callback is in place whenever the
            // framework persists state for this render.
            persistingSubscription = ApplicationState.RegisterOnPersisting(PersistBlogPosts);
            
            // TryTakeFromJson reads and removes the "posts" entry. It succeeds only when an
            // earlier render persisted the list, which spares a second request.
            if (!ApplicationState.TryTakeFromJson<List<BlogPostDto>>("posts", out var restored))
            {

                // The loading screen is on only across the request. If GetStringAsync throws, the
                // SetLoading(false) line below is not reached.
                _loadingScreen.SetLoading(true);
                var json = await Http.GetStringAsync("/api/blog?page=1&pageSize=10");
                _loadingScreen.SetLoading(false);
                var posts = JsonConvert.DeserializeObject<PagedList<BlogPostDto>>(json);
                // Only the Data list of the paged response is kept; the other fields of the
                // PagedList are dropped.
                _posts = posts!.Data;
                
                // Reset runs only after a fresh fetch, never when the posts were restored from
                // state.
                Layout.Reset();
            }
            else
            {
                _posts = restored!;
            }
            
            Layout.SetTitle("Blog");
        }
        
        private Task PersistBlogPosts()
        {
            // Saves whatever list is loaded at persist time, under the same key that
            // OnInitializedAsync reads back.
            ApplicationState.PersistAsJson("posts", _posts);
            return Task.CompletedTask;
        }
        
        void IDisposable.Dispose()
        {
            persistingSubscription.Dispose();
        }
    }
}
