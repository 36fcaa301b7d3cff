/*
 * Holds one page of class-typed items in a list, adding a results collection to the paging data
 * inherited from PagedResultBase.
 */
using System.Collections.Generic;

namespace Seltatec.SharedKernal.Data
{
    public class PagedResult<T> : PagedResultBase where T : class
    {
        public IList<T> Results { get; set; }

        public PagedResult()
        {
            // Starting with an empty list lets callers add or enumerate without a null check
            // unless Results is replaced.
            this.Results = new List<T>();
        }
    }
}
