/*
 * Serves the home, privacy and error pages, all under the BasicAuth attribute placed on the class.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Seltatec.SharedKernal.Data;
using NordeVik.Models;
using System.Diagnostics;
namespace NordeVik.Controllers
{
    [BasicAuth]
    public class HomeController : BaseController
    {
        private readonly ILogger<HomeController> _logger;
        public HomeController(ILogger<HomeController> logger,Settings settings):base(settings)
        {
            _logger = logger;
        }

        public IActionResult Index()
        {
            return View();
        }

        public IActionResult Privacy()
        {
            return View();
        }

        /// <summary>
        /// Caching is switched off so a stored error page is never served again. The request id is
        /// the current Activity id when there is one, and otherwise the ASP.NET Core trace
        /// identifier.
        /// </summary>
        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public IActionResult Error()
        {
            return View(new ErrorViewModel { RequestId = Activity.Current?.Id ?? HttpContext.TraceIdentifier });
        }
    }
}
