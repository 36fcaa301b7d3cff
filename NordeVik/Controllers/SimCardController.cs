/*
 * Manages SIM cards through ISimCardService and uses IPlanService only to fill ViewBag.Plans for
 * the plan choices in every view. Index reads number, plan and status filters from the query
 * string and asks the service for one page of matching cards. It then hands the view both the
 * cards and their paging data. Each POST that re-renders a form reloads the plan list first,
 * because ViewBag does not survive between requests. New cards are always saved with status New.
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
    public class SimCardController : BaseController
    {
        private ISimCardService _simCardService;
        private IPlanService _planService;

        public SimCardController(ISimCardService simCardService, IPlanService planService, Settings settings) : base(settings)
        {
            _simCardService = simCardService;
            _planService = planService;
        }

        public async Task<ActionResult> Index()
        {
            // The plan lookup starts here but is awaited only after the paged query, so the two
            // calls overlap.
            var plansTask = GetPlans();
            // A missing SimCardNumber gives an empty string, and Contains("") matches every
            // number, so the text filter is then off.
            var simCardNumber = Request.Query["SimCardNumber"].ToString();
            // A missing or non-numeric value leaves 0, which the filter treats as "any". For
            // example, PlanId=abc gives planId 0, so no plan filter.
            int.TryParse(Request.Query["PlanId"].ToString(), out var planId);
            int.TryParse(Request.Query["SimStatus"].ToString(), out var simStatusId);
            // Each zero acts as a wildcard. For example, with SimCardNumber=05, PlanId=3 and no
            // SimStatus, the query returns cards in plan 3, in any status, whose number contains
            // "05".
            var results = await _simCardService.GetPaged(c => c.Number.Contains(simCardNumber) && (planId == 0 || c.PlanId == planId) && (simStatusId == 0 || (int)c.Status == simStatusId), PageNo, PageSize);
            var model = results.Results.Select(e => e.ToViewModel()).ToList();
            ViewBag.PagingInfo = new PagingViewModel
            {
                CurrentPage = results.CurrentPage,
                PageCount = results.PageCount,
                PageSize = results.PageSize
            };
            ViewBag.Plans = await plansTask;
            return View(model);
        }
        public async Task<ActionResult> Create()
        {
            ViewBag.Plans = await GetPlans();
            return View();
        }

        // POST: SimCardController/Create
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Create(SIMCardViewModel model)
        {
            if (!ModelState.IsValid)
            {
                ViewBag.Plans = await GetPlans();
                return View(model);
            }
            try
            {
                // Whatever status was posted is replaced, so a created card always starts as New.
                model.SimStatus = SimStatusEnum.New;
                await _simCardService.AddAsync(model.ToEntity());

                return RedirectToAction(nameof(Index));
            }
            catch (Exception)
            {
                // Every exception from the service is reported with the
                // SimCardMessages.DuplicatedNumberError text, whatever its cause.
                ModelState.AddModelError("", SimCardMessages.DuplicatedNumberError);
                ViewBag.Plans = await GetPlans();
                return View(model);
            }
        }

        // GET: SimCardController/Edit/5
        public async Task<ActionResult> Edit(int id)
        {
            var simCard = await _simCardService.FindAsync(id);
            if (simCard == null)
                return NotFound();
            ViewBag.Plans = await GetPlans();
            return View(simCard.ToViewModel());
        }

        // POST: SimCardController/Edit/5
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Edit(int id, SIMCardViewModel model)
        {
            if (!ModelState.IsValid)
            {
                ViewBag.Plans = await GetPlans();
                return View(model);
            }
            try
            {
                // The route id selects the card, and the posted model supplies the new values.
                await _simCardService.EditAsync(id, model.ToEntity());

                return RedirectToAction(nameof(Index));
            }
            catch (Exception)
            {
                ModelState.AddModelError("", SimCardMessages.DuplicatedNumberError);
                ViewBag.Plans = await GetPlans();
                return View(model);
            }
        }

        // POST: SimCardController/Delete/5
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Delete(int id)
        {
            try
            {
                await _simCardService.DeleteAsync(id);
            }
            catch (Exception)
            {
                TempData["Error"] = "تعذر حذف الخط.";
            }
            return RedirectToAction(nameof(Index));
        }

        /// <summary>
        /// Loads all plans and materializes them as a list of view models for the dropdown data.
        /// </summary>
        private async Task<List<PlanViewModel>> GetPlans()
        {
            var plans = await _planService.GetAllAsync();
            return plans.ToViewModels().ToList();
        }
    }
}
