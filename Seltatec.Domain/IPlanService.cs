/*
 * Contract for adding, editing, deleting, finding and listing plans; PlanService implements it and
 * saves each change at once.
 */
using DAL;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Seltatec.Domain
{
    public interface IPlanService
    {
        Task<Plan> AddAsync(Plan plan);
        Task<Plan> FindAsync(int id);
        Task<Plan> EditAsync(int id, Plan plan);
        Task<bool> DeleteAsync(int id);
        Task<IEnumerable<Plan>> GetAllAsync();
    }
}
