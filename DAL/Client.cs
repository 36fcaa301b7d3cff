/*
 * Client entity linking a name and identity number to at most one SIM card. Create builds an
 * instance and stamps CreatedDate. Update overwrites the same three fields and stamps
 * ModifiedDate. With private setters, these are the only ways to change values from outside the
 * class.
 */
using Seltatec.SharedKernal.Data.Entities;
using System;
using System.ComponentModel.DataAnnotations;

namespace DAL
{
    public class Client : BaseEntity
    {
        public static Client Create(string name, string identityNo, int? simCardId)
        {
            return new Client
            {
                Name = name,
                IdentityNo = identityNo,
                SimCardId = simCardId,
                CreatedDate = DateTime.Now
            };
        }

        /// <summary>
        /// Passing a null simCardId clears any existing SIM card link, and CreatedDate keeps its
        /// original value.
        /// </summary>
        public void Update(string name, string identityNo, int? simCardId)
        {
            this.Name = name;
            this.IdentityNo = identityNo;
            this.SimCardId = simCardId;
            this.ModifiedDate = DateTime.Now;
        }

        [Key]
        public int Id { get; private set; }

        [Required, MaxLength(150)]
        public string Name { get; private set; }

        [Required, MaxLength(14)]
        public string IdentityNo { get; private set; }

        public int? SimCardId { get; private set; }
        public SimCard SimCard { get; private set; }
    }
}
