/*
 * Lists SIM card states with explicit numeric values, each tied to a localized display name
 * through Display attributes that look up keys in the SimCardMessages resource type.
 */
using Seltatec.Resources;
using System.ComponentModel.DataAnnotations;

namespace Seltatec.SharedKernal.Data
{
    /// <summary>
    /// Numbering starts at 1, so default(SimStatusEnum), which is 0, matches no named status.
    /// </summary>
    public enum SimStatusEnum
    {
        [Display(ResourceType = typeof(SimCardMessages), Name = "StatusActive")]
        Active = 1,
        [Display(ResourceType = typeof(SimCardMessages), Name = "StatusEightDaysSuspended")]
        EightDaysSuspended = 2,
        [Display(ResourceType = typeof(SimCardMessages), Name = "StatusThreeMonthsSuspended")]
        ThreeMonthsSuspended = 3,
        [Display(ResourceType = typeof(SimCardMessages), Name = "StatusCanceled")]
        Canceled = 4,
        [Display(ResourceType = typeof(SimCardMessages), Name = "StatusNew")]
        New = 5
    }
}
