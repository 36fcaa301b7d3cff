/*
 * Serves the client pages: a filtered, paged client list and the create and edit forms. Every time
 * a form is shown, including after failed validation or a failed save, GetFreeSimCardsAsync
 * reloads the free SIM cards into ViewBag.SimCards for the view. Saves go through IClientService
 * and end in a redirect to Index, while a failed save redisplays the same form with an error.
 */
using DAL;
using Microsoft.AspNetCore.Mvc;
using Seltatec.Domain;
using Seltatec.Resources;
using Seltatec.SharedKernal.Data;
using NordeVik.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace NordeVik.Controllers
{
    public class ClientController : BaseController
    {
        private ISimCardService _simCardService;
        private IClientService _clientService;
        public ClientController(IClientService clientService, ISimCardService simCardService, Settings settings) : base(settings)
        {
            _simCardService = simCardService;
            _clientService = clientService;
        }
        //This method to view all clients with paging
        public async Task<ActionResult> Index()
        {
            string clientName = string.Empty;
            string simCardNumber = string.Empty;
            // An absent query key gives an empty string, and Contains with an empty string matches
            // every value, so a missing filter does not narrow the list.
            clientName = this.Request.Query["ClientName"].ToString();
            simCardNumber = this.Request.Query["SimCardNumber"].ToString();
            // Both the name filter and the SIM card number filter must match, and PageNo and
            // PageSize come from BaseController. The paged result carries the clients plus the
            // current page, page count and page size, which are copied into PagingViewModel for
            // the view.
            var pagedResult = await _clientService.GetPaged(c => c.Name.Contains(clientName) && c.SimCard.Number.Contains(simCardNumber), PageNo, PageSize);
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
        //This method to create anew client
        public async Task<ActionResult> Create()
        {
            ViewBag.SimCards = await GetFreeSimCardsAsync();
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Create(ClientViewModel model)
        {
            // Invalid input redisplays the form. The SIM card list must be loaded again because
            // ViewBag does not carry over between requests.
            if (!ModelState.IsValid)
            {
                ViewBag.SimCards = await GetFreeSimCardsAsync();
                return View(model);
            }

            try
            {
                // Any exception from AddAsync, whatever its cause, is shown as the duplicated
                // identity number message. The form then comes back with the values the user
                // entered.
                await _clientService.AddAsync(model.ToEntity());
                return RedirectToAction(nameof(Index));
            }
            catch (Exception)
            {
                ModelState.AddModelError("", ClientMessages.DuplicatedIdentityNoError);
                ViewBag.SimCards = await GetFreeSimCardsAsync();
                return View(model);
            }
            
        }
        //This method to get edit page to update a client
        public async Task<ActionResult> Edit(int id)
        {
            var entity = await _clientService.FindAsync(id);
            // An unknown id returns 404 before any SIM card lookup is made.
            if (entity == null)
                return NotFound();
            ViewBag.SimCards = await GetFreeSimCardsAsync();
            return View(entity.ToViewModel());
        }

         [HttpPost]
         [ValidateAntiForgeryToken]
        public async Task<ActionResult> Edit(int id, ClientViewModel model)
        {
            if (!ModelState.IsValid)
            {
                ViewBag.SimCards = await GetFreeSimCardsAsync();
                return View(model);
            }
            try
            {
                // The route id, not a value from the form, picks the client to update. The same
                // catch-all error handling as Create applies here.
                await  _clientService.EditAsync(id,model.ToEntity());
                return RedirectToAction(nameof(Index));
            }
            catch (Exception)
            {
                ModelState.AddModelError("", ClientMessages.DuplicatedIdentityNoError);
                ViewBag.SimCards = await GetFreeSimCardsAsync();
                return View(model);
            }
        }
        //This method to delete a client
        public async Task<ActionResult> Delete(int id)
        {
            return View();
        }

        //This private method to read all free sim cards and convert it to List of View models to assign to new client
        private async Task<List<SIMCardViewModel>> GetFreeSimCardsAsync()
        {
            // The cards the service returns as free are mapped to view models and put into a list
            // the views can enumerate.
            var freeCards = await _simCardService.GetFreeSimCardsAsync();
            return freeCards.ToViewModels().ToList();
        }
    }
}
