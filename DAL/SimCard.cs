/*
 * SIM card entity tying a number to a plan and a status. Create stamps CreatedDate, while Update
 * overwrites the number, plan and status and stamps ModifiedDate. The private setters leave no
 * other way to set these fields from outside the class.
 */
using Seltatec.SharedKernal.Data;
using Seltatec.SharedKernal.Data.Entities;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL
{
    public class SimCard : BaseEntity
    {
        public static SimCard Create(string number, int planId, SimStatusEnum status)
        {
            return new SimCard
            {
                Number = number,
                PlanId = planId,
                Status = status,
                CreatedDate = DateTime.Now
            };
        }

        /// <summary>
        /// Setting Number to one that another card already holds only fails when the change is
        /// saved, not here.
        /// </summary>
        public void Update(string number, int planId, SimStatusEnum simStatus)
        {
            this.Number = number;
            this.PlanId = planId;
            this.Status = simStatus;
            this.ModifiedDate = DateTime.Now;
        }

        [Key]
        public int Id { get; private set; }

        /// <summary>
        /// Up to 15 characters and required; uniqueness comes from the index in SeltatecDbContext.
        /// </summary>
        [Required, MaxLength(15)]
        public string Number { get; private set; }

        /// <summary>
        /// PlanId is non-nullable, so each SIM card must point at an existing plan.
        /// </summary>
        [ForeignKey("Plan")]
        public int PlanId { get; private set; }
        public SimStatusEnum Status { get; private set; }

        public Plan Plan { get; set; }
    }
}
