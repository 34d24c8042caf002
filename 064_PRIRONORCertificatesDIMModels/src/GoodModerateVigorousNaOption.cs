/*
 * Holds a three-step rating of Good, Moderate and Vigorous, plus Na labelled "N/A", each with
 * StringValue display text.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.DIM.Models
{
    public enum GoodModerateVigorousNaOption
    {
        [StringValue("Good")]
        Good,
        [StringValue("Moderate")]
        Moderate,
        [StringValue("Vigorous")]
        Vigorous,
        [StringValue("N/A")]
        Na,
    }
}
