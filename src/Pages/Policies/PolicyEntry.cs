/*
 * Holds one policy for the policy page, which looks it up by route key, compares Slug with the
 * current path and renders Content as HTML.
 */
namespace ZENNOLOR.Homepage.Client.Pages.Policies
{
    public class PolicyEntry
    {
        public string Name { get; set; } = "";

        /// <summary>
        /// The page's path, "/policies/{key}".
        /// </summary>
        public string Slug { get; set; } = "";

        /// <summary>
        /// Markdown.
        /// </summary>
        public string Content { get; set; } = "";

        /// <summary>
        /// The policy page converts this to UTC and shows only the day, month name and year.
        /// </summary>
        public DateTime LastUpdate { get; set; }

        public string DownloadUrl { get; set; } = "";
    }
}
