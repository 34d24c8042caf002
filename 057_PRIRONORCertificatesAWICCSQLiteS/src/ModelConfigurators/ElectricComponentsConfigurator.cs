/*
 * Configures the ElectricComps table on a given model builder, with a two-part key and length
 * limits of 50 for each name and 25 for the stored value.
 */
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using System.Data.Entity;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.ModelConfigurators
{
    public class ElectricComponentsConfigurator : IDbModelConfigurator
    {
        public void Configure(DbModelBuilder modelBuilder)
        {
            // The key is the pair, so a component can hold many attributes but each attribute only
            // once.
            modelBuilder
                .Entity<ElectricComps>()
                .HasKey(x => new { x.CompName, x.AttribName });

            modelBuilder
                .Entity<ElectricComps>()
                .Property(x => x.CompName)
                .HasMaxLength(50);

            modelBuilder
                .Entity<ElectricComps>()
                .Property(x => x.AttribName)
                .HasMaxLength(50);

            modelBuilder
                .Entity<ElectricComps>()
                .Property(x => x.Value)
                .HasMaxLength(25);
        }
    }
}
