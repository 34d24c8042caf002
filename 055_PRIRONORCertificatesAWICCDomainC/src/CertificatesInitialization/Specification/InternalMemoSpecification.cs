using System;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.DDD.Core.Domain;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using MediatR;

using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Specification
{
    /// <summary>
    /// The customer screen's internal memo: free text, as the certificate's UpdateMemo takes it.
    /// </summary>
    public class InternalMemoSpecification : ISpecification<MemoCandidate>
    {
        /// <summary>
        /// A null candidate throws instead of producing a validation error.
        /// </summary>
        public Result<Unit, IValidationState> IsSatisfiedBy(MemoCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return ValidationStateBuilder.Pure();
        }
    }
}
