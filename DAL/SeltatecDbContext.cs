/*
 * Entity Framework Core context exposing the SIM card, client, plan and invoice tables.
 * OnModelCreating runs the base setup first and then adds these entities' model rules.
 */
using DAL.Mappings;
using Microsoft.EntityFrameworkCore;

namespace DAL
{
    public class SeltatecDbContext : DbContext
    {
        public SeltatecDbContext(DbContextOptions<SeltatecDbContext> dbContextOptions) : base(dbContextOptions)
        {
        }

        public DbSet<SimCard> SimCard { get; set; }
        public DbSet<Client> Client { get; set; }
        public DbSet<Plan> Plan { get; set; }
        public DbSet<Invoice> Invoice { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // The database rejects saving a second SIM card whose Number already exists, because
            // of this unique index.
            modelBuilder.Entity<SimCard>().HasIndex(s => s.Number).IsUnique();

            new ClientConfiguration().Configure(modelBuilder.Entity<Client>());
            new InvoiceConfiguration().Configure(modelBuilder.Entity<Invoice>());
        }
    }
}
