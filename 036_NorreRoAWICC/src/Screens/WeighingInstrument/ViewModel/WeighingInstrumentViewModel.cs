/*
 * Drives the weighing instrument wizard step. It shows device location, temperature, system
 * information and lane data, and saves the editable parts when the step is accepted. The location
 * and temperature elements exist from construction. SystemInfo and Lane are built in Init from the
 * device returned by GetAwiccDeviceQuery, so they are null until Init has run. Location,
 * temperature and lanes are registered as validables, and Accept saves them in a fixed order.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using MediatR;
using NorreRo.CommonUi.ScreenElements.DeviceLocation.ViewModel;
using NorreRo.CommonUi.ScreenElements.TemperatureInfo.ViewModel;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Device.Queries;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;

namespace NorreRo.AWICC.Screens.WeighingInstrument.ViewModel
{
    public class WeighingInstrumentViewModel : HubValidableWizardViewModel
    {
        #region Fields

        private readonly IDeviceInfoViewModelFactory _deviceInfoViewModelFactory;
        private readonly IMediator _mediator;

        private bool _isDisposed;
        #endregion

        #region Constructors

        public WeighingInstrumentViewModel(
            ILogger logger,
            IDeviceInfoViewModelFactory deviceInfoViewModelFactory,
            IScreenElementFactory screenElementFactory,
            IMediator mediator)
            : base(logger)
        {
            if (screenElementFactory == null) throw new ArgumentNullException(nameof(screenElementFactory));
            _deviceInfoViewModelFactory = deviceInfoViewModelFactory;

            _mediator = mediator;

            // Both elements are looked up by these keys and registered for validation at once,
            // before any device data is loaded.
            DeviceLocation = screenElementFactory.CreateElement<DeviceLocationViewModel>("DEVICE-LOCATION-ELEMENT");
            TemperatureInfo = screenElementFactory.CreateElement<TemperatureInfoViewModel>("TEMPERATURE-INFO-ELEMENT");

            this.AddValidables(DeviceLocation, TemperatureInfo);
        }
        #endregion

        #region Properties

        public TemperatureInfoViewModel TemperatureInfo { get; }

        public DeviceLocationViewModel DeviceLocation { get; }

        public SystemInfoViewModel SystemInfo { get; private set; }

        public LaneViewModel Lane { get; private set; }
        #endregion

        #region Init

        protected override async Task Init(CancellationToken cancellationToken)
        {
            // Loads the device. Its lanes and units of measure feed the lane model, and the whole
            // object feeds the system information.
            var deviceInfo = await _mediator.Send(new GetAwiccDeviceQuery(), cancellationToken).ConfigureAwait(true);

            this.SystemInfo = _deviceInfoViewModelFactory.CreateSystemInfo(deviceInfo);
            this.Lane = _deviceInfoViewModelFactory.CreateLane(deviceInfo.Lanes, deviceInfo.UnitsOfMeasure);
            // The lane model is added to validation only here, so its photo-eye rules count only
            // after Init.
            this.AddValidables(this.Lane);

            // Location and temperature load their own data after the device models are built, and
            // are awaited one after the other.
            await DeviceLocation.Initialize(cancellationToken).ConfigureAwait(true);
            await TemperatureInfo.Initialize(cancellationToken).ConfigureAwait(true);
        }
        #endregion

        #region Accept

        /// <summary>
        /// Saves location, then temperature, then all lanes. An exception from any save stops the
        /// rest and propagates; otherwise the step reports success.
        /// </summary>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            await DeviceLocation.Save(cancellationToken).ConfigureAwait(true);
            await TemperatureInfo.Save(cancellationToken).ConfigureAwait(true);
            await Lane.Save(cancellationToken).ConfigureAwait(true);

            return true;
        }
        #endregion

        #region Dispose

        /// <summary>
        /// The flag makes repeated calls dispose the two screen elements only once, while
        /// base.Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    DeviceLocation?.Dispose();
                    TemperatureInfo?.Dispose();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
