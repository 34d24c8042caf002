/*
 * Configures storage for a selected weight set and its individual weights. The set is keyed by its
 * weight-set number, and each weight by that number plus its own weight number. Deleting a set
 * removes its weights.
 */
using System.Data.Entity;

using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.ModelConfigurators
{
   public class SelectedWeightSetConfigurator : IDbModelConfigurator
   {
      public void Configure( DbModelBuilder modelBuilder )
      {
         modelBuilder.Entity<SelectedWeightSet>().HasKey(x=>x.WSNumber);
         // Uses the same shared length as the WSNumber columns of WeightSetItem and WeightUsage,
         // which keeps these key columns the same width.
         modelBuilder.Entity<SelectedWeightSet>().Property(x => x.WSNumber).HasMaxLength(ConfigurationConstants.WsNumberLength);
         modelBuilder.Entity<SelectedWeightSet>().Property(x => x.CertNumber).HasMaxLength(25);
         modelBuilder.Entity<SelectedWeightSet>().Property(x => x.CalibrationLab).HasMaxLength(25);
         modelBuilder.Entity<SelectedWeightSet>().Property(x => x.Description1).HasMaxLength(25);
         modelBuilder.Entity<SelectedWeightSet>().Property(x => x.Description2).HasMaxLength(25);
         modelBuilder.Entity<SelectedWeightSet>().Property(x => x.System).HasMaxLength(1);
         modelBuilder.Entity<SelectedWeightSet>().Property(x => x.Class).HasMaxLength(10);
         modelBuilder.Entity<SelectedWeightSet>().Property(x => x.Type).HasMaxLength(5);

         // For example, set "A1" can hold weights 1, 2 and 3, but a second weight 2 in set "A1"
         // would violate this key.
         modelBuilder.Entity<WeightSetItem>().HasKey(x => new { x.WSNumber, x.WeightNumber });
         modelBuilder.Entity<WeightSetItem>().Property( x => x.Description ).HasMaxLength( 50 );
         modelBuilder.Entity<WeightSetItem>().Property( x => x.WSNumber ).HasMaxLength( ConfigurationConstants.WsNumberLength );

         // Every weight must belong to an existing set, and the set's Weights collection holds its
         // items.
         modelBuilder.Entity<WeightSetItem>().HasRequired( w => w.WeightSet )
                                             .WithMany( ws => ws.Weights )
                                             .HasForeignKey( w => w.WSNumber )
                                             .WillCascadeOnDelete( true );
      }
   }
}
