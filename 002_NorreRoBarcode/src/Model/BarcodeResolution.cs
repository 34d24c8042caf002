/*
 * Barcode resolution choices, metric ones in millimetres and imperial ones in mil, each with its
 * StringValue text; Unknown is the first member, so it is the enum's default value zero.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Barcode.Model
{
    public enum BarcodeResolution
    {
        [StringValue("Unknown")]
        Unknown,
        [StringValue("0.25 mm")]
        Resolution025mm,
        [StringValue("0.30 mm")]
        Resolution030mm,
        [StringValue("0.38 mm")]
        Resolution038mm,
        [StringValue("10 mil.")]
        Resolution10mil,
        [StringValue("12 mil.")]
        Resolution12mil,
        [StringValue("13 mil.")]
        Resolution13mil,
        [StringValue("15 mil.")]
        Resolution15mil
    }
}
