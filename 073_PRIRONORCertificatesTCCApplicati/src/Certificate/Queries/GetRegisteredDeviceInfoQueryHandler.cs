/*
 * Answers a query for a registered component's serial number and model name, giving a Result that
 * holds either the response or a validation state. Eva components are read from the stored
 * certificate's device, and every other type is looked up by component id in the system devices
 * repository. A device that isn't found gives a successful response with empty strings and a false
 * flag, not a failure. Failures from either repository pass through Map unchanged, and the lambda
 * is skipped.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;

namespace PRIRONOR.Certificates.TCC.Application.Certificate.Queries
{
    public class GetRegisteredDeviceInfoQueryHandler : IRequestHandler<GetRegisteredDeviceInfoQuery,
        Result<DeviceInfoResponse, IValidationState>>
    {
        private readonly ISystemDevicesRepository _devicesRepository;
        private readonly ICertificateRepository _certificateRepository;

        public GetRegisteredDeviceInfoQueryHandler(ISystemDevicesRepository devicesRepository,
            ICertificateRepository certificateRepository)
        {
            _devicesRepository = devicesRepository.ThrowIfNull(nameof(devicesRepository));
            _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
        }

        public async Task<Result<DeviceInfoResponse, IValidationState>> Handle(GetRegisteredDeviceInfoQuery request,
            CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // ComponentId is read with .Value below, but it is checked before the type branch, so
            // even Eva requests, which never use it, must carry one.
            if (request.ComponentId == null)
            {
                throw new ArgumentException("ComponentId cannot be null");
            }

            if (request.ComponentType == ComponentType.Eva)
            {
                // Whenever the certificate loads, its device is reported as registered (true).
                return await _certificateRepository.GetAsync(cancellationToken)
                    .Map(cert => new DeviceInfoResponse(cert.Device.SerialNumber, cert.Device.ModelName, true))
                    .ConfigureAwait(false);
            }

            // A lookup that succeeds with a null device means the id is unknown. The ternary turns
            // that into (empty, empty, false), so callers should test the flag, not the strings.
            return await _devicesRepository
                .TryGetAsync(request.ComponentId.Value, cancellationToken)
                .Map(device => device != null
                    ? new DeviceInfoResponse(device.SerialNumber, device.ModelName, true)
                    : new DeviceInfoResponse(string.Empty, string.Empty, false))
                .ConfigureAwait(false);
        }
    }
}
