/*
 * Copies fields between DAL entities and MVC view models in both directions, with one group of
 * methods per entity. Reading flattens related names and numbers into display fields, using
 * null-conditional access. Writing builds a new entity through its Create factory, so the model's
 * Id and its display-only fields are never passed.
 */
using DAL;
using System.Collections.Generic;
using System.Linq;

namespace NordeVik.Models
{
    /// <summary>
    /// Maps entities to view models and back; ToEntity goes through the entity's own Create.
    /// </summary>
    public static class ModelExtensions
    {
        public static PlanViewModel ToViewModel(this Plan plan)
        {
            return new PlanViewModel { Id = plan.Id, Name = plan.Name, Amount = plan.Amount };
        }

        public static IEnumerable<PlanViewModel> ToViewModels(this IEnumerable<Plan> plans)
        {
            // Select is deferred: the mapping runs each time the result is enumerated, not when
            // this method returns.
            return plans.Select(ToViewModel);
        }

        public static Plan ToEntity(this PlanViewModel model)
        {
            return Plan.Create(model.Name, model.Amount);
        }

        public static SIMCardViewModel ToViewModel(this SimCard simCard)
        {
            return new SIMCardViewModel
            {
                Id = simCard.Id,
                Number = simCard.Number,
                PlanId = simCard.PlanId,
                PlanName = simCard.Plan?.Name,
                SimStatus = simCard.Status
            };
        }

        public static IEnumerable<SIMCardViewModel> ToViewModels(this IEnumerable<SimCard> simCards)
        {
            return simCards.Select(ToViewModel);
        }

        public static SimCard ToEntity(this SIMCardViewModel model)
        {
            return SimCard.Create(model.Number, model.PlanId, model.SimStatus);
        }

        public static ClientViewModel ToViewModel(this Client client)
        {
            return new ClientViewModel
            {
                Id = client.Id,
                Name = client.Name,
                IdentityNo = client.IdentityNo,
                SimCardId = client.SimCardId,
                SimCardNumber = client.SimCard?.Number
            };
        }

        public static Client ToEntity(this ClientViewModel model)
        {
            return Client.Create(model.Name, model.IdentityNo, model.SimCardId);
        }

        /// <summary>
        /// The invoice that a client holding a SIM card owes for a month, at its plan's price.
        /// </summary>
        public static InvoiceViewModel ToInvoiceViewModel(this Client client, int year, int month)
        {
            // Needs SimCardId, SimCard and SimCard.Plan all set: a null SimCardId makes .Value
            // throw, and a null SimCard or Plan throws on access. The amount is the plan's current
            // price.
            return new InvoiceViewModel
            {
                ClientId = client.Id,
                ClientName = client.Name,
                SimCardId = client.SimCardId.Value,
                SimCardNumber = client.SimCard.Number,
                Amount = client.SimCard.Plan.Amount,
                InvoiceMonth = month,
                InvoiceYear = year
            };
        }

        public static InvoiceViewModel ToViewModel(this Invoice invoice)
        {
            return new InvoiceViewModel
            {
                ClientId = invoice.ClientId,
                ClientName = invoice.Client?.Name,
                SimCardId = invoice.SimCardId,
                SimCardNumber = invoice.SimCard?.Number,
                Amount = invoice.Amount,
                InvoiceMonth = invoice.InvoiceMonth % 100,
                InvoiceYear = invoice.InvoiceMonth / 100,
                Notes = invoice.Notes
            };
        }

        public static Invoice ToEntity(this InvoiceViewModel model)
        {
            // Year and month go to Create separately; ClientName and SimCardNumber are only for
            // display and are dropped.
            return Invoice.Create(model.ClientId, model.SimCardId, model.Amount, model.InvoiceYear, model.InvoiceMonth, model.Notes);
        }
    }
}
