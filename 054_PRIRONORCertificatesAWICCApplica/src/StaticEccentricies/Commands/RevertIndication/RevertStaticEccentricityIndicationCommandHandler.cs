/*
 * Handles the command that reverts a single indication of a static eccentricity test. Handle
 * validates the stage and loads the method selection. It then builds the test id from stage, lane
 * and conveyor, loads the test, reverts the indication and saves the test. It discards the test to
 * return Unit. The steps form one chain, so the first failing step's error is the result.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.StaticEccentricities;
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.RevertIndication
{
    public class RevertStaticEccentricityIndicationCommandHandler : IRequestHandler<RevertStaticEccentricityIndicationCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// Loads the test by its StaticTestId and saves it after the revert.
        /// </summary>
        private IStaticEccentricityRepository _seccRepository;
        private IAWIIndicationService _indicationService;
        /// <summary>
        /// Provides TolerancesToApply, converted into the tolerance passed to RevertValue.
        /// </summary>
        private IMethodSelectionRepository _methodSelectionRepository;
        private IStaticEccentricityCalculationService _staticEccentricityCalculationService;

        /// <summary>
        /// Each dependency is mandatory; null arguments throw ArgumentNullException at
        /// construction.
        /// </summary>
        public RevertStaticEccentricityIndicationCommandHandler(IStaticEccentricityRepository seccRepository,
IAWIIndicationService indicationsService,
IMethodSelectionRepository methodSelectionRepository,
IStaticEccentricityCalculationService staticEccentricityCalculationService)
        {
            _seccRepository = seccRepository ?? throw new ArgumentNullException(nameof(seccRepository));
            _indicationService = indicationsService ?? throw new ArgumentNullException(nameof(indicationsService));
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _staticEccentricityCalculationService = staticEccentricityCalculationService ?? throw new ArgumentNullException(nameof(staticEccentricityCalculationService));
        }
        public async Task<Result<Unit, IValidationState>> Handle(RevertStaticEccentricityIndicationCommand request, CancellationToken cancellationToken)
        {
            // A null command throws instead of becoming a validation result.
            if (request == null)
            {
                throw new System.ArgumentNullException(nameof(request));
            }

            // Stage creation is the first validation: an invalid stage short-circuits before any
            // repository is queried.
            return await CertificateStage
                .Create(request.State.Stage)
                .Bind((stage) => _methodSelectionRepository
                      .GetAsync(cancellationToken)
                      .Bind((methodSelection) =>
                        /*The right can be any exiting static stage,
                         conveyor will depend on which corresponds the indication that is going to be delete*/
                        StaticTestId
                        .Create(stage, request.State.LaneNumber, request.State.ConveyorNumber)
                        .Bind((testId) => _seccRepository.GetAsync(testId, cancellationToken)
                                            .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                                            .Check((test) => test.RevertValue(request.IndicationId, _indicationService, request.State.ConveyorNumber,_staticEccentricityCalculationService,methodSelection.TolerancesToApply.Value.ToAwiccTolerance()))
                                            .Check((test) => _seccRepository.AddOrUpdateElementAsync(test,cancellationToken, true))
                               )
              )
                                .AsUnit()
                ).ConfigureAwait(false);
        }

    }
}
