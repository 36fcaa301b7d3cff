namespace NordeVik.Models
{
    /// <summary>
    /// What the shared paging partial needs to draw a link a page.
    /// </summary>
    public class PagingViewModel
    {
        public int CurrentPage { get; set; }
        public int PageCount { get; set; }
        public int PageSize { get; set; }
    }
}
