using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    /// <summary>
    /// Maps the four weight set types OIML, ASTM, NIST and OIML weight basket one to one; FR national weights have no stored pair.
    /// </summary>
    public class WeightSetTypeMapper :
             MapBasedEnumMapper<WeightSetType, Storage.Models.Common.WeightSetType>
    {
        /// <summary>
        /// Each access builds a fresh mapper and dictionary.
        /// </summary>
        public static WeightSetTypeMapper Instance => new WeightSetTypeMapper();

        public WeightSetTypeMapper()
        {
            SetMap(new Dictionary<WeightSetType, Storage.Models.Common.WeightSetType>
            {
                [WeightSetType.OIML] = Storage.Models.Common.WeightSetType.Oiml,
                [WeightSetType.ASTM] = Storage.Models.Common.WeightSetType.Astm,
                [WeightSetType.NIST] = Storage.Models.Common.WeightSetType.Nist,
                [WeightSetType.OIML_WEIGHT_BASKET] = Storage.Models.Common.WeightSetType.OimlWeightBasket
            });
        }
    }
}
