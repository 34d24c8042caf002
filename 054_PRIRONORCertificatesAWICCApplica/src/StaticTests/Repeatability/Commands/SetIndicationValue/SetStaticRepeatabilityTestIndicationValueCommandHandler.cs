/*
 * Handles a command that changes one indication value of a static repeatability test. The stage,
 * lane, conveyor and range in the request form the test's id. The test is then loaded from the
 * repository, the value is applied on the aggregate, and the test is written back only when that
 * step succeeds. Any validation failure along the way becomes the command's result instead of an
 * exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using JetBrains.Annotations;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetIndicationValue
{
    /// <summary>
    /// Handler para <see cref="SetStaticRepeatabilityTestIndicationValueCommand"/>.
    /// </summary>
    [UsedImplicitly]
    public class SetStaticRepeatabilityTestIndicationValueCommandHandler : IRequestHandler<
        SetStaticRepeatabilityTestIndicationValueCommand,
        Result<Unit, IValidationState>>
    {
        private readonly IStaticRepeatabilityRepository _testRepository;
        private readonly IAWIIndicationService _indicationService;
        private readonly IStaticRepeatabilityCalculationsService _calculations;

        /// <summary>
        /// Constructor de la clase <see cref="SetStaticRepeatabilityTestIndicationValueCommandHandler"/>.
        /// </summary>
        /// <param name="testRepository">Repositorio de las pruebas.</param>
        /// <param name="indicationService">Servicio de indicaciones.</param>
        /// <param name="calculations">The results' calculations.</param>
        public SetStaticRepeatabilityTestIndicationValueCommandHandler(
            IStaticRepeatabilityRepository testRepository,
            IAWIIndicationService indicationService,
            IStaticRepeatabilityCalculationsService calculations)
        {
            // Each dependency is checked here, so a missing one fails at construction rather than
            // partway through Handle.
            _calculations = calculations ?? throw new ArgumentNullException(nameof(calculations));
            _testRepository = testRepository ?? throw new ArgumentNullException(nameof(testRepository));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
        }

        /// <inheritdoc />
        public Task<Result<Unit, IValidationState>> Handle(SetStaticRepeatabilityTestIndicationValueCommand request,
            CancellationToken cancellationToken)
        {
            // A null request throws, while invalid contents inside the request are reported
            // through the returned Result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The chain stops with the failure and saves nothing if the stage value is invalid, if
            // the test id cannot be built, or if no test is found. Check keeps the loaded test as
            // the value while it runs SetIndicationValue and then the save, so a failing
            // SetIndicationValue skips the save. AsUnit then drops the test and leaves only
            // success or the failure.
            return CertificateStage.Create(request.State.Stage)
                .Bind(stage => StaticRepeatabilityTestId.Create(stage, request.State.LaneNumber,
                    request.State.ConveyorNumber,
                    request.RangeId)).Bind(testId =>
                    _testRepository.GetAsync(testId, cancellationToken)
                        .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                        .Check(test => test.SetIndicationValue(request.IndicationId, request.Value,
                            null, _indicationService, _calculations)
                        ).Check(c => _testRepository.AddOrUpdateElementAsync(c, cancellationToken, false)
                        )
                ).AsUnit();
        }
    }
}
