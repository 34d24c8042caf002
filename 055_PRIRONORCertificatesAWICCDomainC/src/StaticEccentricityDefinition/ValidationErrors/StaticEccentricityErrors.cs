using System;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValidationErrors
{
    /// <summary>
    /// Messages of the static eccentricity test; each code is the key of its text.
    /// </summary>
    public static class StaticEccentricityErrors
    {
        public const string NotWithinSuggestedRangeCode = "TestLoadOutOfSuggestedRangeError";
        public const string NotWithin5PercentTestLoadValueCode = "NotWithin5PercentTestLoadValue";
        public const string CustomToleranceValueSetNotAllowedCode = "CustomToleranceValueSetNotAllowed";
        public const string CustomToleranceAttributeMissingCode = "CustomToleranceAttributeMissing";
        public const string MpeRequiredCode = "MpeRequired";

        /// <summary>A warning: the load lies outside its suggested range.</summary>
        public static ValidationError NotWithinSuggestedRange() =>
            ValidationError.Create("TestLoad", null, NotWithinSuggestedRangeCode, default, ErrorSeverity.Warning);

        /// <summary>A warning: the reading lies more than 5 % off the load.</summary>
        public static ValidationError NotWithin5PercentTestLoadValue(Guid indicationId) =>
            ValidationError.Create("Value", null, NotWithin5PercentTestLoadValueCode, default, ErrorSeverity.Warning, indicationId);

        public static ValidationError CustomToleranceValueSetNotAllowed() =>
            ValidationError.Create("Mpe", null, CustomToleranceValueSetNotAllowedCode, default, ErrorSeverity.Critical);

        public static ValidationError CustomToleranceAttributeMissing() =>
            ValidationError.Create("Mpe", null, CustomToleranceAttributeMissingCode, default, ErrorSeverity.Critical);

        /// <summary>A custom tolerance and MID test against an MPE given with the test.</summary>
        public static ValidationError MpeRequired() =>
            ValidationError.Create("Mpe", null, MpeRequiredCode, default, ErrorSeverity.Critical);
    }
}
