using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages
{
    /// <summary>
    /// The test load errors.
    /// </summary>
    public static class TestLoadErrors
    {
        /// <summary>
        /// The test load precision failure error code.
        /// </summary>
        public const string TestLoadPrecisionFailureCode = "TestLoadPrecisionFailure";

        /// <summary>
        /// The test load minimum value error code.
        /// </summary>
        public const string TestLoadMinimumValueErrorCode = "TestLoadMinimumValue";

        /// <summary>
        /// The test load out of suggested range error code.
        /// </summary>
        public const string TestLoadOutOfSuggestedRangeErrorCode = "TestLoadOutOfSuggestedRangeError";

        /// <summary>
        /// The test load maximum value error code.
        /// </summary>
        public const string TestLoadMaximumValueErrorCode = "TestLoadMaximumValue";

        /// <summary>
        /// The weights selection required error code.
        /// </summary>
        public const string WeightsSelectionRequiredErrorCode = "WeightsSelectionRequired";

        /// <summary>
        /// The weights composition failure error code.
        /// </summary>
        public const string TestLoadWeightsCompositionFailureErrorCode = "TestLoadWeightsCompositionFailure";

        /// <summary>
        /// Indicates that the load value exceeds the allowed precision.
        /// </summary>
        /// <param name="testLoad">
        /// The test load that was sent for validation.
        /// </param><param name="propertyName">
        /// The property of the type for which the validation failed.
        /// </param>
        /// <returns>
        /// The <see cref="ValidationError"/>.
        /// </returns>
        public static ValidationError TestLoadPrecisionFailure(
            decimal testLoad, string propertyName) =>
            ValidationError.Create(
                propertyName,
                string.Empty,
                TestLoadPrecisionFailureCode,
                default,
                ErrorSeverity.Critical,
                testLoad);


        /// <summary>
        /// Error returned when combination of given weights dot not amount to
        /// provided test load value.
        /// </summary>
        /// <param name="testLoad">
        /// The test load that was used
        /// </param>
        /// <param name="propertyName">
        /// The associated property name
        /// </param>
        /// <returns>The <see cref="ValidationError"/>.</returns>
        public static ValidationError WeightsCompositionFailure(
            decimal testLoad, string propertyName) =>
            ValidationError.Create(
                propertyName,
                string.Empty,
                TestLoadWeightsCompositionFailureErrorCode,
                default,
                ErrorSeverity.Critical,
                testLoad);
    }
}
