/*
 * Volume units by text; Liters is an alias of Liter, sharing its value and text.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Common.Utils {
    public enum VolumeUnit {

        [StringValue("uL")]
        MicroLiter,
         
        [StringValue("mL")]
        MiliLiter,

        [StringValue("L")] 
        Liter,

        [StringValue("L")]
        Liters = Liter
    }
}
