/*
 * Maps the external scale and repeatability test entities on the given DbModelBuilder. It sets
 * their keys and string lengths and links each repeatability indication to the test it belongs to.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.ModelConfigurators
{
    public class TestsConfigurator : IDbModelConfigurator
    {
        public void Configure(DbModelBuilder modelBuilder)
        {
            // Only Manufacturer and SerialNo get length caps here. The ExternalScale key has no
            // length set.
            modelBuilder.Entity<ExternalScale>().HasKey(x => x.Id);
            modelBuilder.Entity<ExternalScale>().Property(x => x.Manufacturer).HasMaxLength(30);
            modelBuilder.Entity<ExternalScale>().Property(x => x.SerialNo).HasMaxLength(40);

            // The test Id and its reference columns use GuidStringLength, which matches the
            // RepeatabilityTestId foreign key on indications below.
            modelBuilder.Entity<RepeatabilityTest>().HasKey(x => x.Id);
            modelBuilder.Entity<RepeatabilityTest>().Property(x => x.Id).HasMaxLength(ConfigurationConstants.GuidStringLength);
            modelBuilder.Entity<RepeatabilityTest>().Property(x => x.TestLoadRefId).HasMaxLength(ConfigurationConstants.GuidStringLength);
            modelBuilder.Entity<RepeatabilityTest>().Property(x => x.StdDevNumRefId).HasMaxLength(ConfigurationConstants.GuidStringLength);
            modelBuilder.Entity<RepeatabilityTest>().Property(x => x.RangeNumRefId).HasMaxLength(ConfigurationConstants.GuidStringLength);

            modelBuilder.Entity<RepeatabilityIndication>().HasKey(x => x.Id);
            modelBuilder.Entity<RepeatabilityIndication>().Property(x => x.Id).HasMaxLength(ConfigurationConstants.GuidStringLength);
            modelBuilder.Entity<RepeatabilityIndication>().Property(x => x.IndicationNumRefId).HasMaxLength(ConfigurationConstants.GuidStringLength);
            modelBuilder.Entity<RepeatabilityIndication>().Property(x => x.RepeatabilityTestId).HasMaxLength(ConfigurationConstants.GuidStringLength);

            // Each indication must point at a test through RepeatabilityTestId, and a test
            // collects many indications in Indications. Deleting a test deletes its indications
            // along with it.
            modelBuilder.Entity<RepeatabilityIndication>()
                .HasRequired(i => i.Test)
                .WithMany(t => t.Indications)
                .HasForeignKey(i => i.RepeatabilityTestId)
                .WillCascadeOnDelete();
        }
    }
}
