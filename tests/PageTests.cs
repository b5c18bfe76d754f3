using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using ZENNOLOR.Homepage.Client.Pages;
using ZENNOLOR.Homepage.Client.Services.Interfaces;
using ZENNOLOR.Homepage.Client.Shared;
using ZENNOLOR.Homepage.Client.Shared.Components;
using ZENNOLOR.Homepage.Shared.Models;

namespace ZENNOLOR.Homepage.Tests
{
    /// <summary>
    /// The pages and layouts as they run in the browser, talking to the stand-in's API.
    /// </summary>
    public class PageTests(StandIn standIn) : IClassFixture<StandIn>
    {
        private static readonly Guid NewRegions = Guid.Parse("7a9d4e2f-5b6c-4d8e-8f10-3b4c5d6e7f02");
        private static readonly Guid Hello = Guid.Parse("3f2b8c1e-0d4a-4e7b-9a51-2c6d8e0f1a01");

        /// <summary>
        /// Yields the first argument of each recorded setLoadingState call, in call order, so one
        /// fetch behind the spinner reads as true then false.
        /// </summary>
        private static IEnumerable<object?> LoadingStates(BunitContext ctx) =>
            ctx.JSInterop.Invocations["setLoadingState"].Select(i => i.Arguments[0]);

        /// <summary>
        /// The script is called after a render, so this waits for the call itself.
        /// </summary>
        private static bool SliderBuilt(BunitContext ctx) =>
            SpinWait.SpinUntil(() => ctx.JSInterop.Invocations["initTestamonials"].Count > 0, TimeSpan.FromSeconds(5));

        [Fact]
        public void Home_builds_the_slider_once_its_data_is_in_even_when_the_fetch_fails()
        {
            using var ctx = StandIn.Browser(standIn.CreateClient());
            var home = ctx.Render<Client.Pages.Index>();
            Assert.True(SliderBuilt(ctx));
            Assert.Equal(3, home.FindAll(".swiper-slide").Count);
            Assert.Equal(3, home.FindAll(".member-box").Count);

            // Here every request fails: the slider script is still called and the static team
            // heading still renders, but there are no slides.
            using var offline = StandIn.Browser(StandIn.Unreachable());
            var failed = offline.Render<Client.Pages.Index>();
            Assert.True(SliderBuilt(offline));
            Assert.Empty(failed.FindAll(".swiper-slide"));
            Assert.Contains("TEAM MEMBERS", failed.Markup);
        }

        [Fact]
        public void Blog_fetches_the_first_page_newest_first_behind_the_spinner()
        {
            using var ctx = StandIn.Browser(standIn.CreateClient());
            // Registers an empty persisted state, so the page finds nothing kept from prerendering
            // and has to fetch.
            ctx.AddBunitPersistentComponentState();
            var layout = ctx.Render<MainLayout>(p => p.Add(l => l.Body, StandIn.Page<Blog>()));

            layout.WaitForAssertion(() => Assert.Equal(
                new[] { "New regions online", "Support hours", "Hello from ZENNOLOR" },
                layout.FindAll(".post-title").Select(e => e.TextContent)));
            Assert.Equal("Blog", layout.Find(".page-header h1").TextContent);
            // A single on-then-off pair shows that exactly one fetch was wrapped in the spinner.
            Assert.Equal(new object?[] { true, false }, LoadingStates(ctx));
        }

