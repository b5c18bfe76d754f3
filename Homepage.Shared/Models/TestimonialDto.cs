/*
 * One testimonial as the API sends it: name, image address, link address.
 */
namespace ZENNOLOR.Homepage.Shared.Models
{
    public class TestimonialDto
    {
        public string Name { get; set; } = "";

        public string ImageUrl { get; set; } = "";

        public string LinkUrl { get; set; } = "";
    }
}
