/*
 * Length units by text; MiliMeter also carries an empty text, so a text lookup can resolve a blank
 * unit to it.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Common.Utils {
    public enum LengthUnit {
        [StringValue("mm")]
        [StringValue("")]
        MiliMeter,

        [StringValue("cm")]
        CentyMeter,

        [StringValue("m")]
        Meter,

        [StringValue("in")]
        Inch,

        [StringValue("ft")]
        Foot
    }
}
