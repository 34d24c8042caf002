/*
 * Converts weight set types to and from display names, some of which contain spaces, through the
 * map-based converter base class.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.Shared.Enums
{
    public class WeightSetTypeConverter : MapBasedEnumConverter<WeightSetType>
    {
        public WeightSetTypeConverter()
        {
            // StringCase.Original is passed here, while the class converters pass Upper. The names
            // "OIML Weight Basket" and "FR National Weight" include spaces.
            SetMap(StringCase.Original, new Dictionary<WeightSetType, string>()
            {
                [WeightSetType.OIML] = "OIML", 
                [WeightSetType.ASTM] = "ASTM", 
                [WeightSetType.NIST] = "NIST",
                [WeightSetType.OIML_WEIGHT_BASKET] = "OIML Weight Basket", 
                [WeightSetType.FR_NATIONAL_WEIGHT] = "FR National Weight",
            });
        }
    }
}
