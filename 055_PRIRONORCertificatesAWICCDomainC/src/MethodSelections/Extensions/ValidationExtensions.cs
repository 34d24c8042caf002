using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;

internal static class ValidationExtensions
{
    /// <summary>
    /// Fails only when both flags are true: true/true is rejected, while true/false, false/true and
    /// false/false pass. The error's code is this check's name, the key of its text on the screen.
    /// </summary>
    public static ValidationObject<bool> LegalVerificationLegalCertificationExclusive(
        this ValidationObject<bool> obj, bool other) =>
        obj.MustNot(x => x && x == other, null, nameof(LegalVerificationLegalCertificationExclusive));
}
