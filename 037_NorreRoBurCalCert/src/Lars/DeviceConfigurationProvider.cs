/*
 * Reads the weighing device configuration through the request courier and unwraps the result for
 * callers that expect a plain value.
 */
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using NorreRo.Common.Application.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using PRIRONOR.Certificates.Shared.Application.LMDC.Models;

namespace NorreRo.BurCalCert.Lars
{
    public class DeviceConfigurationProvider : IWeighingDeviceConfigurationRepository
    {
        private readonly IRequestCourier _courier;
        private readonly ILogger _logger;

        public DeviceConfigurationProvider(IRequestCourier courier, ILogger logger)
        {
            _courier = courier.ThrowIfNull(nameof(courier));
            _logger = logger.ThrowIfNull(nameof(logger));
        }

        public async Task<WeighingDeviceConfiguration> GetWeighingDeviceConfigurationAsync(CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) resumes on the captured context after the courier call.
            Result<WeighingDeviceConfiguration, IValidationState> configurationResult =
                await _courier.GetDeviceConfiguration(cancellationToken).ConfigureAwait(true);

            // The result goes through Log before unwrapping. On failure GetValueOrDefault returns
            // default(WeighingDeviceConfiguration) instead of throwing, so callers must handle
            // that value.
            WeighingDeviceConfiguration configuration= configurationResult.Log(_logger).GetValueOrDefault();
            return configuration;
        }
    }
}
