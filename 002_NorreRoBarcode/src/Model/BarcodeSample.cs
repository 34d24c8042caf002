/*
 * Kinds of label used as a barcode sample; SystemSpecificationData stores one as a nullable value
 * next to a free-text CustomBarcodeSample.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Barcode.Model
{
    public enum BarcodeSample
    {
        [StringValue("Datalogic Test Label")]
        DatalogicTestLabel,
        [StringValue("Cognex Test Label")]
        CognexTestlabel,
        [StringValue("Customer Label")]
        CustomerLabel
    }
}
