using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Common.Utils {
    public enum WeightUnit {

        [StringValue("ng")]
        NanoGram,

        /// <summary>
        /// Accepts the Greek mu, the micro sign and ASCII u, which look alike but are distinct
        /// characters.
        /// </summary>
        [StringValue("μg")]
        [StringValue("µg")]
        [StringValue("ug")]
        MicroGram,

        [StringValue("mg")]
        MilliGram,

        /// <summary>
        /// An empty unit string maps to grams, so values with no unit are treated as grams.
        /// </summary>
        [StringValue("g")]
        [StringValue("")]
        Gram,

        [StringValue("kg")]
        KilloGram,

        [StringValue("t")]
        Ton,

        /// <summary>
        /// Imperial and carat units start at 100, keeping them apart from the metric ordinals 0 to
        /// 5.
        /// </summary>
        [StringValue("ct")]
        Carat = 100,

        [StringValue("oz")]
        Ounce,

        [StringValue("lb")]
        Pound,

        /// <summary>
        /// The short and long ton, under the unit texts of the device's mass units.
        /// </summary>
        [StringValue("ton")]
        tsh,

        [StringValue("LT")]
        tlg,

        // The unit symbols, as names of the same members.
        mg = MilliGram,
        g = Gram,
        kg = KilloGram,
        t = Ton,
        oz = Ounce,
        lb = Pound
    }
}
