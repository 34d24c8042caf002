/*
 * Converts the device type enum from the device contracts into the storage model's device type. It
 * uses a fixed table, filled once in the constructor, with each member mapped to the storage
 * member of the same name.
 */
using DeviceType = PRIRONOR.TD.Contracts.Devices.Enums.DeviceType;
using StorageDeviceType = PRIRONOR.Certificates.BTR.Persistence.Models.Device.DeviceType;

using System.Collections.Generic;

using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.BTR.Persistence.Mappings
{
    public class DeviceTypeMapper : MapBasedEnumMapper<DeviceType, StorageDeviceType>
    {
        /// <summary>
        /// Builds a new mapper, and so a new table, on every read instead of returning a shared
        /// one.
        /// </summary>
        public static DeviceTypeMapper Instance { get { return new DeviceTypeMapper(); } }

        public DeviceTypeMapper()
        {
            // The table has 28 one-to-one entries, including NotDefined and the three vehicle
            // scale variants. Only the keys listed here are in it, so a contract member added
            // later has no entry until one is added here. A key repeated in this initializer makes
            // the constructor throw.
            SetMap(new Dictionary<DeviceType, StorageDeviceType>()
            {
                { DeviceType.NotDefined, StorageDeviceType.NotDefined},
                { DeviceType.AbovegroundStorageTank, StorageDeviceType.AbovegroundStorageTank},
                { DeviceType.Balance, StorageDeviceType.Balance},
                { DeviceType.Crane, StorageDeviceType.Crane},
                { DeviceType.FLoorScale, StorageDeviceType.FLoorScale},
                { DeviceType.FillingMachine, StorageDeviceType.FillingMachine},
                { DeviceType.FlowMeter, StorageDeviceType.FlowMeter},
                { DeviceType.GasCylinders, StorageDeviceType.GasCylinders},
                { DeviceType.GranulesDosingMachine, StorageDeviceType.GranulesDosingMachine},
                { DeviceType.Hopperscale, StorageDeviceType.Hopperscale},
                { DeviceType.IncorrectTare, StorageDeviceType.IncorrectTare},
                { DeviceType.MassMetre, StorageDeviceType.MassMetre},
                { DeviceType.MechanicalScale, StorageDeviceType.MechanicalScale},
                { DeviceType.MetrologicalScale, StorageDeviceType.MetrologicalScale},
                { DeviceType.RoadScale, StorageDeviceType.RoadScale},
                { DeviceType.MicroVolumeMetering, StorageDeviceType.MicroVolumeMetering},
                { DeviceType.Monorail, StorageDeviceType.Monorail},
                { DeviceType.RailwayScale, StorageDeviceType.RailwayScale},
                { DeviceType.ScalesForPurity, StorageDeviceType.ScalesForPurity},
                { DeviceType.TankerTruck, StorageDeviceType.TankerTruck},
                { DeviceType.TorqueMeter, StorageDeviceType.TorqueMeter},
                { DeviceType.UndergroundCryogenicTank, StorageDeviceType.UndergroundCryogenicTank},
                { DeviceType.UndergroundTanks, StorageDeviceType.UndergroundTanks},
                { DeviceType.VehicleScale, StorageDeviceType.VehicleScale},
                { DeviceType.VehicleScaleIncomplete, StorageDeviceType.VehicleScaleIncomplete},
                { DeviceType.VehicleScaleComplete, StorageDeviceType.VehicleScaleComplete},
                { DeviceType.WertheimerCylinder, StorageDeviceType.WertheimerCylinder},
                { DeviceType.Fueling, StorageDeviceType.Fueling}
            });
        }
    }
}
