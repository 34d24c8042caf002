/*
 * Answers the device-location query by loading the device model and returning its building, floor
 * and room as Lockable strings that share one lock flag.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.DeviceLocation.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.DeviceLocation.Queries.Handlers
{
    public class GetDeviceLocationQueryHandler : IRequestHandler<GetDeviceLocationQuery, Result<DeviceLocationResponse, IValidationState>>
    {
        private readonly IWeighingDeviceRepository _deviceRepository;

        public GetDeviceLocationQueryHandler(IWeighingDeviceRepository deviceRepository)
        {
            _deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
        }

        public async Task<Result<DeviceLocationResponse, IValidationState>> Handle(GetDeviceLocationQuery request, CancellationToken cancellationToken)
        {
            var deviceModel = await _deviceRepository.GetDeviceModel( cancellationToken ).ConfigureAwait( false );
            // Both the device model and its Location may be null. Each level is read with ?. so
            // missing data gives null values instead of an exception.
            var location = deviceModel?.Location;

            // deviceModel?.CanEdit != true locks the fields unless a device exists and CanEdit is
            // true. For example, with no device the response holds three null values, all locked.
            // With an editable device and no location, it holds three null values, all unlocked.
            return new DeviceLocationResponse
            {
                Building = new Lockable<string>( location?.Building, deviceModel?.CanEdit != true),
                Floor = new Lockable<string>( location?.Floor, deviceModel?.CanEdit != true),
                Room = new Lockable<string>( location?.Room, deviceModel?.CanEdit != true)
            };
        }
    }
}
