/*
 * Handles the command to abandon a dynamic repeatability test by rebuilding the certificate test
 * identifier from the request's stage, article, lane and conveyor, then removing the matching test
 * from the repository. Failures in building the identifier or in removal come back as a validation
 * state rather than an exception; only a null request or repository throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.AbandonTest
{
    public class AbandonDynamicRepeatabilityTestCommandHandler
        : IRequestHandler<AbandonDynamicRepeatabilityTestCommand,
            Result<Unit, IValidationState>
        >
    {
        private readonly IDynamicRepeatabilityTestRepository _repeatabilityRepository;

        public AbandonDynamicRepeatabilityTestCommandHandler(IDynamicRepeatabilityTestRepository repeatabilityRepository)
        {
            _repeatabilityRepository = repeatabilityRepository ?? throw new ArgumentNullException(nameof(repeatabilityRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(
            AbandonDynamicRepeatabilityTestCommand request,
            CancellationToken cancellationToken)
        {
            // Pure wraps the request in a successful result so the chain can start; if
            // CertificateTestId.Create fails, Bind stops there and RemoveAsync is never called.
            // Check runs the removal but keeps the identifier as the value, letting a failed
            // removal replace the result, and AsUnit then drops the identifier so success carries
            // no value.
            return await Pure(request ?? throw new ArgumentNullException(nameof(request)))
                .Bind(req => CertificateTestId.Create(
                    req.TestId.Stage,
                    req.TestId.ArticleId,
                    req.TestId.LaneNumber,
                    req.TestId.ConveyorNumber)
                    .Check(async certId => await _repeatabilityRepository.RemoveAsync(certId, cancellationToken)))
                .AsUnit()
                .ConfigureAwait(false);
        }
    }
}
