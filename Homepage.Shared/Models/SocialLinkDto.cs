namespace ZENNOLOR.Homepage.Shared.Models
{
    public class SocialLinkDto
    {
        public string Url { get; set; } = "";

        /// <summary>
        /// The icon's classes, e.g. "lni lni-twitter".
        /// </summary>
        public string CssClass { get; set; } = "";
    }
}
