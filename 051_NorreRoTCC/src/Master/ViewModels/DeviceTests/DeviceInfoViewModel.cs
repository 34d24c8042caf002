/*
 * Holds the serial number, model name and display flag for one registered device. Initialize fills
 * them by submitting a device-info query through the request courier. On failure the error is
 * logged and the properties keep their initial values, so IsDisplayed stays false. Dispose
 * releases the three properties once.
 */
namespace NorreRo.TCC.Master.ViewModels.DeviceTests
{
	using System;
	using System.Threading;
	using System.Threading.Tasks;

	using Castle.Core.Logging;

	using CSharpFunctionalExtensions;

	using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
	using NorreRo.CommonUi.Titrators.ScreenElements.Master.ViewModels;
	using NorreRo.Engine.ViewModels;

	using PRIRONOR.Certificates.DDD.Core.Application.Base;
	using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
	using PRIRONOR.Certificates.TCC.Application.Certificate.Queries;
	using PRIRONOR.WPF.MVVM;
	using PRIRONOR.WPF.MVVM.ModelProperty;

	/// <summary>
	/// Device info 
	/// </summary>
	public class DeviceInfoViewModel : ViewModel, IDeviceInfoViewModel
	{
		private readonly ComponentId _componentId;
		private readonly ComponentType _componentType;
		private readonly IRequestCourier _courier;
		private readonly ILogger _logger;
		private bool _isDisposed;

		/// <summary>
		/// Starts false, so the device info stays hidden until a successful query sets this flag
		/// from the response.
		/// </summary>
		public ViewModelProperty<bool> IsDisplayed { get; } = new ViewModelProperty<bool>(false);

		public ViewModelProperty<string> SerialNumber { get; } = new ViewModelProperty<string>();

		public ViewModelProperty<string> ModelName { get; } = new ViewModelProperty<string>();

		public DeviceInfoViewModel(ComponentId componentId, ComponentType type, IRequestCourier courier, ILogger logger)
		{
			_componentId = componentId ?? throw new ArgumentNullException(nameof(componentId));
			_componentType = type;
			_courier = courier ?? throw new ArgumentNullException(nameof(courier));
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
		}

		/// <inheritdoc />
		public override async Task Initialize(CancellationToken cancellationToken)
		{
			GetRegisteredDeviceInfoQuery query = new GetRegisteredDeviceInfoQuery(_componentId, _componentType);
			// Resuming on the captured context lets UpdateDeviceInfo set the bound properties on
			// the thread that started initialization.
			Result<DeviceInfoResponse, IValidationState> result = await _courier.Submit(query, cancellationToken).ConfigureAwait(true);
			if (result.IsSuccess)
			{
				UpdateDeviceInfo(result.Value);
			}
			else
			{
				_logger.Error(result.Error.ToString());
			}
		}

		/// <inheritdoc />
		protected override void Dispose(bool disposing)
		{
			// The flag makes a second Dispose call skip disposing the properties, although the
			// base Dispose is still reached on every call.
			if (!_isDisposed)
			{
				if (disposing)
				{
					IsDisplayed.Dispose();
					SerialNumber.Dispose();
					ModelName.Dispose();
				}

				_isDisposed = true;
			}

			base.Dispose(disposing);
		}

		private void UpdateDeviceInfo(DeviceInfoResponse response)
		{
			// Each value is copied straight from the response into its property, without any
			// checks.
			SerialNumber.SetValue(response.SerialNumber);
			ModelName.SetValue(response.Model);
			IsDisplayed.SetValue(response.IsDisplayed);
		}
	}
}
