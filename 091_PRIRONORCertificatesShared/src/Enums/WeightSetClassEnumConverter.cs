/*
 * Converts weight set classes to and from their printed class names through the map-based
 * converter base class. The static Instance is the only way to get the converter.
 */
using System.Collections.Generic;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.Shared.Enums
{
    public class WeightSetClassEnumConverter : MapBasedEnumConverter<WeightSetClass>
    {
        /// <summary>
        /// The constructor is private, so every caller goes through Instance.
        /// </summary>
        private WeightSetClassEnumConverter() 
        {
            // Names follow each scheme's own style. OIML classes are bare ("M1-2" uses a hyphen),
            // ASTM classes have a space ("ASTM 0"), and the NIST class is hyphenated ("NIST-F").
            SetMap(StringCase.Upper, new Dictionary<WeightSetClass, string>()
            {
                [WeightSetClass.E1] = "E1",
                [WeightSetClass.E2] = "E2",
                [WeightSetClass.F1] = "F1",
                [WeightSetClass.F2] = "F2",
                [WeightSetClass.M1] = "M1",
                [WeightSetClass.M2] = "M2",
                [WeightSetClass.M3] = "M3",
                [WeightSetClass.M1_2] = "M1-2",
                [WeightSetClass.M2_3] = "M2-3",

                [WeightSetClass.Astm0] = "ASTM 0",
                [WeightSetClass.Astm1] = "ASTM 1",
                [WeightSetClass.Astm2] = "ASTM 2",
                [WeightSetClass.Astm3] = "ASTM 3",
                [WeightSetClass.Astm4] = "ASTM 4",
                [WeightSetClass.Astm5] = "ASTM 5",
                [WeightSetClass.Astm6] = "ASTM 6",
                [WeightSetClass.Astm7] = "ASTM 7",

                [WeightSetClass.NistF] = "NIST-F",
                [WeightSetClass.M3000] = "M''3000",
                [WeightSetClass.M5000] = "M'5000",
                [WeightSetClass.M6000] = "M'6000",
                [WeightSetClass.Seuil] = "Seuil",
            });
        }

        /// <summary>
        /// Built once when the class is first used, which runs the constructor and its map setup a
        /// single time.
        /// </summary>
        public static readonly WeightSetClassEnumConverter Instance = new WeightSetClassEnumConverter();
    }
}
