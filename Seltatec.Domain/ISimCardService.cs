/*
 * Contract for SIM card create, read, update and delete, filtered paging, and listing the cards no
 * client is assigned to; SimCardService implements it.
 */
using DAL;
using Seltatec.SharedKernal.Data;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Seltatec.Domain
{
    public interface ISimCardService
    {
        Task<SimCard> AddAsync(SimCard simCard);
        Task<SimCard> FindAsync(int id);
        Task<SimCard> EditAsync(int id, SimCard simCard);
        /// <summary>
        /// Resolves to false when no card has the given id.
        /// </summary>
        Task<bool> DeleteAsync(int id);
        Task<PagedResult<SimCard>> GetPaged(System.Linq.Expressions.Expression<Func<SimCard, bool>> predicate,
            int page, int pageSize);
        Task<List<SimCard>> GetFreeSimCardsAsync();
    }
}
