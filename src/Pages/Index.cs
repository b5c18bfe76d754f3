/*
 * Renders the home page: a fixed features block, a testimonial carousel and a team member grid,
 * the last two filled from JSON requests made during initialization. OnInitializedAsync loads
 * _testimonials and then _users, and sets _testamonialsLoaded whether or not the requests succeed.
 * BuildRenderTree renders whatever lists are present, starting from the empty lists on the fields.
 * Once the flag is set, OnAfterRenderAsync calls the JavaScript function initTestamonials after
 * each render, when the slides are already in the DOM.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using ZENNOLOR.Homepage.Client.Services.Interfaces;
using ZENNOLOR.Homepage.Client.Shared;
using ZENNOLOR.Homepage.Shared.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace ZENNOLOR.Homepage.Client.Pages
{
    [Route("/")]
    [Layout(typeof(HomepageLayout))]
    public class Index : ComponentBase
    {
        [Inject] 
        private HttpClient Http { get; set; }

        /// <summary>
        /// Starts empty because the first render runs while the requests are still pending; the
        /// loops then have nothing to iterate.
        /// </summary>
        private List<TestimonialDto> _testimonials = new List<TestimonialDto>();

        private List<UserDto> _users = new List<UserDto>(); 

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // The two requests run one after the other. If the testimonials request throws,
                // the users request never runs and _users stays empty.
                _testimonials = await Http.GetFromJsonAsync <List<TestimonialDto>>("api/testimonials");

                _users = await Http.GetFromJsonAsync<List<UserDto>>("api/users");
            }
            catch { /* ignored */ }
            finally
            {
                // Set in finally, so even after a failed request the flag becomes true and the
                // script call in OnAfterRenderAsync still runs, against whatever slides were
                // rendered, possibly none.
                _testamonialsLoaded = true; 
            }
        }

        bool _testamonialsLoaded; 

        [Inject] 
        private IJSRuntime JSR { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "ZENNOLOR")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n\r\n");
            builder.AddMarkupContent(4,
                "<section class=\"content-section\"><div class=\"container\"><div class=\"row\"><div class=\"col-12\"><div class=\"section-title text-center\"><h2>Features</h2>\r\n" +
                "                    <p>We are constantly expanding the features and services we can provide for our users, our most notable ones are:</p></div></div>\r\n" +
                "            <div class=\"col-md-4\"><div class=\"icon-box\"><figure><img src=\"./assets/gfx/icon01.png\" alt=\"Image\"></figure>\r\n" +
                "                    <h5>Geo-balanced</h5>\r\n" +
                "                    <p>Enjoy low latency streaming on any device thanks to our global network of servers.</p></div></div>\r\n" +
                "            <div class=\"col-md-4\"><div class=\"icon-box\"><figure><img src=\"./assets/gfx/icon02.png\" alt=\"Image\"></figure>\r\n" +
                "                    <h5>Protocol Support</h5>\r\n" +
                "                    <p>Our in-house media server stack gives us wide protocol support so you can watch on any device there is.</p></div></div>\r\n" +
                "            <div class=\"col-md-4\"><div class=\"icon-box\"><figure><img src=\"./assets/gfx/icon03.png\" alt=\"Image\"></figure>\r\n" +
                "                    <h5>Built to last</h5>\r\n" +
                "                    <p>Our network is capable of handling many thousands of concurrent connections on daily basis.</p></div></div></div></div></section>\r\n\r\n\r\n\r\n");

            builder.OpenElement(5, "section");
            builder.AddAttribute(6, "class", "content-section");
            builder.AddAttribute(7, "style", "background-color:#3be2e2");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "container");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "row");
            builder.AddMarkupContent(12,
                "<div class=\"col-12\"><div class=\"section-title text-center light\"><h6>TRUSTED BY</h6>\r\n" +
                "                    <h2>A few of the groups who use ZENNOLOR.</h2></div></div>\r\n            ");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "col-12");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "carousel-testimonials swiper-container-horizontal");
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "swiper-wrapper");
            // Each testimonial becomes one swiper-slide. Slides have no keys, so on a rerender the
            // renderer matches them by position.
            foreach (var testimonial in _testimonials)
            {
                builder.OpenElement(19, "div");
                builder.AddAttribute(20, "class", "swiper-slide");
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "testimonial-thumb");
                builder.OpenElement(23, "figure");
                builder.AddAttribute(24, "class", "testimonial-image");
                builder.OpenElement(25, "a");
                // The whole image is the link; the testimonial's Name serves as the image's alt
                // text.
                builder.AddAttribute(26, "href", testimonial.LinkUrl);
                builder.OpenElement(27, "img");
                builder.AddAttribute(28, "src", testimonial.ImageUrl);
                // Asks the browser to delay fetching each image until it nears the viewport.
                builder.AddAttribute(29, "loading", "lazy");
                builder.AddAttribute(30, "alt", testimonial.Name);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(31, "\r\n\r\n\r\n\r\n");

            builder.OpenElement(32, "section");
            builder.AddAttribute(33, "class", "content-section");
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "container");
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "row justify-content-center");
            builder.AddMarkupContent(38,
                "<div class=\"col-12\"><div class=\"section-title text-center\"><h6>TEAM MEMBERS</h6>\r\n" +
                "                    <h2>The people running the show</h2></div></div>");
            // Each user becomes one card in the same row as the section title. Like the slides,
            // cards have no keys and are matched by position.
            foreach (var user in _users)
            {
                builder.OpenElement(39, "div");
                builder.AddAttribute(40, "class", "col-lg-4 col-md-6 d-flex");
                builder.OpenElement(41, "div");
                builder.AddAttribute(42, "class", "member-box");
                builder.OpenElement(43, "figure");
                builder.OpenElement(44, "img");
                builder.AddAttribute(45, "src", user.AvatarUrl);
                builder.AddAttribute(46, "loading", "lazy");
                builder.AddAttribute(47, "class", "image");
                // Added without a value, which gives the avatar an empty alt so screen readers
                // treat it as decorative; the name appears in the h5 below.
                builder.AddAttribute(48, "alt");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(49, "\r\n                        ");
                builder.OpenElement(50, "h5");
                builder.AddContent(51, user.DisplayName);
                builder.CloseElement();
                builder.AddMarkupContent(52, "\r\n                        ");
                builder.OpenElement(53, "small");
                builder.AddContent(54, user.Description);
                builder.CloseElement();
                builder.AddMarkupContent(55, "\r\n\r\n                        ");
                builder.OpenElement(56, "ul");
                // Each social entry becomes a list item with an icon-only link. The icon's
                // appearance comes entirely from CssClass, and target _blank opens the link in a
                // new tab.
                foreach (var social in user.Socials)
                {
                    builder.OpenElement(57, "li");
                    builder.OpenElement(58, "a");
                    builder.AddAttribute(59, "href", social.Url);
                    builder.AddAttribute(60, "target", "_blank");
                    builder.OpenElement(61, "i");
                    builder.AddAttribute(62, "class", social.CssClass);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);

            // False for renders before loading ends, so the script is not run against an unfilled
            // carousel. The flag never goes back to false, so initTestamonials runs again after
            // every later render, not only the first one after loading.
            if (_testamonialsLoaded)
            {
                // Calls a global JavaScript function by name. The call throws if the page has no
                // function with that name, and the exception surfaces from this method.
                await JSR.InvokeVoidAsync("initTestamonials");
            }   
        }
    }
}
