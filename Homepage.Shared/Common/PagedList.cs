namespace ZENNOLOR.Homepage.Shared.Common
{
    /// <summary>
    /// One page of a longer list.
    /// </summary>
    public class PagedList<T>
    {
        public List<T> Data { get; set; } = new();
    }
}
