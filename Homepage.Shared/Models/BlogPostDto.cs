namespace ZENNOLOR.Homepage.Shared.Models
{
    public class BlogPostDto
    {
        public Guid Id { get; set; }

        public string Title { get; set; } = "";

        public string ThumbnailUrl { get; set; } = "";

        public DateTime PublishedAt { get; set; }

        public UserDto Author { get; set; } = new();

        /// <summary>
        /// Markdown, turned into HTML by the post page.
        /// </summary>
        public string Content { get; set; } = "";
    }
}
