/*
 * Sides of an item a reader can cover; reading/merging test points are built for each position
 * that at least one reader covers.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Barcode.Model
{
    public enum BarcodePosition
    {
        [StringValue("Top")]
        Top,
        [StringValue("Front")]
        Front,
        [StringValue("Left")]
        Left,
        [StringValue("Right")]
        Right,
        [StringValue("Rear")]
        Rear
    }
}
