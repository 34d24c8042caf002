/*
 * Resistance units with their display texts, where a negative value marks a unit below one ohm,
 * e.g. MiliOhm = -1000.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Common.Utils {
    public enum ElectricResistanceUnit {
        [StringValue("uΩ")] MicroOhm = -1000000,
        [StringValue("mΩ")] MiliOhm = -1000,
        [StringValue("Ω")] Ohm = 1,
        [StringValue("kΩ")] KiloOhm = 1000,
        [StringValue("MΩ")] MegaOhm = 1000000,
        /// <summary>
        /// Aliases sharing values and texts with Ohm and KiloOhm.
        /// </summary>
        [StringValue("Ω")] Ohms = Ohm,
        [StringValue("kΩ")] Kiloohms = KiloOhm,
    }
}
