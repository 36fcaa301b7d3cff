/*
 * SIM card form model. PlanName is filled only when mapping from an entity, and ToEntity passes
 * only Number, PlanId and SimStatus.
 */
using Seltatec.SharedKernal.Data;
using System.ComponentModel.DataAnnotations;

namespace NordeVik.Models
{
    public class SIMCardViewModel
    {
        public int Id { get; set; }

        [Required(ErrorMessage = "هذا الحقل مطلوب."), MaxLength(15, ErrorMessage = "لا يزيد عن {1} حرفا.")]
        public string Number { get; set; }

        public int PlanId { get; set; }
        public string PlanName { get; set; }
        public SimStatusEnum SimStatus { get; set; }
    }
}
