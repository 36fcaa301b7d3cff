/*
 * Reads and writes Client rows through the EF Core context given to the constructor, and commits
 * each add or edit at once with SaveChangesAsync. Reads use AsNoTracking and eager-load the SIM
 * card, so the clients they return are detached, while EditAsync changes a tracked instance
 * fetched by key. Both paged methods count the matches, work out the page count, then fetch one
 * 1-based page ordered newest first by CreatedDate.
 */
using DAL;
using Microsoft.EntityFrameworkCore;
using Seltatec.SharedKernal.Data;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Seltatec.Domain
{
    public class ClientService : IClientService
    {
        private readonly SeltatecDbContext _dbContext;

        public ClientService(SeltatecDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        public async Task<Client> AddAsync(Client client)
        {
            await _dbContext.Client.AddAsync(client);
            await _dbContext.SaveChangesAsync();
            return client;
        }

        public async Task<Client> EditAsync(int id, Client client)
        {
            // FindAsync by key gives a tracked entity, so whatever Update changes on it is written
            // by the SaveChangesAsync that follows.
            var entity = await _dbContext.Client.FindAsync(id);
            entity.Update(client.Name, client.IdentityNo, client.SimCardId);
            await _dbContext.SaveChangesAsync();
            return entity;
        }
        public async Task<Client> FindAsync(int id)
        {
            return await _dbContext.Client.AsNoTracking()
                .Include(c => c.SimCard).ThenInclude(s => s.Plan)
                .FirstOrDefaultAsync(s => s.Id == id);
        }

        public async Task<PagedResult<Client>> GetPaged(System.Linq.Expressions.Expression<Func<Client, bool>> predicate,
            int page, int pageSize)
        {
            // A null filter matches every client.
            if (predicate == null)
            {
                predicate = c => true;
            }
            var query = _dbContext.Client.AsNoTracking().Include(c => c.SimCard);

            var result = new PagedResult<Client>();
            result.CurrentPage = page;
            result.PageSize = pageSize;
            result.RowCount = query.Count(predicate);


            // The double cast keeps the fraction for Math.Ceiling: 25 rows at a page size of 10
            // give 2.5, which rounds up to 3 pages.
            var pageCount = (double)result.RowCount / pageSize;
            result.PageCount = (int)Math.Ceiling(pageCount);

            // Pages are 1-based: page 3 at size 10 skips 20 rows.
            var skip = (page - 1) * pageSize;
            result.Results = await query.Where(predicate).OrderByDescending(i => i.CreatedDate)
                .Skip(skip).Take(pageSize).ToListAsync();
            return result;
        }

        public async Task<PagedResult<Client>> GetOutstandingInvoicesPaged(int year, int month, int page, int pageSize)
        {
            // For a four-digit year the key equals the year times 100 plus the month, the same
            // form IsInvoiceExists builds in InvoiceService. The query is not run here; it is
            // combined into the client filter below.
            var invoiceQuery = _dbContext.Invoice.AsNoTracking().Where(i => i.InvoiceMonth == int.Parse($"{year}{month:00}"))
                .Select(i => i.ClientId);

            // A client counts as outstanding when it holds a SIM card but has no invoice with that
            // month key.
            var query = _dbContext.Client.AsNoTracking().Include(c => c.SimCard).ThenInclude(s => s.Plan)
                .Where(c => c.SimCardId != null && !invoiceQuery.Contains(c.Id));

            var result = new PagedResult<Client>();
            result.CurrentPage = page;
            result.PageSize = pageSize;
            result.RowCount = query.Count();


            var pageCount = (double)result.RowCount / pageSize;
            result.PageCount = (int)Math.Ceiling(pageCount);
            var skip = (page - 1) * pageSize;
            result.Results = await query.OrderByDescending(i => i.CreatedDate)
                .Skip(skip).Take(pageSize).ToListAsync();
            return result;
        }
    }
}
