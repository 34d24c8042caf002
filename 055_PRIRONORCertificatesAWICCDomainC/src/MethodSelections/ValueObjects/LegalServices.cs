using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects
{
    /// <summary>
    /// Legal services that may be performed together: legal verification and legal
    /// certification exclude each other.
    /// </summary>
    public sealed class LegalServices : LegalServicesEssence
    {
        private LegalServices()
        {
        }

        private LegalServices(bool legalVerification, bool legalCertification)
            : base(legalVerification, legalCertification)
        {
        }

        public static Result<LegalServices, IValidationState> Create(LegalServicesEssence essence)
        {
            if (essence == null) throw new ArgumentNullException(nameof(essence));

            return ValidationStateBuilder.Pure()
                .AppendErrors(essence.LegalVerification
                    .RequireArgument(nameof(LegalVerification), false)
                    .LegalVerificationLegalCertificationExclusive(essence.LegalCertification)
                    .Errors)
                .Map(() => new LegalServices(essence.LegalVerification, essence.LegalCertification));
        }
    }
}
