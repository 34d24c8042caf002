/*
 * Reacts to an IndicationValuesChanged domain notification by asking the AWICC indication mappings
 * for the value change on the test's conveyor. It then combines that change with the
 * notification's indication, mapped to a static eccentricity values DTO, and with the
 * notification's validation messages. The combined result is published as a
 * NotifyIndicationValuesChanged application event through the dispatcher.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Mappings.Indications;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Events;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Events.Handlers
{
    public sealed class IndicationValuesChangedHandler : INotificationHandler<IndicationValuesChanged>
    {
        private readonly IApplicationEventDispatcher _dispatcher;
        private readonly ITypeMapper _mapper;
        private readonly AwiccIndicationMappings _indicationMappings;

        /// <summary>
        /// All three dependencies are required, and a null one throws here instead of on the first
        /// notification.
        /// </summary>
        public IndicationValuesChangedHandler(IApplicationEventDispatcher dispatcher, ITypeMapper mapper,
            AwiccIndicationMappings indicationMappings)
        {
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _indicationMappings = indicationMappings ?? throw new ArgumentNullException(nameof(indicationMappings));
        }


        public Task Handle(IndicationValuesChanged notification, CancellationToken cancellationToken)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));

            // Map and Tap act only on the success path of the value change, so when the mapping
            // fails no event is dispatched. The conveyor number is taken from the notification's
            // test id.
            _indicationMappings.MapValueChange(notification.Indication, notification.TestId.ConveyorNumber, cancellationToken)
                .Map(change => change.InStaticEccentricityContext(
                    _mapper.Map<StaticEccentricityIndicationEssence, StaticEccentricityIndicationValuesDto>(
                        notification.Indication),
                    notification.Messages))
                .Tap(result => _dispatcher.Dispatch(new NotifyIndicationValuesChanged(result)));


            return Task.CompletedTask;
        }
    }
}
