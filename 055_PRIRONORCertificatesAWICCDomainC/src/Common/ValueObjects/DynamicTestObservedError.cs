using System.Collections.Generic;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects
{
    /// <summary>
    /// The smallest and largest error observed over the weighings of a dynamic test, with the
    /// test's result.
    /// </summary>
    public class DynamicTestObservedError : ValueObject
    {
        protected DynamicTestObservedError()
        {
        }

        protected DynamicTestObservedError(decimal min, decimal max, TestResult result)
        {
            Min = min;
            Max = max;
            Result = result;
        }

        public decimal Min { get; private set; }

        public decimal Max { get; private set; }

        public TestResult Result { get; private set; }

        public static DynamicTestObservedError Create(decimal min, decimal max, TestResult result) => new(min, max, result);

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Min;
            yield return Max;
            yield return Result;
        }
    }
}
