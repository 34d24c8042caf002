using System;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.ValidationMessages
{
    /// <summary>
    /// Validation errors of the correction factors.
    /// </summary>
    public static class CorrectionFactorValidationMessages
    {
        public const string MaxiumumNumberOfIndicationsErrorCode = "MaxiumumNumberOfIndications";

        public const string WeightAlreadyExistsErrorCode = "WeightAlreadyExists";

        public const string MultipleArticleCorrectionFactorsFoundErrorCode = "MultipleArticleCorrectionFactorsFound";

        /// <summary>The limit of indications is reached: a hint that no more can be added.</summary>
        public static ValidationError MaxiumumNumberOfIndicationsInfo(int maxNumberOfIndications) =>
            ValidationError.Create("Indications", $"At most {maxNumberOfIndications} indications can be added",
                MaxiumumNumberOfIndicationsErrorCode, default, ErrorSeverity.Info, maxNumberOfIndications);

        /// <summary>An indication was added beyond the limit.</summary>
        public static ValidationError MaxiumumNumberOfIndicationsError(int maxNumberOfIndications) =>
            ValidationError.Create("Indications", $"At most {maxNumberOfIndications} indications can be added",
                MaxiumumNumberOfIndicationsErrorCode, default, ErrorSeverity.Critical, maxNumberOfIndications);

        /// <summary>Another indication of the correction factor has the same weight.</summary>
        public static ValidationError WeightAlreadyExists(Guid indicationId) =>
            ValidationError.Create("Weight", "An indication with this weight already exists",
                WeightAlreadyExistsErrorCode, default, ErrorSeverity.Critical, indicationId);

        /// <summary>More than one stored correction factor matches the article.</summary>
        public static ValidationError MultipleArticleCorrectionFactorsFound(string articleId, string propertyName) =>
            ValidationError.Create(propertyName, string.Empty,
                MultipleArticleCorrectionFactorsFoundErrorCode, default, ErrorSeverity.Critical, articleId);
    }
}
