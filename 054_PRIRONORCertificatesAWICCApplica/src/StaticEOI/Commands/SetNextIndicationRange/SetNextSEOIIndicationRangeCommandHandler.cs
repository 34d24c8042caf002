/*
 * Moves a static test to its next indication range and saves it. The stage comes from the request
 * and is validated before the test id is built from it with the lane and conveyor. The loaded test
 * is then updated and persisted, and each step runs only if the previous one succeeded.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetNextIndicationRange
{
    public class SetNextSEOIIndicationRangeCommandHandler : IRequestHandler<SetNextSEOIIndicationRangeCommand, Result<Unit, IValidationState>>
    {
        private ISEOITestRepository _sEOITestRepository;
        private IAWIIndicationService _indicationsService;

        public SetNextSEOIIndicationRangeCommandHandler(ISEOITestRepository sEOITestRepository, IAWIIndicationService indicationService)
        {
            _sEOITestRepository = sEOITestRepository ?? throw new ArgumentNullException(nameof(sEOITestRepository));
            _indicationsService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
        }

        public Task<Result<Unit, IValidationState>> Handle(SetNextSEOIIndicationRangeCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // An invalid stage from the request stops the chain here with its validation failure,
            // before any repository access.
            return CertificateStage.Create(request.State.Stage)
                    .Bind(stage => StaticTestId.Create(stage, request.State.LaneNumber, request.State.ConveyorNumber))
                    .Bind(testId => ValidationStateBuilder.AsUnit(_sEOITestRepository.GetAsync(testId, cancellationToken)
                        .Check(test => test.SetNextIndicationRange(request.IndicationId, _indicationsService))
                        .Check(test => _sEOITestRepository.AddOrUpdateElementAsync(test, cancellationToken))));
        }
    }
}
