/*
 * Operating conditions a barcode system can be listed under; SystemSpecificationData keeps a list
 * of them, with a separate OtherConditionText field beside it.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Barcode.Model
{
    public enum BarcodeConditionType
    {
        [StringValue("High Speed")]
        HighSpeed,
        [StringValue("Conveyor")]
        Conveyor,
        [StringValue("Sorting")]
        Sorting,
        [StringValue("Mezzanine")]
        Mezzanine,
        [StringValue("High Wind Impact")]
        HighWindImpact,
        [StringValue("Other")]
        Other
    }
}
