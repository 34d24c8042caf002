/*
 * Configures storage for numeric values, test loads and the weights used in each test load. String
 * keys take their lengths from shared constants, so each foreign-key column matches the key it
 * points to. Deleting a test load also deletes its weight-usage rows.
 */
using System.Data.Entity;

using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.ModelConfigurators
{
   public class NumericAndTestLoadConfigurator : IDbModelConfigurator
   {
      public void Configure(DbModelBuilder modelBuilder)
      {
         modelBuilder.Entity<NumericValue>().HasKey(x => x.NumRefId);
         modelBuilder.Entity<NumericValue>().Property(x => x.NumRefId).HasMaxLength(ConfigurationConstants.GuidStringLength);
         modelBuilder.Entity<NumericValue>().Property(x => x.Format).HasMaxLength(10);
         modelBuilder.Entity<NumericValue>().Property(x => x.Formatted).HasMaxLength(25);

         modelBuilder.Entity<TestLoad>().HasKey(x => x.LoadRefId);
         modelBuilder.Entity<TestLoad>().Property(x => x.LoadRefId).HasMaxLength(ConfigurationConstants.GuidStringLength);

         // A weight usage is unique per weight set, weight number and test load, so a given weight
         // can appear at most once in each load.
         modelBuilder.Entity<WeightUsage>().HasKey(x => new { x.WSNumber, x.WeightNumber, x.LoadRefId });
         modelBuilder.Entity<WeightUsage>().Property(x => x.WSNumber).HasMaxLength(ConfigurationConstants.WsNumberLength);
         modelBuilder.Entity<WeightUsage>().Property(x => x.LoadRefId).HasMaxLength(ConfigurationConstants.GuidStringLength);

         // Only the link to TestLoad is configured here. Each usage must point to an existing
         // load, and cascade delete removes a load's usages along with it.
         modelBuilder.Entity<WeightUsage>()
                                        .HasRequired(u => u.TestLoad)
                                        .WithMany(tl => tl.WeightUsage)
                                        .HasForeignKey(u => u.LoadRefId)
                                        .WillCascadeOnDelete(true);
      }
   }
}
