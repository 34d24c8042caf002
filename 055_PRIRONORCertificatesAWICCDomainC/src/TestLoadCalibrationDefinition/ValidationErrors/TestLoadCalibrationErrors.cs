/*
 * Builds the validation errors raised when a test load calibration falls outside its expected
 * values, pairing each factory with a constant error code that callers can match on.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValidationErrors
{
    /// <summary>
    /// Static helper Error methods
    /// </summary>
    internal static class TestLoadCalibrationErrors
    {
        /// <summary>
        /// Code attached by NominalValueOutOfRange, exposed so callers can recognise the error by
        /// its code instead of by its message.
        /// </summary>
        public const string NominalValueOutOfRangeErrorCode = "NominalValueOutOfRange";

        /// <summary>
        /// The reference weights' load lies outside the range suggested for the article or the device's capacity.
        /// </summary>
        public static ValidationError NominalValueOutOfRange(string propertyName) =>
            ValidationError.Create(propertyName, string.Empty, NominalValueOutOfRangeErrorCode);
        /// <summary>
        /// Unlike NominalValueOutOfRange, this error sets its severity to Error explicitly and
        /// carries the indication's Guid. That ties the failure to the single indication whose
        /// reading was not within the expected value. The message is left empty.
        /// </summary>
        public static ValidationError NotWithinExpectedValue(string propertyName,
                                                             Guid indicationId) => ValidationError.Create(
                                                              propertyName,
                                                              string.Empty,
                                                              NotWithinExpectedValueErrorCode,
                                                              null,
                                                              ErrorSeverity.Error,
                                                              indicationId
                                                              );


        /// <summary>
        /// Code attached by NotWithinExpectedValue; because it is a const, it can be declared below
        /// the method that uses it.
        /// </summary>
        public const string NotWithinExpectedValueErrorCode = "IndicationNotWithingExpectedValue";
    }
}
