/*
 * Sealed, mutable holder for an unnamed pair of decimals and a TestResult.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using System.Runtime;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels
{
    public sealed class DynamicRepeatabilityObservedErrorReadModel
    {
        /// <summary>
        /// The tuple elements have no names, so callers read them as Item1 and Item2.
        /// </summary>
        public (decimal, decimal) Value { get; set; }

        public TestResult Result { get; set; }
    }
}
