/*
 * Temperature scales by text; Fahrenheit and Celsius take bare and degree-sign texts, and Celsius
 * also takes an empty one.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Common.Utils {
    public enum TemperatureUnit {
        [StringValue("K")]
        Kelvin,

        [StringValue("F")]
        [StringValue("°F")]
        Fahrenheit,

        [StringValue("C")]
        [StringValue("°C")]
        [StringValue("")]
        Celsius
    }
}
