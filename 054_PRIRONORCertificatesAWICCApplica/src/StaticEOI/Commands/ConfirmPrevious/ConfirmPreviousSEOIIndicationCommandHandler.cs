/*
 * Handles the command that confirms earlier indications on a stored static test. It resolves the
 * test from the request's stage, lane and conveyor, lets the aggregate confirm the given
 * indication, and saves the test. Domain failures come back as a validation result instead of an
 * exception.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.ConfirmPrevious
{
    public class ConfirmPreviousSEOIIndicationCommandHandler : IRequestHandler<ConfirmPreviousSEOIIndicationCommand, Result<Unit, IValidationState>>
    {
        private readonly ISEOITestRepository _seoiRepository;

        public ConfirmPreviousSEOIIndicationCommandHandler(ISEOITestRepository seoiRepository)
        {
            _seoiRepository = seoiRepository ?? throw new ArgumentNullException(nameof(seoiRepository));
        }

        public Task<Result<Unit, IValidationState>> Handle(ConfirmPreviousSEOIIndicationCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Each step runs only if the previous one succeeded, so an invalid stage, an unknown
            // test id or a rejected confirmation stops the chain before saving. Check keeps the
            // loaded test as the value, so the save receives the test and not the confirmation's
            // result.
            return CertificateStage.Create(request.State.Stage)
                .Bind(stage => StaticTestId.Create(stage, request.State.LaneNumber, request.State.ConveyorNumber))
                .Bind(testId => _seoiRepository.GetAsync(testId, cancellationToken))
                .Check(test => test.ConfirmPreviousIndications(request.IndicationId))
                .Check(c => _seoiRepository.AddOrUpdateElementAsync(c, cancellationToken, false))
                .AsUnit();
        }
    }
}
