using System.ComponentModel.DataAnnotations;

namespace ZENNOLOR.Homepage.Shared.Models
{
    /// <summary>
    /// Validated by the contact form and again by the server, with the same rules.
    /// </summary>
    public class ContactFormMessageDto
    {
        [Required]
        public string Name { get; set; } = "";

        [Required]
        [EmailAddress]
        public string Email { get; set; } = "";

        [DeniedValues(ContactFormMessageType.None, ErrorMessage = "Please select a subject.")]
        public ContactFormMessageType Type { get; set; }

        [Required]
        public string MessageBody { get; set; } = "";
    }
}
