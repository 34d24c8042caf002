/*
 * Adapts PerformedActionDates.Validate to ISpecification for PerformedActionsDatesCandidate,
 * forwarding the candidate unchanged and returning that method's result as is, so every rule lives
 * in that Validate method.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Specifications
{
    public class PerformedActionDatesSpecification : ISpecification<PerformedActionsDatesCandidate>
    {
        public Result<Unit, IValidationState> IsSatisfiedBy(PerformedActionsDatesCandidate candidate) => PerformedActionDates.Validate(candidate);
    }
}
