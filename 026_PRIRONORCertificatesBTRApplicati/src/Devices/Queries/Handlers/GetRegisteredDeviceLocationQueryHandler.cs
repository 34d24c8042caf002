/*
 * Looks up the test for the requested device and turns the device's location into a response whose
 * building, floor, room and notes are each wrapped as lockable values, with the test's finished
 * flag as the lock. A failed repository result is returned unchanged.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.DeviceLocation.Queries;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BTR.Application.Devices.Queries.Handlers
{
	public class GetRegisteredDeviceLocationQueryHandler : IRequestHandler<GetRegisteredDeviceLocationQuery, Result<DeviceLocationResponse, IValidationState>>
	{
		private readonly IDeviceTestsRepository _deviceTestsRepository;

		public GetRegisteredDeviceLocationQueryHandler(IDeviceTestsRepository deviceTestsRepository)
		{
			// A null repository is rejected at construction, so Handle can use it without further
			// checks.
			_deviceTestsRepository = deviceTestsRepository ?? throw new ArgumentNullException(nameof(deviceTestsRepository));
		}

		public async Task<Result<DeviceLocationResponse, IValidationState>> Handle(GetRegisteredDeviceLocationQuery request, CancellationToken cancellationToken)
		{
			if (request is null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			// Map runs only on a successful lookup. A device with no Location gives null for all
			// four fields through the null-conditional access, and they are still wrapped with the
			// same lock flag.
			Result<DeviceLocationResponse, IValidationState> deviceLocation = (await _deviceTestsRepository
				.GetDeviceTest(request.DeviceId, cancellationToken)
				.ConfigureAwait(false))
				.Map(deviceTest => new DeviceLocationResponse
				{
					Building = (deviceTest.Device.Location?.Building).AsLockable(deviceTest.IsFinished),
					Floor = (deviceTest.Device.Location?.Floor).AsLockable(deviceTest.IsFinished),
					Room = (deviceTest.Device.Location?.Room).AsLockable(deviceTest.IsFinished),
					Notes = (deviceTest.Device.Location?.Notes).AsLockable(deviceTest.IsFinished),
					UseNotes = true
				});

			return deviceLocation;
		}
	}
}
