/*
 * Speed units by text: metres or feet per minute.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Common.Utils {
    public enum SpeedUnit {
        [StringValue("m/min")]
        MeterPerMinute,

        [StringValue("ft/min")]
        FeetPerMinute,
    }
}
