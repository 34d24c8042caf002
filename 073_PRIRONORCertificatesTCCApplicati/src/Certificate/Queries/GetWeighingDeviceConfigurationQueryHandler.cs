/*
 * Builds the weighing device configuration of the certificate's device, serving two request types
 * with one implementation. The device comes from the available-devices service as a Result. On
 * success, its serial number, model and manufacturer are joined with the unit of measure found by
 * the device's id in the ARM service. On a failed Result, the ARM lookup is skipped and the
 * failure is passed on. The second handler just forwards to the first with a new empty query, so
 * both requests always get the same answer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Services;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using PRIRONOR.Certificates.Shared.Application.LMDC.Models;

namespace PRIRONOR.Certificates.TCC.Application.Certificate.Queries
{
    /// <summary>
    /// Implementing both IRequestHandler interfaces lets MediatR send either request type to this
    /// class.
    /// </summary>
    public class GetWeighingDeviceConfigurationQueryHandler : IRequestHandler<GetWeighingDeviceConfigurationQuery, Result<WeighingDeviceConfiguration, IValidationState>>,
        IRequestHandler<GetWeighingDeviceConfiguration, Result<WeighingDeviceConfiguration, IValidationState>>
    {
        private readonly IAvailableDevicesService _availableDevicesService;
        /// <summary>
        /// Used only on the success path. A null device or null weighing data gives a null unit,
        /// not an error, so the returned configuration may hold no unit.
        /// </summary>
        private readonly IArmService _armService;

        public GetWeighingDeviceConfigurationQueryHandler(IAvailableDevicesService availableDevicesService, IArmService armService)
        {
            // Both dependencies are checked here, so a missing registration fails when the handler
            // is built, not on the first request.
            _availableDevicesService = availableDevicesService ?? throw new ArgumentNullException(nameof(availableDevicesService));
            _armService = armService ?? throw new ArgumentNullException(nameof(armService));
        }

        /// <summary>
        /// The certificate's device as the connected device must report it: serial number, model and
        /// manufacturer, and the unit of its configuration in the device registry.
        /// </summary>
        public async Task<Result<WeighingDeviceConfiguration, IValidationState>> Handle(GetWeighingDeviceConfigurationQuery request, CancellationToken cancellationToken) =>
                await _availableDevicesService.GetCertificateDevice(cancellationToken)
                    .Map(dto => new WeighingDeviceConfiguration(dto.SerialNumber, dto.ModelName, dto.Manufacturer,
                        _armService.GetDeviceById(dto.Id)?.DeviceConfigurationWeighingData?.UnitOfMeasure))
                    .ConfigureAwait(false);

        /// <summary>
        /// The shared request that the module's screens send (the courier's GetDeviceConfiguration) gets the same answer.
        /// </summary>
        public Task<Result<WeighingDeviceConfiguration, IValidationState>> Handle(
            GetWeighingDeviceConfiguration request, CancellationToken cancellationToken) =>
            Handle(new GetWeighingDeviceConfigurationQuery(), cancellationToken);
    }
}
