using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Services;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using PRIRONOR.Certificates.Shared.Application.LMDC.Models;

namespace PRIRONOR.Certificates.TCC.Application.Certificate.Queries
{
    /// <summary>
    /// Supplies the weighing configuration for the certificate device; a failure from the service
    /// passes through unchanged.
    /// </summary>
    public class GetWeighingDeviceConfigurationQueryHandler : IRequestHandler<GetWeighingDeviceConfigurationQuery, Result<WeighingDeviceConfiguration, IValidationState>>,
        IRequestHandler<GetWeighingDeviceConfiguration, Result<WeighingDeviceConfiguration, IValidationState>>
    {
        private readonly IAvailableDevicesService _availableDevicesService;

        public GetWeighingDeviceConfigurationQueryHandler(IAvailableDevicesService availableDevicesService)
        {
            _availableDevicesService = availableDevicesService ?? throw new ArgumentNullException(nameof(availableDevicesService));
        }

        /// <summary>
        /// Only serial number and model come from the device; the last two configuration values are
        /// always empty strings.
        /// </summary>
        public async Task<Result<WeighingDeviceConfiguration, IValidationState>> Handle(GetWeighingDeviceConfigurationQuery request, CancellationToken cancellationToken) =>
                await _availableDevicesService.GetCertificateDevice(cancellationToken)
                    .Map(dto => new WeighingDeviceConfiguration(dto.SerialNumber, dto.ModelName, string.Empty, string.Empty))
                    .ConfigureAwait(false);

        /// <summary>
        /// The shared request that the module's screens send (the courier's GetDeviceConfiguration) gets the same answer.
        /// </summary>
        public Task<Result<WeighingDeviceConfiguration, IValidationState>> Handle(
            GetWeighingDeviceConfiguration request, CancellationToken cancellationToken) =>
            Handle(new GetWeighingDeviceConfigurationQuery(), cancellationToken);
    }
}
