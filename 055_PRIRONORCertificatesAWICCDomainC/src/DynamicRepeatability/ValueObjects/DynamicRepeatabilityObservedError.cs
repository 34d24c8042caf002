using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ValueObjects
{
    /// <summary>
    /// The smallest and largest error of the readings of a dynamic repeatability test against the
    /// reference weight, with the verdict of the readings against the MPE.
    /// </summary>
    public sealed class DynamicRepeatabilityObservedError : DynamicTestObservedError
    {
        private DynamicRepeatabilityObservedError()
        {
        }

        private DynamicRepeatabilityObservedError(decimal min, decimal max, TestResult result) : base(min, max, result)
        {
        }

        /// <summary> The smallest and the largest error, in that order, as the read model holds them. </summary>
        public (decimal, decimal) Value => (Min, Max);

        public static DynamicRepeatabilityObservedError Create(decimal min, decimal max, TestResult result) => new(min, max, result);
    }
}
