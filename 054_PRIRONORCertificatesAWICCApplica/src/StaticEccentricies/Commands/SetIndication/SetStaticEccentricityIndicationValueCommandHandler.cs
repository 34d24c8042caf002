/*
 * Handles a command that writes one indication value into a static eccentricity test. Unlike the
 * send-to-AWI handler, this one takes the stage from the request's State rather than from the
 * stored certificate, so CertificateStage.Create must accept that stage before the test id is
 * built. The test is then loaded, updated through SetIndicationValue with the injected indication
 * service, and saved with AddOrUpdateElementAsync.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Common.ValueObjects;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetIndication
{
    public sealed class SetStaticEccentricityIndicationValueCommandHandler : IRequestHandler<SetStaticEccentricityIndicationValueCommand, Result<Unit, IValidationState>>
    {
        private readonly IStaticEccentricityRepository _testRepository;
        private readonly IAWIIndicationService _indicationService;

        public SetStaticEccentricityIndicationValueCommandHandler(IStaticEccentricityRepository testRepository,
            IAWIIndicationService indicationService)
        {
            _testRepository = testRepository ?? throw new ArgumentNullException(nameof(testRepository));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
        }

        public Task<Result<Unit, IValidationState>> Handle(SetStaticEccentricityIndicationValueCommand request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // A failure from the stage, the test id, the lookup, the null check,
            // SetIndicationValue or the save ends the chain and comes back as the result. On
            // success, AsUnit drops the test and returns Unit.
            return CertificateStage.Create(request.State.Stage)
                .Bind(stage => StaticTestId
                    .Create(stage, request.State.LaneNumber, request.State.ConveyorNumber)
                    .Bind(testId => _testRepository.GetAsync(testId, cancellationToken)
                        .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                        .Check(test => test.SetIndicationValue(request.IndicationId, request.Value, request.State.ConveyorNumber, _indicationService))
                        .Check(c => _testRepository.AddOrUpdateElementAsync(c, cancellationToken, false))))
                .AsUnit();
        }
    }
}
