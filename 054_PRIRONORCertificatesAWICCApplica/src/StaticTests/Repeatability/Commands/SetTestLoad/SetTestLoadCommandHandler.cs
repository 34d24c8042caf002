/*
 * Applies a new test load to a static repeatability test. The incoming test load is mapped to a
 * candidate, and the request's state and range locate the repeatability aggregate. The aggregate
 * then applies the value using the rounding, indication, tolerance and calculation services. Each
 * step runs only if the one before it succeeded, so a bad test id, a missing aggregate, a rejected
 * value or a failed save ends the chain with that failure. Indication-change events are dispatched
 * only after a successful save, and the aggregate's events are cleared once it has been loaded,
 * whatever the outcome.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services.Common;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetTestLoad
{
    public sealed class SetTestLoadCommandHandler : IRequestHandler<SetTestLoadCommand, Result<Unit, IValidationState>>
    {
        private readonly IStaticRepeatabilityRepository _repository;
        private readonly IRoundingService _rounding;
        private readonly IAwiccIndicationService _indicationService;
        private readonly IAwiccStaticToleranceService _staticToleranceService;
        private readonly IStaticRepeatabilityCalculationsService _staticRepeatabilityCalculationService;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private readonly ITypeMapper _mapper;

        /// <summary>
        /// Rejects every null dependency at construction, so Handle never has to check them.
        /// </summary>
        public SetTestLoadCommandHandler(IStaticRepeatabilityRepository repository, IRoundingService rounding,
            IAwiccIndicationService indicationService, IAwiccStaticToleranceService staticToleranceService,
            IStaticRepeatabilityCalculationsService staticRepeatabilityCalculationService,
            IDomainEventDispatcher domainEventDispatcher, ITypeMapper mapper)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _rounding = rounding ?? throw new ArgumentNullException(nameof(rounding));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            _staticToleranceService =
                staticToleranceService ?? throw new ArgumentNullException(nameof(staticToleranceService));
            _staticRepeatabilityCalculationService = staticRepeatabilityCalculationService ??
                                                     throw new ArgumentNullException(
                                                         nameof(staticRepeatabilityCalculationService));
            _domainEventDispatcher =
                domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public Task<Result<Unit, IValidationState>> Handle(SetTestLoadCommand request,
            CancellationToken cancellationToken)
        {
            // A null request throws instead of becoming a failed Result, because it is a caller
            // error rather than a validation outcome.
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // TestLoad is inherited from the base command; the mapper only builds the candidate,
            // and the default flag is applied afterwards so the request's value is the one the
            // aggregate sees.
            var candidate = _mapper.Map<TestLoadDto, AwiccTestLoadCandidate>(request.TestLoad.TestLoad);
            candidate.IsDefault = request.IsDefault;

            // The id conversion, repository lookup and null check each short-circuit the chain. A
            // null aggregate becomes a failure built from an empty validation state. Check keeps
            // SetTestLoadValue's result but replaces it with the save's failure if
            // AddOrUpdateElementAsync fails. Tap dispatches only
            // StaticRepeatabilityIndicationValuesChanged events, and only after a successful save.
            return request.State.ToStaticRepeatabilityTestId(request.RangeNo)
                .Bind(testId => _repository.GetAsync(testId, cancellationToken))
                .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                .Bind(rep => rep.SetTestLoadValue(candidate, _rounding, _indicationService, _staticToleranceService,
                    _staticRepeatabilityCalculationService, true)
                    .Check(_ => _repository.AddOrUpdateElementAsync(rep, cancellationToken, true))
                    .Tap(() => rep.DispatchDomainEvents<StaticRepeatabilityIndicationValuesChanged>(
                        _domainEventDispatcher))
                    .Finally(result =>
                    {
                        // Finally runs on both success and failure, so events raised by
                        // SetTestLoadValue are removed even when the save failed and nothing was
                        // dispatched. The result itself passes through unchanged.
                        rep.ClearDomainEvents();
                        return result;
                    })
                );
        }
    }
}
