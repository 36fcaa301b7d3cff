/*
 * Contract for client persistence, implemented by ClientService: add, lookup by key, edit by id,
 * filtered paging, and paging of clients that have a SIM card but no invoice for a given year and
 * month.
 */
using DAL;
using Seltatec.SharedKernal.Data;
using System;
using System.Threading.Tasks;

namespace Seltatec.Domain
{
    public interface IClientService
    {
        Task<Client> AddAsync(Client client);
        Task<Client> FindAsync(int id);
        Task<Client> EditAsync(int id, Client client);
        Task<PagedResult<Client>> GetPaged(System.Linq.Expressions.Expression<Func<Client, bool>> predicate,
            int page, int pageSize);
        Task<PagedResult<Client>> GetOutstandingInvoicesPaged(int year, int month, int page, int pageSize);
    }
}
