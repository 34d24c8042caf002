/*
 * Presents CertificateSummary.Validate as a specification over CertificateSummaryCandidate:
 * IsSatisfiedBy forwards the candidate and returns Unit on success or the validation state on
 * failure, adding no checks of its own.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Specifications
{
    public class CertificateSummarySpecification : ISpecification<CertificateSummaryCandidate>
    {
        public Result<Unit, IValidationState> IsSatisfiedBy(CertificateSummaryCandidate candidate)
        {
            return CertificateSummary.Validate(candidate);
        }
    }
}
