/*
 * Converts the shared weight-set accuracy class into the storage class. It uses a name-for-name
 * table of 17 entries, set once in the constructor.
 */
using System.Collections.Generic;

using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.ValueMap.EnumConverting;

using StorageWightSetClass = PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets.WeightSetClass;

namespace PRIRONOR.Certificates.BTR.Persistence.Mappings
{
    public class WeightSetClassMapper : MapBasedEnumMapper<WeightSetClass, StorageWightSetClass>
    {
        /// <summary>
        /// Creates a new mapper on every access rather than caching one.
        /// </summary>
        public static WeightSetClassMapper Instance { get { return new WeightSetClassMapper(); } }

        public WeightSetClassMapper()
        {
            SetMap(new Dictionary<WeightSetClass, StorageWightSetClass>()
            {
                {WeightSetClass.E1, StorageWightSetClass.E1},
                {WeightSetClass.E2, StorageWightSetClass.E2},
                {WeightSetClass.F1, StorageWightSetClass.F1},
                {WeightSetClass.F2, StorageWightSetClass.F2},
                {WeightSetClass.M1, StorageWightSetClass.M1},
                {WeightSetClass.M2, StorageWightSetClass.M2},
                {WeightSetClass.M3, StorageWightSetClass.M3},
                { WeightSetClass.M1_2, StorageWightSetClass.M1_2},
                  { WeightSetClass.I, StorageWightSetClass.I},
                  { WeightSetClass.II, StorageWightSetClass.II},
                  { WeightSetClass.III, StorageWightSetClass.III},
                  { WeightSetClass.IIII, StorageWightSetClass.IIII},
                  { WeightSetClass.OIML_M3, StorageWightSetClass.OIML_M3},
                  { WeightSetClass.OIML_M2, StorageWightSetClass.OIML_M2},
                  { WeightSetClass.OIML_M1_2, StorageWightSetClass.OIML_M1_2},
                  { WeightSetClass.OIML_M1, StorageWightSetClass.OIML_M1},
                  { WeightSetClass.OIML_F2, StorageWightSetClass.OIML_F2}

            });
        }
    }
}
