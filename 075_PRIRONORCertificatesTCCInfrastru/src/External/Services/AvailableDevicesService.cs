using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Abstractions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Services.WeighingDevice;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Services;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.TCC.Infrastructure.External.Services
{
    /// <summary>
    /// The devices of the certificate's customer, as the device registry lists them; loaded once
    /// and kept for the certificate (the system screen picks its sensors and burette drives from them).
    /// </summary>
    public sealed class AvailableDevicesService : IAvailableDevicesService, IService
    {
        private readonly IAvailableDevicesService<DeviceDto> _customerDevices;
        private readonly ICertificateRepository _certificateRepository;
        private IReadOnlyDictionary<long, DeviceDto> _cache;

        public AvailableDevicesService(
            IAvailableDevicesService<DeviceDto> customerDevices,
            ICertificateRepository certificateRepository)
        {
            _customerDevices = customerDevices ?? throw new ArgumentNullException(nameof(customerDevices));
            _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
        }

        public async Task<Result<DeviceDto, IValidationState>> GetDevice(long id, CancellationToken cancellationToken) =>
            await LoadDevices(cancellationToken)
                .Bind(devices => Find(devices, id))
                .ConfigureAwait(false);

        public async Task<Result<DeviceDto, IValidationState>> GetCertificateDevice(CancellationToken cancellationToken) =>
            await LoadDevices(cancellationToken)
                .Bind(devices => _certificateRepository.GetAsync(cancellationToken)
                    .Bind(cert => Find(devices, cert.Device.DeviceId.Value)))
                .ConfigureAwait(false);

        public async Task<Result<IReadOnlyCollection<DeviceDto>, IValidationState>> GetDevices(CancellationToken cancellationToken) =>
            await LoadDevices(cancellationToken)
                .Map(devices => (IReadOnlyCollection<DeviceDto>)devices.Values.ToList())
                .ConfigureAwait(false);

        private static Result<DeviceDto, IValidationState> Find(IReadOnlyDictionary<long, DeviceDto> devices, long id) =>
            devices.TryGetValue(id, out var device)
                ? ValidationStateBuilder.Pure(device)
                : ValidationStateBuilder.Zero<DeviceDto>().AppendError(DeviceErrors.DeviceNotFound(id));

        private async Task<Result<IReadOnlyDictionary<long, DeviceDto>, IValidationState>> LoadDevices(CancellationToken cancellationToken)
        {
            if (_cache != null)
            {
                return ValidationStateBuilder.Pure(_cache);
            }

            var certificate = await _certificateRepository.GetAsync(cancellationToken).ConfigureAwait(false);
            if (certificate.IsFailure)
            {
                return Result.Failure<IReadOnlyDictionary<long, DeviceDto>, IValidationState>(certificate.Error);
            }

            var devices = await _customerDevices.GetAllCustomerDevices(certificate.Value.Customer.Id.Value, cancellationToken).ConfigureAwait(false);
            if (devices == null)
            {
                return ValidationStateBuilder.Zero<IReadOnlyDictionary<long, DeviceDto>>().AppendError(DeviceErrors.CouldNotLoadCustomerDevices());
            }

            _cache = devices.ToDictionary(d => d.Id, d => d);
            return ValidationStateBuilder.Pure(_cache);
        }
    }
}
