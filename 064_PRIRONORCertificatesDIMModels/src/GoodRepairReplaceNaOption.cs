/*
 * Rates a part as Good, Repair or Replace, plus Na shown as "N/A". Each member carries StringValue
 * display text.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.DIM.Models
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
        Na,
    }
}
