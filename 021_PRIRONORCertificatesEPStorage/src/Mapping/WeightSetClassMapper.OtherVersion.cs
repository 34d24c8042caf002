/*
 * Pairs nineteen WeightSetClass members with the stored Storage.Models.Common.WeightSetClass: the
 * seven SpecialTolerance classes, OIML_C300 and OIML_C300_M, NonStandardTolerance, the five F and
 * M classes, and the EP2, EP2X, EP3 and X classes. Most names match exactly, and the rest differ
 * in casing or, for X, in name. No two keys share a stored value, so the table is one to one.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    /// <summary>
    /// The bare WeightSetClass is the source, and the prefixed one is stored.
    /// </summary>
    public class WeightSetClassMapper :
             MapBasedEnumMapper<WeightSetClass, Storage.Models.Common.WeightSetClass>
    {
        /// <summary>
        /// Not a singleton: each read builds all nineteen pairs again.
        /// </summary>
        public static WeightSetClassMapper Instance => new WeightSetClassMapper();

        public WeightSetClassMapper()
        {
            // Renamed pairs: EP2X becomes Ep2x with a lower-case x, EP3 becomes Ep3 and X becomes
            // A, while EP2 keeps its casing.
            SetMap(new Dictionary<WeightSetClass, Storage.Models.Common.WeightSetClass>
            {
                [WeightSetClass.F1SpecialTolerance] = Storage.Models.Common.WeightSetClass.F1SpecialTolerance,
                [WeightSetClass.F2SpecialTolerance] = Storage.Models.Common.WeightSetClass.F2SpecialTolerance,
                [WeightSetClass.M1SpecialTolerance] = Storage.Models.Common.WeightSetClass.M1SpecialTolerance,
                [WeightSetClass.M2SpecialTolerance] = Storage.Models.Common.WeightSetClass.M2SpecialTolerance,
                [WeightSetClass.M3SpecialTolerance] = Storage.Models.Common.WeightSetClass.M3SpecialTolerance,
                [WeightSetClass.Ep3SpecialTolerance] = Storage.Models.Common.WeightSetClass.Ep3SpecialTolerance,
                [WeightSetClass.ASpecialTolerance] = Storage.Models.Common.WeightSetClass.ASpecialTolerance,
                [WeightSetClass.OIML_C300_M] = Storage.Models.Common.WeightSetClass.OIML_C300_M,
                [WeightSetClass.NonStandardTolerance] = Storage.Models.Common.WeightSetClass.NonStandardTolerance,
                [WeightSetClass.F1] = Storage.Models.Common.WeightSetClass.F1,
                [WeightSetClass.F2] = Storage.Models.Common.WeightSetClass.F2,
                [WeightSetClass.M1] = Storage.Models.Common.WeightSetClass.M1,
                [WeightSetClass.M2] = Storage.Models.Common.WeightSetClass.M2,
                [WeightSetClass.M3] = Storage.Models.Common.WeightSetClass.M3,
                [WeightSetClass.EP2X] = Storage.Models.Common.WeightSetClass.Ep2x,
                [WeightSetClass.EP3] = Storage.Models.Common.WeightSetClass.Ep3,
                [WeightSetClass.X] = Storage.Models.Common.WeightSetClass.A,
                [WeightSetClass.EP2] = Storage.Models.Common.WeightSetClass.EP2,
                [WeightSetClass.OIML_C300] = Storage.Models.Common.WeightSetClass.OIML_C300
            });
        }
    }
}
