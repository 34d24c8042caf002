/*
 * Coordinates the device wizard screen, which has a details section for picking devices and an
 * info section for their data. Both child view models get this screen as their observer, so a
 * selection change clears the info section and revalidates, and an info edit sends the whole
 * device list and then accepts it. The screen validity flag is recomputed after each accept and on
 * these changes, and IsValid folds it in with both sections. Initialize must run before the info
 * section loads; Dispose unregisters and disposes both children.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.BurCalCert.Screens.Device.ViewModels.Details;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.CommonUi.Titrators.Extensions;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices.Factories;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Validators;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using Castle.Core.Logging;
using NorreRo.Common.Domain.Extensions;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace NorreRo.BurCalCert.Screens.Device.ViewModels
{
    public class DeviceScreenViewModel : HubValidableWizardViewModel, IDeviceSelectionObserver, IDeviceInfoObserver
    {
        private readonly IRequestCourier _courier;
        private readonly IDevicesInfoValidator _infoSectionValidator;
        private readonly IDevicesCompletedValidator _devicesCompletedValidator;

        /// <summary>
        /// Result of the last ValidateAsync run; false until the first validation and after any
        /// failed one.
        /// </summary>
        private bool _isValid;
        private RelayAsyncCommand _getInformationCommand;
        private bool _isDisposed;

        public DeviceScreenViewModel(
            ILogger logger,
            IRequestCourier courier,
            DeviceScreenTranslations translations,
            DeviceInfoTranslations deviceInfoTranslations,
            IDevicesInfoValidator infoSectionValidator,
            IDevicesDetailsValidator detailsSectionValidator,
            IDevicesCompletedValidator devicesCompletedValidator,
            IDeviceInfoFactory deviceInfoFactory) : base(logger, translations)
        {
            _courier = courier.ThrowIfNull(nameof(courier));
            _infoSectionValidator = infoSectionValidator.ThrowIfNull(nameof(infoSectionValidator));
            _devicesCompletedValidator = devicesCompletedValidator.ThrowIfNull(nameof(devicesCompletedValidator));

            // Both children receive this instance as the last argument, which is how their changes
            // reach DeviceSelectionChanged and DeviceInformationChanged.
            DetailsViewModel = new DeviceDetailsViewModel(logger, translations, courier, detailsSectionValidator, this);
            InfoViewModel = new SystemInfoViewModel(deviceInfoFactory, courier, logger, deviceInfoTranslations, this);
        }

        public DeviceDetailsViewModel DetailsViewModel { get; }

        public SystemInfoViewModel InfoViewModel { get; }

        public override bool IsValid
        {
            get
            {
                // Any one false makes the whole screen invalid, including a stale _isValid from
                // the last validation.
                return base.IsValid && _isValid && DetailsViewModel.IsValid && InfoViewModel.IsValid;
            }
        }

        /// <summary>
        /// Created once on first access; its can-execute check reads DetailsViewModel.IsValid each
        /// time it is evaluated.
        /// </summary>
        public RelayAsyncCommand GetInformationCommand =>
            _getInformationCommand ?? (_getInformationCommand = new RelayAsyncCommand(this.ExecuteGetInformationCommand, () => DetailsViewModel.IsValid));

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // Registered here and removed again in Dispose.
            AddNotifiables(InfoViewModel, DetailsViewModel);
            // Details are initialized before info, one after the other.
            await DetailsViewModel.Initialize(cancellationToken).ConfigureAwait(true);
            await InfoViewModel.Initialize(cancellationToken).ConfigureAwait(true);

            // Device information is loaded only when both validators pass.
            var isValid = await ValidateAsync(cancellationToken).ConfigureAwait(true);
            if (isValid)
            {
                await InfoViewModel.LoadDevicesInformation(cancellationToken).ConfigureAwait(true);
            }
        }

        public async Task DeviceSelectionChanged(EditableDeviceViewModel observable)
        {
            // The listed information belongs to the old selection, so it is cleared first; the
            // requery afterwards lets GetInformationCommand re-check the details section.
            InfoViewModel.ClearDevices();

            await this.ValidateAsync(CancellationToken.None).ConfigureAwait(true);
            CommandManager.InvalidateRequerySuggested();
        }

        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            // Check runs AcceptDevices only if saving the location succeeded, and a failed accept
            // turns the whole result into a failure. Both calls use CancellationToken.None, so the
            // passed token is not used.
            var saveResult = await this.SaveDeviceLocation(CancellationToken.None)
                .Check(_ => AcceptDevices(CancellationToken.None))
                .ConfigureAwait(true);
            return saveResult.IsSuccess;
        }

        public async Task DeviceInformationChanged(DeviceInfoModel observable)
        {
            // The result is discarded because AcceptDevices already records the outcome on each
            // device.
            await this.UpdateDevices(CancellationToken.None)
                .Check(_ => AcceptDevices(CancellationToken.None))
                .ConfigureAwait(true);
        }

        /// <inheritdoc />
        protected override Task Init(CancellationToken cancellationToken)
        {
            // Nothing to do here; the setup happens in Initialize.
            return Task.CompletedTask;
        }

        protected async Task ExecuteGetInformationCommand()
        {
            // On success, Tap reloads the info section and Check then accepts the devices; a
            // failure at any step skips the later ones.
            await this._courier.Send(new CreateDevicesInformationCommand(), CancellationToken.None)
                .Tap(async _ => await InfoViewModel.LoadDevicesInformation(CancellationToken.None).ConfigureAwait(true))
                .Check(async _ => await AcceptDevices(CancellationToken.None).ConfigureAwait(true))
                .ConfigureAwait(true);
        }

        private async Task<bool> ValidateAsync(CancellationToken cancellationToken)
        {
            // The two validators run one after the other, not concurrently.
            var infoSectionValidationResult = await _infoSectionValidator.Validate(cancellationToken).ConfigureAwait(true);
            var devicesCompletedValidationResult = await this._devicesCompletedValidator.Validate(cancellationToken).ConfigureAwait(true);

            // The combined result is used only for its side effect on _isValid; if either
            // validation failed, _isValid stays false.
            this._isValid = false;
            infoSectionValidationResult.Combine(devicesCompletedValidationResult, ValidationStateBuilder.Flatten)
                .Map((isInfoSectionValid, areDevicesValid) => isInfoSectionValid && areDevicesValid)
                .Tap(isValid => this._isValid = isValid);
            // Returns the flag the chain just set, so callers and IsValid see the same value.
            return this._isValid;
        }

        private async Task<Result<Unit, IValidationState>> UpdateDevices(CancellationToken cancellationToken)
        {
            // Builds one DTO per displayed device from its current field values.
            var devicesInformation = InfoViewModel.DevicesInfo.Select(device =>
                new DeviceInfoDto(device.SerialNumber.Value, device.ComponentType, device.Model.Value,
                    device.AssetNumber.Value, device.Manufacturer.Value)).ToReadOnlyCollection();
            // Nothing after this await touches UI state, so resuming on another thread does not
            // matter.
            var status = await _courier.Send(new UpdateDevicesInformationCommand(devicesInformation), cancellationToken)
                .ConfigureAwait(false);

            return status;
        }

        private async Task<Result<Unit, IValidationState>> AcceptDevices(CancellationToken cancellationToken)
        {
            // Finally runs on success and on failure alike. Each device records the outcome, the
            // screen revalidates and commands are requeried, and the result is returned unchanged.
            var status = await this._courier.Send(new AcceptDevicesCommand(), cancellationToken).Finally(async res =>
            {
                this.InfoViewModel.DevicesInfo.ForEach(device => device.RegisterValidatedResult(res));
                await ValidateAsync(cancellationToken).ConfigureAwait(true);
                CommandManager.InvalidateRequerySuggested();
                return res;
            }).ConfigureAwait(false);

            return status;
        }

        private async Task<Result<Unit, IValidationState>> SaveDeviceLocation(CancellationToken cancellationToken)
        {
            // When no titrator info is available, the command carries a null DTO. AsUnit wraps the
            // send so this method returns Result<Unit, IValidationState>.
            var status = await ValidationStateBuilder
                .AsUnit(this._courier.Send(
                    new SaveDeviceLocationCommand(this.InfoViewModel.TryGetTitratorInfo() ?.ToDto()), cancellationToken))
                .ConfigureAwait(false);

            return status;
        }

        protected override void Dispose(bool disposing)
        {
            // The guard releases the children only once; base.Dispose is still called on every
            // call.
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    // Unregistering comes before disposing, mirroring AddNotifiables in
                    // Initialize.
                    this.RemoveNotifiables(this.InfoViewModel, this.DetailsViewModel);
                    this.DetailsViewModel.Dispose();
                    this.InfoViewModel.Dispose();
                }

                this._isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
