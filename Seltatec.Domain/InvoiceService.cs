/*
 * Stores invoices and answers two read questions through the EF Core context. The first is a
 * 1-based, newest-first page of invoices with their client and SIM card loaded. The second is
 * whether an invoice already exists for a client, SIM card and month. Months are compared as
 * integer keys built from the year and a two-digit month, the same form ClientService filters on.
 */
using DAL;
using Microsoft.EntityFrameworkCore;
using Seltatec.SharedKernal.Data;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Seltatec.Domain
{
    public class InvoiceService : IInvoiceService
    {
        private readonly SeltatecDbContext _dbContext;

        public InvoiceService(SeltatecDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        public async Task<Invoice> AddAsync(Invoice invoice)
        {
            // The context-level AddAsync picks the entity set from the object's type, and
            // SaveChangesAsync commits at once.
            await _dbContext.AddAsync(invoice);
            await _dbContext.SaveChangesAsync();
            return invoice;
        }


        public async Task<PagedResult<Invoice>> GetPaged(System.Linq.Expressions.Expression<Func<Invoice, bool>> predicate,
            int page, int pageSize)
        {
            if (predicate == null)
            {
                predicate = c => true;
            }
            var query = _dbContext.Invoice.AsNoTracking().Include(i => i.Client).Include(c => c.SimCard);

            var result = new PagedResult<Invoice>();
            result.CurrentPage = page;
            result.PageSize = pageSize;
            result.RowCount = query.Count(predicate);


            // The double cast lets Math.Ceiling round up: 7 rows at a page size of 5 give 1.4, so
            // 2 pages.
            var pageCount = (double)result.RowCount / pageSize;
            result.PageCount = (int)Math.Ceiling(pageCount);

            var skip = (page - 1) * pageSize;
            result.Results = await query.Where(predicate).OrderByDescending(i => i.CreatedDate)
                .Skip(skip).Take(pageSize).ToListAsync();
            return result;
        }

        public bool IsInvoiceExists(int clientId, int simCardId, DateTime invoiceMonth)
        {
            // Only the year and month of invoiceMonth count; the day and time are ignored.
            var month = int.Parse($"{invoiceMonth.Year}{invoiceMonth.Month:00}");
            return _dbContext.Invoice.Any(i => i.ClientId == clientId && i.SimCardId == simCardId
                       && i.InvoiceMonth == month);
        }
    }
}
