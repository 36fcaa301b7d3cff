/*
 * Manages SimCard rows through the EF Core context and saves each add, edit or delete at once.
 * Reads load the card's Plan and are not tracked. A card counts as free when no client's SimCardId
 * refers to it, which ties this class to the assignments ClientService edits. Paging follows the
 * same count, ceiling and skip pattern as the other services: pages are 1-based and newest first
 * by CreatedDate.
 */
using DAL;
using Microsoft.EntityFrameworkCore;
using Seltatec.SharedKernal.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Seltatec.Domain
{
    public class SimCardService : ISimCardService
    {
        private readonly SeltatecDbContext _dbContext;

        public SimCardService(SeltatecDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        public async Task<SimCard> AddAsync(SimCard simCard)
        {
            await _dbContext.AddAsync(simCard);
            await _dbContext.SaveChangesAsync();
            return simCard;
        }

        public async Task<bool> DeleteAsync(int id)
        {
            var entity = await _dbContext.SimCard.FindAsync(id);
            if (entity == null)
                return false;
            _dbContext.SimCard.Remove(entity);
            // Returns true when at least one row was affected; an unknown id returns false before
            // anything is removed.
            return await _dbContext.SaveChangesAsync() > 0;
        }

        public async Task<SimCard> EditAsync(int id, SimCard simCard)
        {
            // FindAsync returns a tracked entity, so the values Update changes are saved by
            // SaveChangesAsync.
            var entity = await _dbContext.SimCard.FindAsync(id);
            entity.Update(simCard.Number, simCard.PlanId, simCard.Status);
            await _dbContext.SaveChangesAsync();
            return entity;
        }
        public async Task<SimCard> FindAsync(int id)
        {
            return await _dbContext.SimCard.AsNoTracking()
                .Include(s => s.Plan)
                .FirstOrDefaultAsync(s => s.Id == id);
        }
        public async Task<List<SimCard>> GetFreeSimCardsAsync()
        {
            // The list of client SimCardId values stays a query, so the membership test is
            // combined into the SIM card query rather than loaded into memory first.
            var query = _dbContext.SimCard.Include(s => s.Plan).Where(s =>
                !_dbContext.Client.Select(c => c.SimCardId).Contains(s.Id));
            return await query.AsNoTracking().ToListAsync();
        }
        public async Task<PagedResult<SimCard>> GetPaged(System.Linq.Expressions.Expression<Func<SimCard, bool>> predicate,
            int page, int pageSize)
        {
            if (predicate == null)
            {
                predicate = c => true;
            }
            var query = _dbContext.SimCard.AsNoTracking().Include(c => c.Plan);

            var result = new PagedResult<SimCard>();
            result.CurrentPage = page;
            result.PageSize = pageSize;
            result.RowCount = query.Count(predicate);


            // For example, 0 matching rows give 0 pages, and 11 rows at size 5 give 2.2, which
            // rounds up to 3.
            var pageCount = (double)result.RowCount / pageSize;
            result.PageCount = (int)Math.Ceiling(pageCount);

            var skip = (page - 1) * pageSize;
            result.Results = await query.Where(predicate).OrderByDescending(i => i.CreatedDate)
                .Skip(skip).Take(pageSize).ToListAsync();
            return result;
        }
    }
}
