using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace DAL.Mappings
{
    public class ClientConfiguration : IEntityTypeConfiguration<Client>
    {
        public void Configure(EntityTypeBuilder<Client> builder)
        {
            // A second client with the same identity number fails at SaveChanges.
            builder.HasIndex(c => c.IdentityNo).IsUnique();
        }
    }
}
