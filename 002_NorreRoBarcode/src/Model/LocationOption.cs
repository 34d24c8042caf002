/*
 * Spots along a barcode position; InitializeReadingMergingTestProcedures creates points only for
 * Left, Center and Right, and the enum is marked Serializable.
 */
using System;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Barcode.Model
{
    [Serializable]
    public enum LocationOption
    {
        [StringValue("None")]
        None,
        [StringValue("Left")]
        Left,
        [StringValue("Center")]
        Center,
        [StringValue("Right")]
        Right
    }
}