        [Fact]
        public void Blog_and_post_are_restored_from_the_persisted_state_without_a_fetch()
        {
            var kept = new BlogPostDto { Id = Guid.NewGuid(), Title = "Kept from prerendering", Content = "Kept **as is**" };

            using var ctx = StandIn.Browser(standIn.CreateClient());
            var state = ctx.AddBunitPersistentComponentState();
            // posts and blogpost are the keys the pages restore from, the same keys the prerender
            // tests find in the served state.
            state.Persist("posts", new List<BlogPostDto> { kept });
            state.Persist("blogpost", kept);

            var blog = ctx.Render<MainLayout>(p => p.Add(l => l.Body, StandIn.Page<Blog>()));
            Assert.Equal(new[] { "Kept from prerendering" }, blog.FindAll(".post-title").Select(e => e.TextContent));

            var post = ctx.Render<MainLayout>(p => p.Add(l => l.Body, StandIn.Page<BlogPost>(("PostId", kept.Id))));
            Assert.Contains("<strong>as is</strong>", post.Find(".single-post").InnerHtml);
            Assert.Equal("Kept from prerendering", post.Find(".page-header h1").TextContent);
            // No spinner call at all shows that neither page fetched anything.
            Assert.Empty(ctx.JSInterop.Invocations["setLoadingState"]);
        }

        [Fact]
        public void Blog_post_loads_the_post_it_is_moved_to()
        {
            using var ctx = StandIn.Browser(standIn.CreateClient());
            ctx.AddBunitPersistentComponentState();
            var layout = ctx.Render<MainLayout>(p => p.Add(l => l.Body, StandIn.Page<BlogPost>(("PostId", NewRegions))));
            layout.WaitForAssertion(() => Assert.Contains("<td>Frankfurt</td>", layout.Find(".single-post").InnerHtml));

            // The new Body holds the same page type with another PostId, so the page receives new
            // parameters instead of being built fresh. This checks that a parameter change alone
            // loads the new post.
            layout.Render(p => p.Add(l => l.Body, StandIn.Page<BlogPost>(("PostId", Hello))));

            layout.WaitForAssertion(() => Assert.Equal("Hello from ZENNOLOR", layout.Find(".page-header h1").TextContent));
            Assert.Contains("<strong>news</strong>", layout.Find(".single-post").InnerHtml);
            // Two on-off pairs, one for each post loaded.
            Assert.Equal(new object?[] { true, false, true, false }, LoadingStates(ctx));
        }

        [Fact]
        public void Faq_keeps_at_most_one_answer_open()
        {
            using var ctx = StandIn.Browser(standIn.CreateClient());
            var layout = ctx.Render<MainLayout>(p => p.Add(l => l.Body, StandIn.Page<FAQ>()));
            // The indices, in document order, of the answers whose collapse element has the show
            // class.
            int[] Open() => layout.FindAll(".collapse").Select((c, i) => c.ClassList.Contains("show") ? i : -1).Where(i => i >= 0).ToArray();
            void Click(int question) => layout.FindAll(".card-header button")[question].Click();

            // The first answer starts open. Clicking an open question closes it, and opening
            // another closes whichever was open.
            Assert.Equal(new[] { 0 }, Open());
            Click(0);
            Assert.Empty(Open());
            Click(2);
            Assert.Equal(new[] { 2 }, Open());
            Click(1);
            Assert.Equal(new[] { 1 }, Open());
        }

        /// <summary>
        /// Fills all four fields with valid values; a test can then change a single field to make
        /// the form invalid.
        /// </summary>
        private static IRenderedComponent<MainLayout> FillContactForm(BunitContext ctx)
        {
            var layout = ctx.Render<MainLayout>(p => p.Add(l => l.Body, StandIn.Page<Contact>()));
            layout.Find("input[placeholder='Your name']").Change("Tess");
            layout.Find("input[placeholder='Your e-mail']").Change("tess@example.com");
            // The select binds by enum member name; None, the placeholder, would fail the
            // DeniedValues rule.
            layout.Find("select").Change("Privacy");
            layout.Find("textarea").Change("Hello there");
            return layout;
        }

