/*
 * Four-level rating used for each system condition item; SystemConditionSpecificationData stores
 * six of them per barcode.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Barcode.Model
{
    public enum GoodAcceptablePoorNaOption
    {
        [StringValue("Good")]   
        Good,
        [StringValue("Acceptable")]
        Acceptable,
        [StringValue("Poor")]
        Poor,
        [StringValue("N/A")]
        Na
    }
}
