namespace NorreRo.TCC.Lars
{
	using System;
	using System.Threading;
	using System.Threading.Tasks;

	using Castle.Core.Logging;

	using CSharpFunctionalExtensions;

	using PRIRONOR.Certificates.DDD.Core.Application.Base;
	using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
	using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
	using PRIRONOR.Certificates.Shared.Application.LMDC.Models;

	/// <summary>
	/// Reads the weighing device configuration through the courier and falls back to a default if
	/// that fails.
	/// </summary>
	public class DeviceConfigurationProvider : IWeighingDeviceConfigurationRepository
	{
		private readonly IRequestCourier _courier;
		private readonly ILogger _logger;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="courier">Request courier.</param>
		/// <param name="logger">The logger instace to use.</param>
		/// <exception cref="ArgumentNullException">The <see cref="IRequestCourier"/> is required!</exception>
		/// <exception cref="ArgumentNullException">The <see cref="ILogger"/> is required!</exception>
		public DeviceConfigurationProvider(IRequestCourier courier, ILogger logger)
		{
			_courier = courier ?? throw new ArgumentNullException(nameof(courier));
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
		}

		/// <summary>
		/// Gets the configuration by device type for the operations
		/// </summary>
		/// <param name="cancellationToken">[Optional] The cancellation token.</param>
		/// <returns>Returns a Task.</returns>
		public async Task<WeighingDeviceConfiguration> GetWeighingDeviceConfigurationAsync(CancellationToken cancellationToken)
		{
			GetWeighingDeviceConfiguration getDeviceConfiguration = new GetWeighingDeviceConfiguration();
			Result<WeighingDeviceConfiguration, IValidationState> result =
				await _courier.Submit(getDeviceConfiguration, cancellationToken).ConfigureAwait(false);

			// A failed query never reaches the caller: it is logged and a default configuration is
			// returned, so callers always get a configuration.
			if (result.IsFailure)
			{
				_logger.Error(
					$"Could not obtain weighing device configuration. Error: {result.Error}.");

				return WeighingDeviceConfiguration.CreateDefault(_logger);
			}

			return result.Value;
		}
	}
}
