/*
 * Turns a domain event listing changed burette measurement groups into an application event and
 * publishes it through the injected dispatcher. Handle maps the notification and then awaits the
 * dispatch. Each changed group is converted on its own by the injected group mapper, and the
 * results are collected into a read-only collection. An event with no changed groups produces an
 * application event with an empty collection, which is still dispatched.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Events;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Events;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Notifications
{
    public sealed class BuretteMeasurmentGroupsChangedNotificationHandler : INotificationHandler<BuretteMeasurementGroupsChangedEvent>
    {
        private readonly IApplicationEventDispatcher _applicationEventDispatcher;
        private readonly ITypeMapper<BuretteMeasurementsGroup, BuretteCalibrationMeasurementsGroupDto> _mapper;

        public BuretteMeasurmentGroupsChangedNotificationHandler(IApplicationEventDispatcher applicationEventDispatcher, ITypeMapper<BuretteMeasurementsGroup, BuretteCalibrationMeasurementsGroupDto> mapper)
        {
            _applicationEventDispatcher = applicationEventDispatcher.ThrowIfNull(nameof(applicationEventDispatcher));
            // Null dependencies throw here, so a handler can never exist without both
            // collaborators.
            _mapper = mapper.ThrowIfNull(nameof(mapper));
        }

        public async Task Handle(BuretteMeasurementGroupsChangedEvent notification, CancellationToken cancellationToken)
        {
            await _applicationEventDispatcher.DispatchAsync(Map(notification), cancellationToken).ConfigureAwait(false);
        }

        private BuretteMeasurementGroupsChangedApplicationEvent Map(BuretteMeasurementGroupsChangedEvent notification)
        {
            // A null notification throws before any mapping or dispatch happens.
            notification.ThrowIfNull(nameof(notification));

            // The groups keep their source order, and there is one DTO per group, including any
            // duplicates.
            return new BuretteMeasurementGroupsChangedApplicationEvent
                   {
                       ChangedGroups = notification.ChangedMeasurementGroups.Select(_mapper.Map).ToReadOnlyCollection()
                   };
        }
    }
}
