/*
 * Contract for storing invoices, filtered paging, and a check for whether an invoice exists for a
 * client, SIM card and month; InvoiceService implements it.
 */
using DAL;
using Seltatec.SharedKernal.Data;
using System;
using System.Threading.Tasks;

namespace Seltatec.Domain
{
    public interface IInvoiceService
    {
        Task<Invoice> AddAsync(Invoice invoice);
        bool IsInvoiceExists(int clientId, int simCardId, DateTime invoiceMonth);
        Task<PagedResult<Invoice>> GetPaged(System.Linq.Expressions.Expression<Func<Invoice, bool>> predicate,
            int page, int pageSize);
    }
}
