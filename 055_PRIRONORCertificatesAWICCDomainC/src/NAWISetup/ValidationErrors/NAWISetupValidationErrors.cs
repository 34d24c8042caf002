/*
 * Builds the validation errors used for NAWI setups. The string properties supply the error codes
 * and the argument keys. The resolution factory stores each value as a string attribute under one
 * of those keys and leaves the message null. The confirm-modification error carries only its code.
 */
using System.Linq;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Aggregates;

using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWISetup.ValidationErrors
{
    public static class NAWISetupValidationErrors
    {
        /// <summary>
        /// These are read-only properties rather than constants. The two ending in ErrorCode are
        /// error codes; the rest name arguments attached to an error.
        /// </summary>
        public static string NAWIResolutionFinerThanAWIResolutionErrorCode => "NAWIResolutionFinerThanAWIResolutionError";
        public static string NAWIRangeNumber => "NAWIRangeNumber";
        public static string NAWIResolution => "NAWIResolution";
        public static string AWIResolution => "AWIResolution";
        public static string AWIRangeNumber => "AWIRangeNumber";
        public static string ConfirmSetupModificationErrorCode => "ConfirmSetupModificationError";
        public static string ArticleId => "ArticleId";

        /// <summary>
        /// Formats the numbers into strings, appending each unit to its resolution. For example,
        /// nawiRangeNumber 1, nawiResolution 0.5 and nawiUnitOfMeasure "g" give "1" under
        /// NAWIRangeNumber and "0.5 g" under NAWIResolution. Decimal interpolation uses the current
        /// culture, so the separator may be a comma instead.
        /// </summary>
        public static ValidationError NAWIResolutionFinerThanAWIResolutionError(  int nawiRangeNumber, 
                                                                                  decimal nawiResolution,
                                                                                  decimal awiResolution,
                                                                                  int awiRangeNumber,
                                                                                  string articleId,
                                                                                  string nawiUnitOfMeasure,
                                                                                  string awiUnitOfMeasure)
        {
            // The path is the aggregate type name, so the error is attached to the setup as a
            // whole and not to one property.
            var propertyPath = $"{nameof(NAWIControlInstrumentSetup)}";
            var errorCode = NAWIResolutionFinerThanAWIResolutionErrorCode;
            var severity = ErrorSeverity.Validation;

            var arguments = new[]
            {
                new ValidationErrorAttribute<string>($"{nawiRangeNumber}", NAWIRangeNumber),
                new ValidationErrorAttribute<string>($"{nawiResolution} {nawiUnitOfMeasure}", NAWIResolution),
                new ValidationErrorAttribute<string>($"{awiResolution} {awiUnitOfMeasure}", AWIResolution),
                new ValidationErrorAttribute<string>($"{awiRangeNumber}", AWIRangeNumber),
                new ValidationErrorAttribute<string>(articleId, ArticleId)
            };

            var argumentsValue = arguments.ToArray();
            return ValidationError.Create(propertyPath,
                                          errorMessage: null,
                                          errorCode,
                                          null,
                                          severity,
                                          argumentsValue);
        }

        /// <summary>
        /// A new error is created on each access. Its path and message are empty strings and it
        /// carries no arguments.
        /// </summary>
        public static ValidationError ConfirmSetupModificationError => ValidationError.Create( string.Empty, 
                                                                                               string.Empty,
                                                                                               ConfirmSetupModificationErrorCode, 
                                                                                               null, 
                                                                                               ErrorSeverity.Validation);
    }
}
