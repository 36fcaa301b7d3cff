namespace Seltatec.SharedKernal.Data
{
    /// <summary>
    /// Paging figures shared by every PagedResult; CurrentPage is 1-based.
    /// </summary>
    public abstract class PagedResultBase
    {
        public int CurrentPage { get; set; }
        public int PageCount { get; set; }
        public int PageSize { get; set; }
        public int RowCount { get; set; }
    }
}
