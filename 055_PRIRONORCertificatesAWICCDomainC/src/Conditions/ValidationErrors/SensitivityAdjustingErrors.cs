/*
 * Collects the codes and messages for sensitivity adjustment validation, and builds the error
 * raised when an adjustment may not be modified.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValidationErrors
{
    internal sealed class SensitivityAdjustingErrors
{
    public const string ExternalRequiredErrorCode = "ExternalRequired";
    public const string ExternalWeightNoteMaxCharsErrorCode = "ExternalWeightNoteMaxChars";
    public const string InvalidCertificateStageErrorMessage = "Invalid certificate stage provided for the adjustment";
    public const string ModificationNotAllowedErrorMessage = "Modification of sensitivity adjustment is not allowed in the current state";

    /// <summary>
    /// Passes the fixed not-allowed message, an empty string and a null alongside the given
    /// property name, and marks the result with Warning severity.
    /// </summary>
    public static ValidationError SensitivityAdjustmentModificationNotAllowed(string propertyName)
			=> ValidationError.Create(propertyName,
				ModificationNotAllowedErrorMessage,
				string.Empty,
				null,
				ErrorSeverity.Warning);
}
}
