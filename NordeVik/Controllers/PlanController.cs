/*
 * Serves the list, create, edit and delete pages for plans through IPlanService. Entities become
 * view models through ToViewModels/ToViewModel and go back through ToEntity. GET actions load data
 * and render a view. POST actions check model state first, call the service, and redirect to Index
 * on success. A failed save re-shows the form with a model-level error, while a failed delete
 * stores a message in TempData and still redirects.
 */
using Microsoft.AspNetCore.Mvc;
using Seltatec.Domain;
using Seltatec.SharedKernal.Data;
using NordeVik.Models;
using System;
using System.Threading.Tasks;

namespace NordeVik.Controllers
{
    public class PlanController : BaseController
    {
        private IPlanService _planService;

        public PlanController(IPlanService planService, Settings settings) : base(settings)
        {
            _planService = planService;
        }

        // GET: PlanController
        public async Task<ActionResult> Index()
        {
            var list = await _planService.GetAllAsync();
            return View(list.ToViewModels());
        }

        // GET: PlanController/Create
        public ActionResult Create()
        {
            return View();
        }

        // POST: PlanController/Create
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Create(PlanViewModel model)
        {
            // Invalid input re-renders the posted form without calling the service.
            if (!ModelState.IsValid)
                return View(model);
            try
            {
                await _planService.AddAsync(model.ToEntity());

                return RedirectToAction(nameof(Index));
            }
            catch
            {
                // Any exception from the service lands here. The empty key attaches the fixed
                // message to the model as a whole rather than to one field.
                ModelState.AddModelError("", "تعذر حفظ الخطة.");
                return View(model);
            }
        }

        // GET: PlanController/Edit/5
        public async Task<ActionResult> Edit(int id)
        {
            var plan = await _planService.FindAsync(id);
            // An unknown id gives a 404 instead of an empty edit form.
            if (plan == null)
                return NotFound();
            return View(plan.ToViewModel());
        }

        // POST: PlanController/Edit/5
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Edit(int id, PlanViewModel model)
        {
            if (!ModelState.IsValid)
                return View(model);
            try
            {
                // The row to change is picked by the route id, not by any id carried in the posted
                // model.
                await _planService.EditAsync(id, model.ToEntity());

                return RedirectToAction(nameof(Index));
            }
            catch
            {
                ModelState.AddModelError("", "تعذر حفظ الخطة.");
                return View(model);
            }
        }

        // POST: PlanController/Delete/5
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Delete(int id)
        {
            try
            {
                await _planService.DeleteAsync(id);
            }
            catch
            {
                // TempData keeps this value for the next request, which is the one the redirect
                // below triggers.
                TempData["Error"] = "تعذر حذف الخطة.";
            }
            return RedirectToAction(nameof(Index));
        }
    }
}
