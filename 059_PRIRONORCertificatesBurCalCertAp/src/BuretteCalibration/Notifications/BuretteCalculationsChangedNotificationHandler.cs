/*
 * Turns a domain event about changed burette calculations into an application event and publishes
 * it through the injected dispatcher. Handle first maps the notification, using the injected
 * mapper to convert the calculations into a DTO, and then awaits the dispatch. When the event
 * carries no calculations, an application event with null Calculations is still dispatched.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Events;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Events;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Notifications
{
    public sealed class BuretteCalculationsChangedNotificationHandler : INotificationHandler<BuretteCalculationsChangedEvent>
    {
        private readonly IApplicationEventDispatcher _applicationEventDispatcher;
        private readonly ITypeMapper<BuretteCalibrationCalculations, BuretteCalibrationCalculationsDto> _mapper;

        public BuretteCalculationsChangedNotificationHandler(IApplicationEventDispatcher applicationEventDispatcher, ITypeMapper<BuretteCalibrationCalculations, BuretteCalibrationCalculationsDto> mapper)
        {
            // Null dependencies are rejected here, so Handle and Map never check them again.
            _applicationEventDispatcher = applicationEventDispatcher.ThrowIfNull(nameof(applicationEventDispatcher));
            _mapper = mapper.ThrowIfNull(nameof(mapper));
        }

        public async Task Handle(BuretteCalculationsChangedEvent notification, CancellationToken cancellationToken)
        {
            // Mapping runs before DispatchAsync, so a mapping exception means nothing is
            // dispatched.
            await _applicationEventDispatcher.DispatchAsync(Map(notification), cancellationToken).ConfigureAwait(false);
        }

        private BuretteCalculationsChangedApplicationEvent Map(BuretteCalculationsChangedEvent notification)
        {
            // A null notification throws at this point, before any event is built or dispatched.
            notification.ThrowIfNull(nameof(notification));

            return new BuretteCalculationsChangedApplicationEvent
                   {
                       Calculations = notification.Calculations == null ? null : _mapper.Map(notification.Calculations)
                   };
        }
    }
}
