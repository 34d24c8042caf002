/*
 * Relays each MpeValueChanged domain notification to the application layer by dispatching a
 * NotifyMpeValueChanged event that carries the notification's MPE value as given. No other state
 * is read or changed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Events;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Events.Handlers
{
    public sealed class MpeValueChangedHandler : INotificationHandler<MpeValueChanged>
    {
        private readonly IApplicationEventDispatcher _applicationEventDispatcher;

        public MpeValueChangedHandler(IApplicationEventDispatcher applicationEventDispatcher)
        {
            _applicationEventDispatcher = applicationEventDispatcher ?? throw new ArgumentNullException(nameof(applicationEventDispatcher));
        }

        public Task Handle(MpeValueChanged notification, CancellationToken cancellationToken)
        {
            // A null notification throws here, so an event is never dispatched without an MPE
            // value.
            if (notification == null) throw new ArgumentNullException(nameof(notification));

            _applicationEventDispatcher.Dispatch(new NotifyMpeValueChanged(notification.Mpe));

            return Task.CompletedTask;
        }
    }
}
