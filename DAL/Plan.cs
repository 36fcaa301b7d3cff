/*
 * Plan entity with a name and an amount. Create stamps CreatedDate, while Update overwrites both
 * values and stamps ModifiedDate.
 */
using Seltatec.SharedKernal.Data.Entities;
using System;
using System.ComponentModel.DataAnnotations;

namespace DAL
{
    public class Plan : BaseEntity
    {
        public static Plan Create(string name, double amount)
        {
            return new Plan
            {
                Name = name,
                Amount = amount,
                CreatedDate = DateTime.Now
            };
        }

        public void Update(string name, double amount)
        {
            this.Name = name;
            this.Amount = amount;
            this.ModifiedDate = DateTime.Now;
        }
        [Key]
        public int Id { get; private set; }

        [Required, MaxLength(50)]
        public string Name { get; private set; }

        /// <summary>
        /// Amount is a double, so sums of plan amounts can pick up binary rounding error.
        /// </summary>
        public double Amount { get; private set; }
    }
}
