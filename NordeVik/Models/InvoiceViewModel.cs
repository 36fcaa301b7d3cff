namespace NordeVik.Models
{
    /// <summary>
    /// InvoiceMonth is the month alone (1 to 12); the entity's yyyyMM key is split into it and
    /// InvoiceYear.
    /// </summary>
    public class InvoiceViewModel
    {
        public int ClientId { get; set; }
        public string ClientName { get; set; }
        public int SimCardId { get; set; }
        public string SimCardNumber { get; set; }
        public double Amount { get; set; }
        public int InvoiceMonth { get; set; }
        public int InvoiceYear { get; set; }
        public string Notes { get; set; }
    }
}
