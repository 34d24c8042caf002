using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages
{
    /// <summary>
    /// Contains validation errors that are specific to the dynamic tests
    /// </summary>
    public static class DynamicTestsErrors
    {
        /// <summary>
        /// The minimum test error code
        /// </summary>
        public const string MinTestErrorCode = "tests.min.count";

        /// <summary>
        /// The maximum test error code
        /// </summary>
        public const string MaxTestErrorCode = "MaxTestError";

        /// <summary>
        /// Minimum number of tests errors.
        /// </summary>
        /// <returns>The <see cref="ValidationError"/>.</returns>
        public static ValidationError MinimumNumberOfTests(int minumumNumberOfTests) =>
            ValidationError.Create(
                "Indications",
                $"Minimum number of test must be greater or equal to {minumumNumberOfTests}",
                MinTestErrorCode,
                default,
                ErrorSeverity.Critical
            );
    }
}
