/*
 * Handles setting one indication value on a static repeatability test. The test id is derived from
 * the request's state and range number, the test is loaded, and the aggregate applies the value
 * using the indication and calculation services. It then builds a change DTO and saves the test.
 * On success it dispatches the value-changed and confirmed events; if any of those steps fails it
 * dispatches the audit-requested events instead. Pending events are cleared either way, and the
 * caller receives only success or the validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Mappings.Indications;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Audit.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Common;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetIndication
{
    public sealed class SetStaticRepeatabilityIndicationCommandHandler : IRequestHandler<SetStaticRepeatabilityIndicationCommand, Result<Unit, IValidationState>>
    {
        readonly IStaticRepeatabilityRepository _repository;
        readonly IAwiccIndicationService _indicationService;
        readonly ITypeMapper _mapper;
        readonly AwiccIndicationMappings _indicationMappings;
        readonly IStaticRepeatabilityCalculationsService _staticRepeatabilityCalculationsService;
        readonly IDomainEventDispatcher _domainEventDispatcher;

        /// <summary>
        /// Every dependency is required, so a null argument throws at construction rather than at
        /// the first Handle call.
        /// </summary>
        public SetStaticRepeatabilityIndicationCommandHandler(IStaticRepeatabilityRepository repository, IAwiccIndicationService indicationService, ITypeMapper mapper, AwiccIndicationMappings indicationMappings, IStaticRepeatabilityCalculationsService staticRepeatabilityCalculationsService, IDomainEventDispatcher domainEventDispatcher)
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _indicationMappings = indicationMappings ?? throw new ArgumentNullException(nameof(indicationMappings));
            _staticRepeatabilityCalculationsService = staticRepeatabilityCalculationsService ?? throw new ArgumentNullException(nameof(staticRepeatabilityCalculationsService));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
        }

        public Task<Result<Unit, IValidationState>> Handle(SetStaticRepeatabilityIndicationCommand request, CancellationToken cancellationToken)
        {
            // A null request throws rather than yielding a failed Result.
            if (request is null)
                throw new ArgumentNullException(nameof(request));

            // If no id can be derived or no test is stored under it, the chain stops before the
            // aggregate is touched, so no events are dispatched or cleared. Check saves the
            // aggregate only after the change DTO is built and keeps that DTO when saving
            // succeeds; a failed save becomes the result. The two Tap calls then dispatch
            // value-changed and confirmed events only on success. TapError dispatches
            // audit-requested events after a failure at any inner step, including
            // SetIndicationValue rejecting the value.
            return request.State.ToStaticRepeatabilityTestId(request.RangeNo)
                          .Bind(async testId => await _repository.GetAsync(testId, cancellationToken))
                          .EnsureNotNull(ValidationStateBuilder.Zero().Error)
                          .Bind( async rep => await rep.SetIndicationValue(request.Id, 
                                                                           request.Value, 
                                                                           request.RangeId, 
                                                                           _indicationService, 
                                                                           _staticRepeatabilityCalculationsService)
                                                      .Bind(_ => GetIndicationValueChangeResults(request, rep, cancellationToken))
                                                      .Check(a => _repository.AddOrUpdateElementAsync(rep, cancellationToken, updateStorage: true))
                                                      .Tap(() => rep.DispatchDomainEvents<StaticRepeatabilityIndicationValuesChanged>(_domainEventDispatcher))
                                                      .Tap(a => rep.DispatchDomainEvents<IndicationConfirmed>(_domainEventDispatcher))
                                                      .TapError(() => rep.DispatchDomainEvents<IndicationValueAuditRequested>(_domainEventDispatcher))
                                                      .Finally(result => {
                                                                                     // Runs on both success and failure, so events,
                                                                                     // whether dispatched or not, do not stay on the
                                                                                     // loaded aggregate.
                                                                                     rep.ClearDomainEvents();
                                                                                     return result;
                                                                                })
                          )
                          .AsUnit<StaticRepeatabilityIndicationValuesChangeResultDto>();
        }


        /// <summary>
        /// Builds the success payload for the indication just set: the value-change mapping,
        /// wrapped with that indication mapped to its values DTO.
        /// </summary>
        async Task<Result<StaticRepeatabilityIndicationValuesChangeResultDto, IValidationState>> GetIndicationValueChangeResults(SetStaticRepeatabilityIndicationCommand request, StaticRepeatabilityTest rep, CancellationToken cancellationToken)
        {
            // First throws InvalidOperationException when no indication in the execution has the
            // requested id, rather than returning a failed Result.
            var indication = rep.Execution
                                .Indications
                                .First(x => x.Id.Id == request.Id);

            // The conveyor number comes from the test id. A failed mapping is passed back to
            // Handle, where it skips the save and triggers the audit-requested dispatch.
            return await _indicationMappings.MapValueChange(indication, rep.Id.ConveyorNumber, cancellationToken)
                                            .Map(change => change.InStaticRepeatabilityContext(_mapper.Map<StaticRepeatabilityIndication, StaticRepeatabilityIndicationValuesDto>(indication)));
        }
    }
}
