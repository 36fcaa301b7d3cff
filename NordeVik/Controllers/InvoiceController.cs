/*
 * Lists the invoices recorded for a month, lists the clients with outstanding invoices for a
 * month, and records a new invoice for a client. Both lists read the client name, SIM card number,
 * month and year from the query string. A missing or zero month or year falls back to the current
 * one, the chosen period is echoed back in ViewBag, and results are paged with PageNo and PageSize
 * from BaseController. Create first builds a pre-filled form from the client and its SIM card's
 * plan, and the posted form is then saved through IInvoiceService.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Seltatec.Domain;
using Seltatec.SharedKernal.Data;
using NordeVik.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace NordeVik.Controllers
{
   //This controller to manage all operations related with invoices
    public class InvoiceController : BaseController
    {
        IInvoiceService _invoiceService;
        IClientService _clientService;
        public InvoiceController(IInvoiceService invoiceService, IClientService clientService, Settings settings) : base(settings)
        {
            _invoiceService = invoiceService;
            _clientService = clientService;
        }
        //This method to list the paid invoices
        public async Task<IActionResult> Index()
        {
            int year, month;
            string clientName = string.Empty;
            string simCardNumber = string.Empty;
            clientName = this.Request.Query["ClientName"].ToString();
            simCardNumber = this.Request.Query["SimCardNumber"].ToString();
            // TryParse leaves 0 when the value is missing or not a number. The next two lines
            // treat 0 as a request for the current month or year.
            int.TryParse(this.Request.Query["Month"].ToString(),out month);
            int.TryParse(this.Request.Query["Year"].ToString(), out year);
            // The chained assignment sets both the local variable and ViewBag, so the query filter
            // and the view show the same period.
            ViewBag.Month = month = month != 0 ? month : DateTime.Now.Month;
            ViewBag.Year = year = year != 0 ? year : DateTime.Now.Year;
            // InvoiceMonth is matched as the year followed by a two-digit month. For year 1234 and
            // month 3 this gives the string "123403", parsed to 123403. The zero padding keeps
            // single-digit months from running into the digits of another period.
            var pagedResult = await _invoiceService.GetPaged(i => i.Client.Name.Contains(clientName) && i.SimCard.Number.Contains(simCardNumber) && i.InvoiceMonth == int.Parse($"{year}{month:00}"), PageNo, PageSize);
            var vms = pagedResult.Results.Select(e => e.ToViewModel()).ToList();
            var pagingViewModel = new PagingViewModel
            {
                CurrentPage = pagedResult.CurrentPage,
                PageCount = pagedResult.PageCount,
                PageSize = pagedResult.PageSize
            };
            ViewBag.PagingInfo = pagingViewModel;
            return View(vms);
        }
        // This method to list the outstanding invoices for all customers
        public async Task<IActionResult> OutstandingInvoices()
        {
            int year, month;
            string clientName = string.Empty;
            string simCardNumber = string.Empty;
            clientName = this.Request.Query["ClientName"].ToString();
            simCardNumber = this.Request.Query["SimCardNumber"].ToString();
            int.TryParse(this.Request.Query["Month"].ToString(), out month);
            int.TryParse(this.Request.Query["Year"].ToString(), out year);
            ViewBag.Month = month = month != 0 ? month : DateTime.Now.Month;
            ViewBag.Year = year = year != 0 ? year : DateTime.Now.Year;
            var pagedResult = await _clientService.GetOutstandingInvoicesPaged(year,month,PageNo, PageSize);
            // Each client is turned into an invoice view model for the requested year and month.
            var vms = pagedResult.Results.Select(e => e.ToInvoiceViewModel(year,month)).ToList();
            var pagingViewModel = new PagingViewModel
            {
                CurrentPage = pagedResult.CurrentPage,
                PageCount = pagedResult.PageCount,
                PageSize = pagedResult.PageSize
            };
            ViewBag.PagingInfo = pagingViewModel;

            return View(vms);
        }
        //Create anew invoice page with predefined value
        public async Task<ActionResult> Create(int id,int? year,int? month)
        {
            var client = await _clientService.FindAsync(id);
            if(client!=null)
            {
                // A client without a SIM card cannot be invoiced. In that case the Index view is
                // returned with a model error and no model.
                if(!client.SimCardId.HasValue)
                {
                    ModelState.AddModelError("", "هذا العميل ليس لديه اي خط");
                    return View("Index");
                }
            }
            // An unknown id returns 404. The SIM card check above runs only when a client was
            // found, so this null check must still follow it.
            if (client == null)
                return NotFound();
         
            // The amount defaults to the price of the client's SIM card plan. The period uses the
            // year and month passed in, or the current ones when they are missing.
            var vm = new InvoiceViewModel
            {
                ClientId = client.Id,
                ClientName = client.Name,
                Amount = client.SimCard.Plan.Amount,
                SimCardId = client.SimCardId.Value,
                SimCardNumber = client.SimCard.Number,
                InvoiceMonth = month.HasValue ? month.Value : DateTime.Now.Month,
                InvoiceYear = year.HasValue ? year.Value : DateTime.Now.Year,
            };
            return View(vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Create(InvoiceViewModel model)
        {

            if (!ModelState.IsValid)
            {
                return View(model);
            }

            try
            {
                // Any exception while saving is shown as one fixed error message on the
                // redisplayed form, which keeps the posted values.
                await _invoiceService.AddAsync(model.ToEntity());
                return RedirectToAction(nameof(Index));
            }
            catch (Exception)
            {
                ModelState.AddModelError("", "قد يكون تم دفع الفاتورة من قبل.");
                return View(model);
            }

        }


    }
}
