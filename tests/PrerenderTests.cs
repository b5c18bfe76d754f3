using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace ZENNOLOR.Homepage.Tests
{
    /// <summary>
    /// The pages as the stand-in serves them before WebAssembly starts.
    /// </summary>
    public class PrerenderTests(StandIn standIn) : IClassFixture<StandIn>
    {
        /// <summary>
        /// The same post id PageTests uses, kept as text for building paths.
        /// </summary>
        private const string NewRegions = "7a9d4e2f-5b6c-4d8e-8f10-3b4c5d6e7f02";

        private async Task<string> Get(string path)
        {
            // Any status other than 200 fails the calling test here, before any markup is checked.
            var response = await standIn.CreateClient().GetAsync(path);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// The keys and JSON of what the page persisted for WebAssembly.
        /// </summary>
        private static Dictionary<string, string> Persisted(string html)
        {
            // The state sits in an HTML comment as Base64 of a JSON dictionary whose values are
            // themselves Base64 of each key's JSON, so both layers are decoded. The [^-]+ capture
            // stops at the closing --> because standard Base64 has no '-'.
            var state = Regex.Match(html, "<!--Blazor-WebAssembly-Component-State:([^-]+)-->").Groups[1].Value;
            return JsonSerializer.Deserialize<Dictionary<string, string>>(Convert.FromBase64String(state))!
                .ToDictionary(e => e.Key, e => Encoding.UTF8.GetString(Convert.FromBase64String(e.Value)));
        }

        [Fact]
        public async Task Every_route_answers_html_prerendered_for_webassembly()
        {
            // Each route must carry its title, the App component marker and the Blazor script,
            // which shows it was prerendered for WebAssembly to take over.
            foreach (var (path, title) in new[]
            {
                ("/", "ZENNOLOR"), ("/blog", "ZENNOLOR ~ Blog"), ("/blog/" + NewRegions, "ZENNOLOR ~ New regions online"),
                ("/policies", "ZENNOLOR ~ Policies"), ("/policies/terms-of-service", "ZENNOLOR ~ Terms of Service"),
                ("/faq", "ZENNOLOR ~ FAQ"), ("/contact", "ZENNOLOR ~ Contact")
            })
            {
                var html = await Get(path);
                Assert.Matches($@"<title>\s*{Regex.Escape(title)}</title>", html);
                Assert.Contains("\"typeName\":\"ZENNOLOR.Homepage.Client.App\"", html);
                Assert.Contains("<script src=\"_framework/blazor.web.js\"></script>", html);
            }
        }

        [Fact]
        public async Task Home_shows_the_testimonials_and_the_team_from_the_api()
        {
            var html = await Get("/");

            Assert.Equal(3, Regex.Matches(html, "class=\"swiper-slide\"").Count);
            Assert.Contains("alt=\"Club Meridian\"", html);
            Assert.Equal(3, Regex.Matches(html, "class=\"member-box\"").Count);
            Assert.Contains("<a href=\"https://code.example/ben\" target=\"_blank\"><i class=\"lni lni-github\"></i></a>", html);
        }

        [Fact]
        public async Task Blog_lists_the_posts_newest_first_and_persists_them_as_posts()
        {
            var html = await Get("/blog");

            var titles = Regex.Matches(html, "<h3 class=\"post-title\">([^<]*)</h3>").Select(m => m.Groups[1].Value);
            Assert.Equal(new[] { "New regions online", "Support hours", "Hello from ZENNOLOR" }, titles);
            Assert.Contains($"<a href=\"/blog/{NewRegions}\" class=\"blog-post-big-link\">", html);
            Assert.Contains("<small class=\"post-date\">02 June, 2026 14:00</small>", html);
            Assert.Contains("<h1>Blog</h1>", html);
            // The persisted JSON uses camelCase names such as title, under the same posts key the
            // page restores from in PageTests.
            Assert.Contains("\"title\":\"Support hours\"", Persisted(html)["posts"]);
        }

        [Fact]
        public async Task Blog_post_has_its_html_preview_tags_and_page_header_and_persists_as_blogpost()
        {
            var html = await Get("/blog/" + NewRegions);
            // Only the text before </head> is searched, so the preview tags must be rendered into
            // the head, where HeadOutlet places them.
            var head = html[..html.IndexOf("</head>")];

            Assert.Contains("<meta property=\"og:title\" content=\"New regions online\" />", head);
            // og:url is absolute, built on the test server's own host.
            Assert.Contains($"<meta property=\"og:url\" content=\"http://localhost/blog/{NewRegions}\" />", head);
            Assert.Contains("<meta name=\"twitter:image\" content=\"/images/placeholder.png\" />", head);
            Assert.Contains("<td>Singapore</td>", html);
            // The post's image is used both in the preview tags and as the layout's header
            // background.
            Assert.Contains("<header class=\"page-header\" style=\"background-image: url(&#x27;/images/placeholder.png&#x27;)\">", html);
            Assert.Contains("<b>Ben Okafor</b>", html);
            Assert.Contains(NewRegions, Persisted(html)["blogpost"]);
        }

        [Fact]
        public async Task Policy_shows_a_known_slug_and_sends_an_unknown_one_to_the_list()
        {
            var list = await Get("/policies");
            Assert.Contains("<a href=\"/policies/privacy-policy\">Privacy Policy</a>", list);

            var html = await Get("/policies/privacy-policy");
            Assert.Contains("<h1>Privacy Policy</h1>", html);
            Assert.Contains("<p>Last updated: 12 May, 2026</p>", html);
            // The entry's DownloadUrl shows up as the layout's download link, with PDF as its
            // label.
            Assert.Contains("<a href=\"/assets/policies/privacy-policy.pdf\" class=\"button-download\" download>PDF</a>", html);
            Assert.Contains("<td>Connection logs</td>", html);

            // With redirects not followed, the test sees the 302 itself and its Location, instead
            // of the list page it leads to.
            var unknown = await standIn.CreateClient(new() { AllowAutoRedirect = false }).GetAsync("/policies/no-such-policy");
            Assert.Equal(HttpStatusCode.Redirect, unknown.StatusCode);
            Assert.Equal("/policies", unknown.Headers.Location!.AbsolutePath);
        }
    }
}
