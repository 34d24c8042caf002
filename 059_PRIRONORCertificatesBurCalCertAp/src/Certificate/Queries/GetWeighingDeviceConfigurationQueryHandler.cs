/*
 * Answers two request types with the same weighing device configuration. The titrator read model
 * is loaded from the devices repository, wrapped in a candidate and checked against the
 * specification factory. A failed load or check comes back as the validation state. On success,
 * the configuration combines the titrator's serial number, model and manufacturer with a unit of
 * measure. That unit is looked up through the available devices list and the arm service, and any
 * gap in the lookup yields null instead of a failure.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Queries
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using CSharpFunctionalExtensions;
    using MediatR;
    using NorreRo.Common.Domain.Titrators.Extensions;
    using PRIRONOR.Certificates.BurCalCert.Application.Devices.Services;
    using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;
    using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;
    using PRIRONOR.Certificates.Common.ArmService;
    using PRIRONOR.Certificates.DDD.Core;
    using PRIRONOR.Certificates.DDD.Core.Domain;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
    using PRIRONOR.Certificates.Shared.Application.LMDC.Models;

    /// <summary>
    /// One handler implements both request interfaces. The second Handle overload forwards to the
    /// first, so the two requests always get identical results.
    /// </summary>
    public class GetWeighingDeviceConfigurationQueryHandler : IRequestHandler<GetWeighingDeviceConfigurationQuery,
        Result<WeighingDeviceConfiguration, IValidationState>>,
        IRequestHandler<GetWeighingDeviceConfiguration, Result<WeighingDeviceConfiguration, IValidationState>>
    {
        private readonly IDevicesQueryRepository _devicesRepository;
        private readonly ISpecificationFactory _specFactory;
        private readonly IAvailableDevicesService _availableDevicesService;
        private readonly IArmService _armService;

        public GetWeighingDeviceConfigurationQueryHandler(
            IDevicesQueryRepository devicesRepository,
            ISpecificationFactory specFactory,
            IAvailableDevicesService availableDevicesService,
            IArmService armService)
        {
            _devicesRepository = devicesRepository.ThrowIfNull(nameof(devicesRepository));
            _specFactory = specFactory.ThrowIfNull(nameof(specFactory));
            _availableDevicesService = availableDevicesService.ThrowIfNull(nameof(availableDevicesService));
            _armService = armService.ThrowIfNull(nameof(armService));
        }

        /// <summary>
        /// The titrator as the connected device must report it: serial number, model and manufacturer,
        /// and the unit of its configuration in the device registry.
        /// </summary>
        public async Task<Result<WeighingDeviceConfiguration, IValidationState>> Handle(
            GetWeighingDeviceConfigurationQuery request,
            CancellationToken cancellationToken) =>
            await _devicesRepository.GetTitratorReadModel(cancellationToken)
                .Map(titrator => new WeighingDeviceConfigurationCandidate(titrator))
                .Check(candidate => _specFactory.IsSatisfiedBy(candidate))
                .Map(async candidate => new WeighingDeviceConfiguration(candidate.Titrator.SerialNumber.Value, candidate.Titrator.Model.Value,
                    candidate.Titrator.Manufacturer.GetValueOrDefault(),
                    await UnitOfMeasure(candidate.Titrator.SerialNumber.Value, cancellationToken).ConfigureAwait(false)))
                .ConfigureAwait(false);

        /// <summary>
        /// The unit of measure is optional and never fails the query. A failed device list, no
        /// matching serial number, or missing configuration data each produce null.
        /// </summary>
        private async Task<string> UnitOfMeasure(string serialNumber, CancellationToken cancellationToken)
        {
            var devices = await _availableDevicesService.GetDevices(cancellationToken).ConfigureAwait(false);
            // Devices are matched by exact, case-sensitive string equality on the serial number,
            // and the first match wins when the list holds duplicates. An unsuccessful device
            // result is treated the same as no match.
            var device = devices.IsSuccess ? devices.Value.FirstOrDefault(d => d.SerialNumber == serialNumber) : null;
            // The null-conditional chain covers an unknown id from the arm service and a device
            // with no weighing configuration, returning null in both cases.
            return device == null ? null : _armService.GetDeviceById(device.Id)?.DeviceConfigurationWeighingData?.UnitOfMeasure;
        }

        /// <summary>
        /// The shared request that the module's screens send (the courier's GetDeviceConfiguration) gets the same answer.
        /// </summary>
        public Task<Result<WeighingDeviceConfiguration, IValidationState>> Handle(
            GetWeighingDeviceConfiguration request, CancellationToken cancellationToken) =>
            Handle(new GetWeighingDeviceConfigurationQuery(), cancellationToken);
    }
}
