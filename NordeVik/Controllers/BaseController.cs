using Microsoft.AspNetCore.Mvc;
using Seltatec.SharedKernal.Data;

namespace NordeVik.Controllers
{
    /// <summary>
    /// Reads the paging values of the list pages from the query string.
    /// </summary>
    public class BaseController : Controller
    {
        protected Settings Settings { get; }

        public BaseController(Settings settings)
        {
            Settings = settings;
        }

        /// <summary>
        /// The query value "page", 1 when absent.
        /// </summary>
        protected int PageNo => int.TryParse(Request.Query["page"], out var page) ? page : 1;

        /// <summary>
        /// The query value "pageSize", else Settings.DefaultPageSize.
        /// </summary>
        protected int PageSize => int.TryParse(Request.Query["pageSize"], out var pageSize) ? pageSize : Settings.DefaultPageSize;
    }
}
