using System;
using System.Threading;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Specifications
{
    /// <summary>
    /// Checks the method selection's certificate remarks against the stored test plan and calibration
    /// services (the remarks validator runs it).
    /// </summary>
    public sealed class MethodSelectionCertificateRemarksSpecification : ISpecification<MethodSelectionCertificateRemarksCandidate>
    {
        private readonly IMethodSelectionRepository _methodSelectionRepository;

        public MethodSelectionCertificateRemarksSpecification(IMethodSelectionRepository methodSelectionRepository)
        {
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
        }

        public Result<Unit, IValidationState> IsSatisfiedBy(MethodSelectionCertificateRemarksCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return _methodSelectionRepository.GetTestPlanMatrixAsync(CancellationToken.None)
                .Bind(matrix => _methodSelectionRepository.GetTestMethodsAsync(CancellationToken.None)
                    .Bind(services => MethodSelectionCertificateRemarks.Validate(candidate, matrix, services)))
                .GetAwaiter().GetResult();
        }
    }
}
