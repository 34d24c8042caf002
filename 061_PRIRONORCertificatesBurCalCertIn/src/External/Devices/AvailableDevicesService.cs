/*
 * Resolves the current customer's devices and looks them up by id, using a cache held by this
 * instance. Each public method first reads the customer id from the customer repository. It then
 * makes sure the cache is loaded from the device service, and only after that reads from the
 * cache. Any failure along the chain ends it as a validation-state result. The cache is filled the
 * first time a load succeeds and is not refreshed or cleared afterwards, so later calls, even with
 * another customer id, read the same devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Abstractions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Services;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Customer.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Services.WeighingDevice;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.External.Devices
{
    public sealed class AvailableDevicesService : IAvailableDevicesService, IService
    {
        private readonly IAvailableDevicesService<DeviceDto> _availableDevicesService;
        private readonly ICertificateRepository _certificateRepository;
        private readonly ICustomerRepository _customerRepository;
        /// <summary>
        /// Null until the first successful load. A failed load leaves it null, so the next call
        /// tries again.
        /// </summary>
        private IReadOnlyDictionary<long, DeviceDto> _cache;

        public AvailableDevicesService(
            IAvailableDevicesService<DeviceDto> availableDevicesService,
            ICertificateRepository certificateRepository,
            ICustomerRepository customerRepository)
        {
            _availableDevicesService = availableDevicesService.ThrowIfNull(nameof(availableDevicesService));
            _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
            _customerRepository = customerRepository.ThrowIfNull(nameof(customerRepository));
        }

        public async Task<Result<DeviceDto, IValidationState>> GetDevice(long id, CancellationToken cancellationToken)
        {
            // Check runs the cache load only for its failure and passes the customer id on. The
            // requested id is looked up only once the cache is filled, so an unknown id gives
            // DeviceNotFound rather than a load error.
            return await GetCustomerId(cancellationToken)
                .Check(customerId => TryCacheDevices(customerId, cancellationToken))
                .Bind(_ => GetDeviceFromCache(id))
                .ConfigureAwait(false);
        }

        public async Task<Result<DeviceDto, IValidationState>> GetCertificateDevice(
            CancellationToken cancellationToken)
        {
            // The device id stored on the certificate is the lookup key. A failed certificate read
            // ends the chain before any cache lookup.
            return await GetCustomerId(cancellationToken)
                .Check(customerId => TryCacheDevices(customerId, cancellationToken))
                .Bind(_ => _certificateRepository.GetAsync(cancellationToken))
                .Bind(cert => GetDeviceFromCache(cert.Device.Id.Value))
                .ConfigureAwait(false);
        }

        public async Task<Result<IReadOnlyCollection<DeviceDto>, IValidationState>> GetDevices(
            CancellationToken cancellationToken)
        {
            // Returns every cached device, which is whatever the first successful load returned.
            return await GetCustomerId(cancellationToken)
                .Check(customerId => TryCacheDevices(customerId, cancellationToken))
                .Map(_ => _cache.Values.AsReadOnlyCollection())
                .ConfigureAwait(false);
        }

        private async Task<Result<Unit, IValidationState>> TryCacheDevices(
            CustomerId customerId,
            CancellationToken cancellationToken)
        {
            // When the cache is already set, CheckIf skips the load and the empty success is
            // turned into Unit.
            return await ValidationStateBuilder.Pure()
                .CheckIf(_cache == null, _ => LoadTitratorDevices(customerId, cancellationToken)
                    .Tap(devices =>
                    {
                        // ToDictionary throws if two devices share an id, so the load must return
                        // unique ids. For example, devices with ids 7 and 9 give two entries, and
                        // a later GetDeviceFromCache(9) returns the second device.
                        _cache = devices.ToDictionary(d => d.Id, d => d);
                    }))
                .AsUnit()
                .ConfigureAwait(false);
        }

        private Result<DeviceDto, IValidationState> GetDeviceFromCache(long deviceId)
        {
            // Testing the key first turns a missing id into a DeviceNotFound error instead of the
            // exception the indexer would throw.
            if (!_cache.ContainsKey(deviceId))
            {
                return ValidationStateBuilder.Zero<DeviceDto>()
                    .AppendError(DeviceErrors.DeviceNotFound(deviceId));
            }

            return ValidationStateBuilder.Pure(_cache[deviceId]);
        }

        /// <summary>
        /// All the customer's devices are requested (the titrators and burette drives are picked by
        /// their model names; the registry does not give them the scale model type); a null reply
        /// becomes CouldNotLoadCustomerDevices instead of failing later in ToDictionary.
        /// </summary>
        private async Task<Result<IEnumerable<DeviceDto>, IValidationState>> LoadTitratorDevices(
            CustomerId customerId,
            CancellationToken cancellationToken)
        {
            return await ValidationStateBuilder.Pure()
                .Map(_ =>
                    _availableDevicesService.GetAllCustomerDevices(
                        customerId.Value,
                        cancellationToken
                    )
                )
                .Ensure(NorreRo.Common.Domain.Titrators.Extensions.ValidationStateBuilder.IsNotNull, DeviceErrors.CouldNotLoadCustomerDevices().ToValidationState())
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Every public method starts here, so a failed customer read fails each of them before any
        /// device load.
        /// </summary>
        private async Task<Result<CustomerId, IValidationState>> GetCustomerId(CancellationToken cancellationToken)
        {
            return await _customerRepository.GetAsync(cancellationToken)
                .Map(customer => customer.Id)
                .ConfigureAwait(false);
        }
    }
}
