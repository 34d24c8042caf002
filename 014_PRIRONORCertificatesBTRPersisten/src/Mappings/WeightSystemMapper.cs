/*
 * Converts the common weight system into the storage weight system using the two pairs LIML and
 * OIML, set once in the constructor. Each read of Instance builds a new mapper.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.ValueMap.EnumConverting;

using StorageWeightSystem = PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets.WeightSystem;

using System.Collections.Generic;

namespace PRIRONOR.Certificates.BTR.Persistence.Mappings
{
    public class WeightSystemMapper : MapBasedEnumMapper<WeightSystem, StorageWeightSystem>
    {
        public static WeightSystemMapper Instance { get { return new WeightSystemMapper(); } }

        public WeightSystemMapper()
        {
            SetMap(new Dictionary<WeightSystem, StorageWeightSystem>()
            {
                { WeightSystem.LIML, StorageWeightSystem.LIML},
                { WeightSystem.OIML, StorageWeightSystem.OIML},
            });
        }
    }
}
