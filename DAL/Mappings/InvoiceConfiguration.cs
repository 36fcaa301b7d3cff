using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DAL.Mappings
{
    public class InvoiceConfiguration : IEntityTypeConfiguration<Invoice>
    {
        public void Configure(EntityTypeBuilder<Invoice> builder)
        {
            // One invoice per client, SIM card and month: paying a month twice fails at SaveChanges.
            builder.HasIndex(i => new { i.ClientId, i.SimCardId, i.InvoiceMonth }).IsUnique();
        }
    }
}
