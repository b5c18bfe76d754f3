namespace ZENNOLOR.Homepage.Shared.Models
{
    /// <summary>
    /// None is the form's placeholder and is never a valid choice.
    /// </summary>
    public enum ContactFormMessageType
    {
        None,
        Abuse,
        Privacy,
        Takedown,
        Other
    }
}
