/*
 * Form and list model for a client, checked by data annotations. In each message, {1} is replaced
 * by the attribute's length.
 */
using System.ComponentModel.DataAnnotations;

namespace NordeVik.Models
{
    public class ClientViewModel
    {
        public int Id { get; set; }

        [Required(ErrorMessage = "هذا الحقل مطلوب."), MaxLength(150, ErrorMessage = "لا يزيد عن {1} حرفا.")]
        public string Name { get; set; }

        [Required(ErrorMessage = "هذا الحقل مطلوب."), MaxLength(14, ErrorMessage = "لا يزيد عن {1} حرفا.")]
        public string IdentityNo { get; set; }

        /// <summary>
        /// Null means the client holds no card. SimCardNumber is only for display, and ToEntity
        /// does not pass it on.
        /// </summary>
        public int? SimCardId { get; set; }
        public string SimCardNumber { get; set; }
    }
}
