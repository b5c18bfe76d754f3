/*
 * A user from the API; MainLayout's page header shows a post's author by avatar and display name.
 */
namespace ZENNOLOR.Homepage.Shared.Models
{
    public class UserDto
    {
        public string AvatarUrl { get; set; } = "";

        public string DisplayName { get; set; } = "";

        public string Description { get; set; } = "";

        public List<SocialLinkDto> Socials { get; set; } = new();
    }
}
