/*
 * Manages Plan rows through the EF Core context: add, edit, delete, lookup by key and a full list,
 * with each change saved at once. Only GetAllAsync uses AsNoTracking; FindAsync returns a tracked
 * entity.
 */
using DAL;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Seltatec.Domain
{
    public class PlanService : IPlanService
    {
        private readonly SeltatecDbContext _dbContext;

        public PlanService(SeltatecDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        public async Task<Plan> AddAsync(Plan plan)
        {
            await _dbContext.AddAsync(plan);
            await _dbContext.SaveChangesAsync();
            return plan;
        }

        public async Task<bool> DeleteAsync(int id)
        {
            var entity = await _dbContext.Plan.FindAsync(id);
            if (entity == null)
                return false;
            _dbContext.Plan.Remove(entity);
            // Returns true only when SaveChangesAsync reports at least one affected row; an
            // unknown id has already returned false without saving.
            return await _dbContext.SaveChangesAsync() > 0;
        }

        public async Task<Plan> EditAsync(int id, Plan plan)
        {
            // The entity is tracked, so the changes Update makes are saved by the next line.
            var entity = await _dbContext.Plan.FindAsync(id);
            entity.Update(plan.Name, plan.Amount);
            await _dbContext.SaveChangesAsync();
            return entity;
        }
        public async Task<Plan> FindAsync(int id)
        {
            return await _dbContext.Plan.FindAsync(id);
        }


        public async Task<IEnumerable<Plan>> GetAllAsync()
        {
            return await _dbContext.Plan.AsNoTracking().ToListAsync();

        }
    }
}
