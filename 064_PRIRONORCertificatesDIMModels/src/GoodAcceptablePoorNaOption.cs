/*
 * Holds a three-step rating from Good down to Poor, plus Na labelled "N/A". Each member's display
 * text comes from StringValue.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.DIM.Models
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
        Na,
    }
}
