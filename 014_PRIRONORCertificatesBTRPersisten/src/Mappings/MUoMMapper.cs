/*
 * Converts the contract mass unit of measure into the storage weight-set unit. The eight gram-,
 * pound-, ounce-, carat- and ton-based units are paired by name in a table filled in the
 * constructor.
 */
using System.Collections.Generic;

using DeviceUnit = PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure;
using Storage = PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets.MassUnitOfMeasure;

using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.BTR.Persistence.Mappings
{
    public class MUoMMapper : MapBasedEnumMapper<DeviceUnit, Storage>
    {
        /// <summary>
        /// Each read builds a new instance, so the table is rebuilt on every access.
        /// </summary>
        public static MUoMMapper Instance { get { return new MUoMMapper(); } }

        public MUoMMapper()
        {
            // The device units the storage model names alike.
            SetMap(new Dictionary<DeviceUnit, Storage>()
            {
                { DeviceUnit.Gram, Storage.Gram},
                { DeviceUnit.Kilogram, Storage.Kilogram},
                { DeviceUnit.Pound, Storage.Pound},
                { DeviceUnit.Microgram, Storage.Microgram},
                { DeviceUnit.Ounce, Storage.Ounce},
                { DeviceUnit.Carat, Storage.Carat},
                { DeviceUnit.Milligram, Storage.Milligram},
                { DeviceUnit.Ton, Storage.Ton},
            });
        }
    }
}
