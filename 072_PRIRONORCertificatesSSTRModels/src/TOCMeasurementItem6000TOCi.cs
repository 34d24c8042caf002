/*
 * Adds nothing to the 5000TOCi item; it exists as a separate type for the 6000TOCi instrument.
 */
using System;
using System.Diagnostics;

namespace PRIRONOR.Certificates.SSTR.Models
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class TOCMeasurementItem6000TOCi : TOCMeasurementItem5000TOCi
    {
    }
}
