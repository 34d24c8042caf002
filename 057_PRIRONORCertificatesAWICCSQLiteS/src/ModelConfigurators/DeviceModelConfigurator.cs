/*
 * Maps devices, lanes, conveyors and ranges to storage with the Entity Framework fluent API,
 * setting each primary key and capping string column lengths. The entities chain lane to conveyors
 * to ranges, and each level's key extends its parent's key. So a conveyor is identified by lane
 * and conveyor number, and a range by lane, conveyor and range number.
 */
using System.Data.Entity;

using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.ModelConfigurators
{
   public class DeviceModelConfigurator : IDbModelConfigurator
   {
      public void Configure(DbModelBuilder modelBuilder)
      {
         // Device is keyed by its serial number, not a generated id. The lengths that follow cap
         // the string columns, and Entity Framework validation rejects a longer value on save.
         modelBuilder.Entity<Device>().HasKey(x => x.SerialNumber);
         modelBuilder.Entity<Device>().Property(x => x.ModelName).HasMaxLength(20);
         modelBuilder.Entity<Device>().Property(x => x.DeviceType).HasMaxLength(20);
         modelBuilder.Entity<Device>().Property(x => x.AWType).HasMaxLength(15);
         modelBuilder.Entity<Device>().Property(x => x.AltAssetNo).HasMaxLength(15);
         modelBuilder.Entity<Device>().Property(x => x.Class).HasMaxLength(10);
         modelBuilder.Entity<Device>().Property(x => x.Manufacturer).HasMaxLength(100);
         modelBuilder.Entity<Device>().Property(x => x.AssetNo).HasMaxLength(20);
         modelBuilder.Entity<Device>().Property(x => x.AltModelName).HasMaxLength(20);
         modelBuilder.Entity<Device>().Property(x => x.LocBuilding).HasMaxLength(20);
         modelBuilder.Entity<Device>().Property(x => x.LocFloor).HasMaxLength(20);
         modelBuilder.Entity<Device>().Property(x => x.LocRoom).HasMaxLength(20);
         modelBuilder.Entity<Device>().Property(x => x.UomMass).HasMaxLength(3);
         modelBuilder.Entity<Device>().Property(x => x.UomSpeed).HasMaxLength(6);
         modelBuilder.Entity<Device>().Property(x => x.UomLength).HasMaxLength(3);

         modelBuilder.Entity<Lane>().HasKey(x => x.No);
         modelBuilder.Entity<Lane>().Property(x => x.PEDEntry).HasMaxLength(20);
         modelBuilder.Entity<Lane>().Property(x => x.PEDExit).HasMaxLength(20);

         modelBuilder.Entity<Conveyor>().HasKey(x => new { x.LaneNo, x.ConveyorNo });
         modelBuilder.Entity<Conveyor>().Property(x => x.InstrType).HasMaxLength(20);
         // Each conveyor must belong to a lane. Its LaneNo is both part of its own key and the
         // foreign key to Lane.No, and the lane's Conveyors collection holds its conveyors.
         modelBuilder.Entity<Conveyor>().HasRequired(c => c.Lane)
                                        .WithMany(l => l.Conveyors)
                                        .HasForeignKey(c => c.LaneNo);

         modelBuilder.Entity< Range >().HasKey( x => new { x.LaneNo, x.ConveyorNo, x.RangeNo } );
         // The composite foreign key lists LaneNo and then ConveyorNo, the same order as
         // Conveyor's key, because the framework pairs composite key parts by position.
         modelBuilder.Entity < Range >().HasRequired( r => r.Conveyor )
                                        .WithMany( c => c.Ranges )
                                        .HasForeignKey( r => new { r.LaneNo, r.ConveyorNo } );
      }
   }
}
