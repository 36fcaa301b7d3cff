/*
 * Invoice entity recording an amount charged to a client for one SIM card in one month. Every
 * value is set once through Create, and the private setters offer no later way to change them from
 * outside the class.
 */
using Seltatec.SharedKernal.Data.Entities;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL
{
    public class Invoice : BaseEntity
    {
        /// <summary>
        /// InvoiceMonth packs the year and the zero-padded month into one integer: 2023 and 4 give
        /// "202304" and so 202304, which keeps months in numeric order.
        /// </summary>
        public static Invoice Create(int clientId, int simCardId, double amount, int invoiceYear, int invoiceMonth, string notes)
        {
            return new Invoice
            {
                ClientId = clientId,
                SimCardId = simCardId,
                Amount = amount,
                InvoiceMonth = int.Parse($"{invoiceYear}{invoiceMonth.ToString("00")}"),
                Notes = notes,
                CreatedDate = DateTime.Now
            };
        }

        [Key]
        public int Id { get; private set; }

        [ForeignKey("Client")]
        public int ClientId { get; private set; }

        [ForeignKey("SimCard")]
        public int SimCardId { get; private set; }
        public double Amount { get; private set; }
        public int InvoiceMonth { get; private set; }
        public string Notes { get; private set; }

        public Client Client { get; set; }
        public SimCard SimCard { get; set; }
    }
}
