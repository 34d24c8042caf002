/*
 * Converts the common weight-set type, mass, torque, volume or NoSetValue, into the storage
 * weight-set type. The four pairs are set once in the constructor.
 */
using Common_WeightSetType = PRIRONOR.Certificates.Common.Models.WeightSetType;
using StorageWeightSetType = PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets.WeightSetType;

using System.Collections.Generic;

using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.BTR.Persistence.Mappings
{
    public class WeightSetTypeMapper : MapBasedEnumMapper<Common_WeightSetType, StorageWeightSetType>
    {
        /// <summary>
        /// A new instance, and a new table, is made on each read.
        /// </summary>
        public static WeightSetTypeMapper Instance { get { return new WeightSetTypeMapper(); } }

        public WeightSetTypeMapper()
        {
            // NoSetValue is an ordinary entry here, so an unset type is mapped like any other
            // value.
            SetMap(new Dictionary<Common_WeightSetType, StorageWeightSetType>()
            {
                {Common_WeightSetType.MassWeightSetType, StorageWeightSetType.MassWeightSetType},
                {Common_WeightSetType.TorqueWeightSetType, StorageWeightSetType.TorqueWeightSetType},
                {Common_WeightSetType.NoSetValue, StorageWeightSetType.NoSetValue},
                {Common_WeightSetType.VolumeWeightSetType, StorageWeightSetType.VolumeWeightSetType}
            });
        }
    }
}
