/*
 * Plan form model: a required name of at most 50 characters, and an Amount with no range check.
 */
using System.ComponentModel.DataAnnotations;

namespace NordeVik.Models
{
    public class PlanViewModel
    {
        public int Id { get; set; }

        [Required(ErrorMessage = "هذا الحقل مطلوب."), MaxLength(50, ErrorMessage = "لا يزيد عن {1} حرفا.")]
        public string Name { get; set; }

        public double Amount { get; set; }
    }
}
