/*
 * Four-level rating whose middle values are repair and replace; Good is first, so it is the
 * default value zero.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Barcode.Model
{
    public enum GoodRepairReplaceNaOption
    {
        [StringValue("Good")]   
        Good,
        [StringValue("Repair")]
        Repair,
        [StringValue("Replace")]
        Replace,
        [StringValue("N/A")]
        Na
    }
}
