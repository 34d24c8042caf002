/*
 * Answers a weighing-device query for one customer. It fetches the customer's devices from the
 * service, filtered by type when one is given, then loads the registered weighing devices from the
 * repository. Each customer device whose DeviceId matches a repository key is marked locked, and
 * the locked devices form the selected list. Any exception is logged and returned as a validation
 * error instead of being thrown.
 */
using CSharpFunctionalExtensions;

using Castle.Core.Logging;

using MediatR;

using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
using PRIRONOR.Certificates.BTR.Domain.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Services.WeighingDevice;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using ResultExt = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BTR.Application.Devices.Queries.Handlers
{
	public class GetSelectedWeighingDeviceQueryHandler : IRequestHandler<GetSelectedWeighingDevicesQuery,
		Result<GetSelectedWeighingDevicesResponse, IValidationState>>
	{
		private readonly ILogger _logger;
		private readonly IAvailableDevicesService<WeighingDeviceDto> _weighingDevicesService;
		private readonly IWeighingDevicesRepository _weighingDevicesRepository;

		public GetSelectedWeighingDeviceQueryHandler(ILogger logger,
			IAvailableDevicesService<WeighingDeviceDto> weighingDevicesService,
			IWeighingDevicesRepository weighingDevicesRepository)
		{
			// All three dependencies are required, so a null one fails construction at once.
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
			_weighingDevicesService = weighingDevicesService ?? throw new ArgumentNullException(nameof(weighingDevicesService));
			_weighingDevicesRepository = weighingDevicesRepository ?? throw new ArgumentNullException(nameof(weighingDevicesRepository));
		}

		public async Task<Result<GetSelectedWeighingDevicesResponse, IValidationState>> Handle(GetSelectedWeighingDevicesQuery request, CancellationToken cancellationToken)
		{
			if (request is null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			try
			{
				// With a Type, the service overload that filters by type is called; otherwise all
				// of the customer's devices are fetched. This runs before the repository call, so
				// it happens even when that call later fails.
				IEnumerable<WeighingDeviceDto> customerDevices = request.Type.HasValue
					? await _weighingDevicesService
						.GetAllCustomerDevices(request.CustomerId, cancellationToken, request.Type.Value)
						.ConfigureAwait(false)
					: await _weighingDevicesService
						.GetAllCustomerDevices(request.CustomerId, cancellationToken)
						.ConfigureAwait(false);

				Result<GetSelectedWeighingDevicesResponse, IValidationState> result = (await _weighingDevicesRepository
					.GetWeighingDevices(cancellationToken)
					.ConfigureAwait(false))
					.Map(devices =>
					  {
						  // A device is locked when any repository key's Value equals its
						  // DeviceId. For example, customer devices 5 and 7 with keys 7 and 9 give
						  // 5 unlocked and 7 locked.
						  Lockable<WeighingDeviceDto>[] availableDevices = customerDevices
							  .Select(x => Lockable.Create(x, devices.Keys.Any(id => id.Value == x.DeviceId)))
							  .ToArray();
						  // The selected list is the locked subset of the same array, so both
						  // lists hold the same Lockable objects.
						  return new GetSelectedWeighingDevicesResponse
						  {
							  AvailableDevices = availableDevices,
							  SelectedDevices = availableDevices.Where(x => x.Locked).ToArray()
						  };
					  });
				return result;
			}
			catch (Exception e)
			{
				_logger.Error("Error while downloading devices", e);
				// An exception from either call, including cancellation, is logged and returned as
				// a failed result that carries the exception message.
				return ResultExt.Pure<GetSelectedWeighingDevicesResponse>()
					.AppendError(ValidationError.Create("Devices", e.Message, "DeviceDownload", null));
			}
		}
	}
}