        [Fact]
        public void Contact_sends_only_a_valid_form_and_then_empties_it()
        {
            using var ctx = StandIn.Browser(standIn.CreateClient());
            var empty = ctx.Render<MainLayout>(p => p.Add(l => l.Body, StandIn.Page<Contact>()));
            empty.Find("form").Submit();
            Assert.Equal(4, empty.FindAll(".validation-message").Count);
            Assert.False(File.Exists(standIn.ContactFile));

            var layout = FillContactForm(ctx);
            layout.Find("input[placeholder='Your e-mail']").Change("not an address");
            layout.Find("form").Submit();
            // Only the e-mail format fails now, so there is one message and still no file.
            Assert.Single(layout.FindAll(".validation-message"));
            Assert.False(File.Exists(standIn.ContactFile));

            layout.Find("input[placeholder='Your e-mail']").Change("tess@example.com");
            layout.Find("form").Submit();

            layout.WaitForAssertion(() => Assert.Equal("Message has been sent!", layout.Find(".alert-success").TextContent));
            var sent = File.ReadAllLines(standIn.ContactFile);
            Assert.Single(sent);
            Assert.Contains("\"Email\":\"tess@example.com\"", sent[0]);
            // After a successful send the name input is empty, unlike in the failure test, where
            // the entered name stays.
            Assert.Equal("", layout.Find("input[placeholder='Your name']").GetAttribute("value"));
        }

        [Fact]
        public void Contact_keeps_the_fields_when_the_reply_is_an_error_or_the_request_fails()
        {
            // The stand-in cannot write this file and answers 500.
            using var broken = new StandIn { ContactFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "none.jsonl") };
            foreach (var http in new[] { broken.CreateClient(), StandIn.Unreachable() })
            {
                using var ctx = StandIn.Browser(http);
                var layout = FillContactForm(ctx);
                layout.Find("form").Submit();

                layout.WaitForAssertion(() => Assert.Equal("Failed to send message!", layout.Find(".alert-danger").TextContent));
                Assert.Equal("Tess", layout.Find("input[placeholder='Your name']").GetAttribute("value"));
            }
        }

        [Fact]
        public void Header_marks_only_the_current_section_and_toggles_the_mobile_menu()
        {
            using var ctx = StandIn.Browser(standIn.CreateClient());
            var navigation = ctx.Services.GetRequiredService<NavigationManager>();
            navigation.NavigateTo("/blog");
            var header = ctx.Render<Header>();
            string[] Active() => header.FindAll(".site-menu a.active").Select(a => a.TextContent).ToArray();

            // Two active links carry the current section's label, and no other section is marked.
            // Navigating to / moves the mark to HOME.
            Assert.Equal(new[] { "BLOG", "BLOG" }, Active());
            navigation.NavigateTo("/");
            header.WaitForAssertion(() => Assert.Equal(new[] { "HOME", "HOME" }, Active()));

            // bUnit runs no JavaScript, so the mobile menu toggle is checked only through its
            // recorded script call.
            header.Find("button.hamburger").Click();
            ctx.JSInterop.VerifyInvoke("hamburgerMenuToggle");
        }

        [Fact]
        public async Task Spinner_is_shown_by_the_service_and_taken_over_by_a_new_view()
        {
            using var ctx = StandIn.Browser(standIn.CreateClient());
            var loadingScreen = ctx.Services.GetRequiredService<ILoadingScreenService>();
            var home = ctx.Render<HomepageLayout>();

            // SetLoading changes rendered state, so it runs on the renderer's dispatcher through
            // InvokeAsync. It shows the spinner and calls setLoadingState once, with true.
            await home.InvokeAsync(() => loadingScreen.SetLoading(true));
            Assert.Single(home.FindAll(".preloader-background"));
            Assert.Equal(new object?[] { true }, LoadingStates(ctx));

            // A layout rendered after the spinner was turned on shows it at once, so the loading
            // state lives in the scoped service, not in each PageSpinner.
            var main = ctx.Render<MainLayout>();
            Assert.Single(main.FindAll(".preloader-background"));

            await main.InvokeAsync(() => loadingScreen.SetLoading(false));
            Assert.Empty(main.FindAll(".preloader-background"));
            // Once loading is turned off, the newer layout drops its spinner while the first
            // layout's markup keeps it; only the latest view follows the service.
            Assert.Single(home.FindAll(".preloader-background"));
        }
    }
}
