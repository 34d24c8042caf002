/*
 * Handles the command that sets the test load on a stored static eccentricity test. It turns the
 * command state into a test id, loads that aggregate from the repository, and maps the incoming
 * load to the AWICC candidate type. It then asks the aggregate to apply the candidate using the
 * rounding, indication, tolerance and calculation services. After the aggregate is saved, it
 * dispatches a notification with the new test load value. Each step runs only if the one before it
 * succeeded, and a missing aggregate skips all of them.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Common;
using PRIRONOR.Certificates.AWICC.Domain.Services.StaticEccentricities;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.TypeMapping;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetTestLoad
{
    public sealed class SetTestLoadCommandHandler : IRequestHandler<SetTestLoadCommand, Result<Unit, IValidationState>>
    {
        private readonly IStaticEccentricityRepository _repository;
        private readonly IRoundingService _rounding;
        private readonly IAwiccIndicationService _indicationService;
        private readonly IAwiccStaticToleranceService _staticEccentricityToleranceService;
        private readonly IStaticEccentricityCalculationService _staticEccentricityCalculationService;
        private readonly ITypeMapper _mapper;
        private readonly IApplicationEventDispatcher _dispatcher;

        /// <summary>
        /// Checks every dependency for null up front, so a wiring mistake fails here and not
        /// partway through Handle.
        /// </summary>
        public SetTestLoadCommandHandler(
                IStaticEccentricityRepository repository,
                IRoundingService rounding,
                IAwiccIndicationService indicationService,
                IAwiccStaticToleranceService staticEccentricityToleranceService,
                IStaticEccentricityCalculationService staticEccentricityCalculationService,
                ITypeMapper mapper,
                IApplicationEventDispatcher dispatcher)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _rounding = rounding ?? throw new ArgumentNullException(nameof(rounding));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            _staticEccentricityToleranceService = staticEccentricityToleranceService ?? throw new ArgumentNullException(nameof(staticEccentricityToleranceService));
            _staticEccentricityCalculationService = staticEccentricityCalculationService ?? throw new ArgumentNullException(nameof(staticEccentricityCalculationService));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        }

        /// <summary>
        /// A null request throws, but failures in the chain below are returned as Result values.
        /// </summary>
        public Task<Result<Unit, IValidationState>> Handle(SetTestLoadCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The mapping is wrapped in a delegate so it runs only after an aggregate was found,
            // as the first step of the validation chain.
            Func<AwiccTestLoadCandidate> candidateGetter = () => _mapper.Map<LoadCandidate, AwiccTestLoadCandidate>(request.TestLoad);

            // If ToTestId or the repository lookup fails, the Bind calls pass that failure
            // straight through and nothing below runs.
            return request.State.ToTestId()
                          .Bind(testId => _repository.GetStaticEccentricityAsync(testId, cancellationToken))
                          .Bind(result => result.Match(
                                ecc =>
                                {
                                    // Order matters here. The aggregate changes its test load
                                    // first. Check then persists it, and any save failure stops
                                    // the chain before Tap. So listeners are notified only of
                                    // values that were stored, and the notification reads
                                    // ecc.TestLoad.Value after the update.
                                    return
                                        ValidationStateBuilder.Pure()
                                                        .Map(candidateGetter)
                                                        .Bind(candidate => ecc.SetTestLoadValue(candidate,
                                                                                                    _rounding,
                                                                                                    _indicationService,
                                                                                                    _staticEccentricityToleranceService,
                                                                                                    _staticEccentricityCalculationService))
                                                        .Check(_ => _repository.AddOrUpdateAndDispatchAsync(ecc, cancellationToken))
                                                        .Tap(messages => _dispatcher.Dispatch(new NotifyTestLoadValueChanged(ecc.TestLoad.Value, messages)))
                                                        .AsUnit();
                                },
                                () => Task.FromResult<Result<Unit, IValidationState>>(ValidationStateBuilder.Zero())));
        }
    }
}
