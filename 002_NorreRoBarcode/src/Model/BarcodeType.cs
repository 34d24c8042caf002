/*
 * Reader hardware kind, camera or scanner; reader specifications hold it as nullable beside a
 * custom text.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Barcode.Model
{
    public enum BarcodeType
    {
        [StringValue("Camera")]
        Camera,
        [StringValue("Scanner")]
        Scanner
    }
}
