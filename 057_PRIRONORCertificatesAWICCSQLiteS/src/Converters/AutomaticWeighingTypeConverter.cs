/*
 * Converts the automatic weighing type enum to and from the text codes stored for a device, using
 * a fixed map of four entries. The shared Instance is what the device-created handler uses to fill
 * the AWType column.
 */
using System.Collections.Generic;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters
{
    public class AutomaticWeighingTypeConverter : MapBasedEnumConverter<AutomaticWeighingType>
    {
        public AutomaticWeighingTypeConverter()
        {
            // The codes differ in casing: three are upper case, while the Wim entry is written
            // "WiM".
            SetMap(StringCase.None, new Dictionary<AutomaticWeighingType, string>
            {
                [AutomaticWeighingType.Catch] = "CATCH",
                [AutomaticWeighingType.Check] = "CHECK",
                [AutomaticWeighingType.Gfiller] = "GFILLER",
                [AutomaticWeighingType.Wim] = "WiM",
            });
        }
        public static readonly AutomaticWeighingTypeConverter Instance = new AutomaticWeighingTypeConverter();
    }
}
