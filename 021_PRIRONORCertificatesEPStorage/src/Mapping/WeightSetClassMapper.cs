/*
 * Pairs eighteen WeightSetClass members with identically named members of the stored
 * Storage.Models.Common.WeightSetClass: E1 and E2, F1 and F2, M1 to M3 with M1_2 and M2_3, Astm0
 * through Astm7, and NistF. Every pair matches by name, and each stored value is used once. The
 * dictionary is built in the constructor and passed to the inherited SetMap.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    /// <summary>
    /// The source type is the bare WeightSetClass, and the target is the one reached through
    /// Storage.Models.Common.
    /// </summary>
    public class WeightSetClassMapper :
             MapBasedEnumMapper<WeightSetClass, Storage.Models.Common.WeightSetClass>
    {
        /// <summary>
        /// Each read constructs a new mapper with a new eighteen-entry dictionary.
        /// </summary>
        public static WeightSetClassMapper Instance => new WeightSetClassMapper();

        /// <summary>
        /// Keys are assigned through indexer initializers, so a class listed twice would keep its
        /// last stored value without an error.
        /// </summary>
        public WeightSetClassMapper()
        {
            // A rename on either side must follow these pairs; the classes the stored enum lacks
            // (M3000, M5000, M6000, Seuil) have no pair.
            SetMap(new Dictionary<WeightSetClass, Storage.Models.Common.WeightSetClass>
            {
                [WeightSetClass.E1] = Storage.Models.Common.WeightSetClass.E1,
                [WeightSetClass.E2] = Storage.Models.Common.WeightSetClass.E2,
                [WeightSetClass.F1] = Storage.Models.Common.WeightSetClass.F1,
                [WeightSetClass.F2] = Storage.Models.Common.WeightSetClass.F2,
                [WeightSetClass.M1] = Storage.Models.Common.WeightSetClass.M1,
                [WeightSetClass.M1_2] = Storage.Models.Common.WeightSetClass.M1_2,
                [WeightSetClass.M2] = Storage.Models.Common.WeightSetClass.M2,
                [WeightSetClass.M2_3] = Storage.Models.Common.WeightSetClass.M2_3,
                [WeightSetClass.M3] = Storage.Models.Common.WeightSetClass.M3,
                [WeightSetClass.Astm0] = Storage.Models.Common.WeightSetClass.Astm0,
                [WeightSetClass.Astm1] = Storage.Models.Common.WeightSetClass.Astm1,
                [WeightSetClass.Astm2] = Storage.Models.Common.WeightSetClass.Astm2,
                [WeightSetClass.Astm3] = Storage.Models.Common.WeightSetClass.Astm3,
                [WeightSetClass.Astm4] = Storage.Models.Common.WeightSetClass.Astm4,
                [WeightSetClass.Astm5] = Storage.Models.Common.WeightSetClass.Astm5,
                [WeightSetClass.Astm6] = Storage.Models.Common.WeightSetClass.Astm6,
                [WeightSetClass.Astm7] = Storage.Models.Common.WeightSetClass.Astm7,
                [WeightSetClass.NistF] = Storage.Models.Common.WeightSetClass.NistF
            });
        }
    }
}
