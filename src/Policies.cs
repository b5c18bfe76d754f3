/*
 * Holds the site's policies as fixed in-memory entries that the policy pages render. The list page
 * links to each one by its Slug. The policy page shows Content, which is Markdown, as HTML: the
 * tests find the privacy table's cells as td elements. It also offers DownloadUrl as a download
 * link and shows LastUpdate, which is given in UTC.
 */
using ZENNOLOR.Homepage.Client.Pages.Policies;

namespace ZENNOLOR.Homepage.Client
{
    /// <summary>
    /// The site's policies, keyed by the slug of their route.
    /// </summary>
    public static class Policies
    {
        /// <summary>
        /// Each key repeats the last segment of its entry's Slug, as privacy-policy does for
        /// /policies/privacy-policy. The tests reach each policy's page at /policies/ plus its key,
        /// and a key missing from here is redirected to /policies.
        /// </summary>
        public static readonly Dictionary<string, PolicyEntry> Data = new()
        {
            ["terms-of-service"] = new PolicyEntry
            {
                Name = "Terms of Service",
                Slug = "/policies/terms-of-service",
                LastUpdate = new DateTime(2026, 3, 1, 0, 0, 0, DateTimeKind.Utc),
                DownloadUrl = "/assets/policies/terms-of-service.pdf",
                Content = "## Terms of Service\n\n" +
                          "By using ZENNOLOR you agree to these terms.\n\n" +
                          "1. You stream only content you hold the rights to.\n" +
                          "2. You do not abuse the network or other users.\n" +
                          "3. We may end an account that breaks these terms.\n"
            },
            ["privacy-policy"] = new PolicyEntry
            {
                Name = "Privacy Policy",
                Slug = "/policies/privacy-policy",
                LastUpdate = new DateTime(2026, 5, 12, 0, 0, 0, DateTimeKind.Utc),
                DownloadUrl = "/assets/policies/privacy-policy.pdf",
                Content = "## Privacy Policy\n\n" +
                          "We keep only what we need to run the service.\n\n" +
                          "| Data | Kept for |\n|---|---|\n| Account e-mail | while the account exists |\n| Connection logs | 30 days |\n\n" +
                          "Write to privacy@streamnet.example to see or delete your data.\n"
            }
        };
    }
}
