/*
 * Application software choices for a barcode system, each tagged with a StringValue text, with NA
 * carrying "N/A".
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Barcode.Model
{
    public enum BarcodeApplicationSoftware
    {
        [StringValue("Octo")]
        Octo,
        [StringValue("CSM")]
        CSM,
        [StringValue("CSX")]
        CSX,
        [StringValue("N/A")]
        NA
    }
}
