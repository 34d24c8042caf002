/*
 * Loads the device lists for the device details screen and keeps the stored selection in step with
 * what the user picks. Initialize runs one chain: load the devices that can be chosen, then the
 * saved selection, then validation, and it clears IsBusy however the chain ends. The titrator
 * group and the burette drive group share one observer list that holds this view model and the
 * parent observer, so a change in any row reaches both. On each change, every non-empty serial
 * number from both groups is sent in one SetDevicesCommand and the validator runs again; its
 * outcome feeds IsValid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.BurCalCert.Extensions;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Queries;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Validators;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Castle.Core.Logging;
using ISFS.Core;

namespace NorreRo.BurCalCert.Screens.Device.ViewModels.Details
{
    public class DeviceDetailsViewModel : HubValidableModel, IDeviceSelectionObserver
    {
        private readonly IRequestCourier _courier;
        private readonly DeviceScreenTranslations _translations;
        private readonly IDevicesDetailsValidator _detailsSectionValidator;
        private readonly IDeviceSelectionObserver _parentDeviceObserver;
        /// <summary>
        /// Last value stored by Validate; it stays false until the first successful validation, so
        /// IsValid is false while the screen loads.
        /// </summary>
        private bool _isDeviceDetailsValid;
        private bool _isDisposed;

        public DeviceDetailsViewModel(ILogger logger,
                                      DeviceScreenTranslations translations,
                                      IRequestCourier courier,
                                      IDevicesDetailsValidator validator,
                                      IDeviceSelectionObserver parentDeviceObserver)
            : base(logger, translations)
        {
            this._courier = courier.ThrowIfNull(nameof(courier));
            this._translations = translations.ThrowIfNull(nameof(translations));
            this._detailsSectionValidator = validator.ThrowIfNull(nameof(validator));
            this._parentDeviceObserver = parentDeviceObserver.ThrowIfNull(nameof(parentDeviceObserver));
            // Both groups get this same list, so a serial-number change in any row notifies this
            // view model, which saves and revalidates, and also the parent observer.
            IReadOnlyCollection<IDeviceSelectionObserver> selectionObservers = new []{ this, this._parentDeviceObserver };
            Titrators = new DevicesGroupViewModel(this._translations,
                                                  ComponentType.Titrator,
                                                  selectionObservers);
            BuretteDrives = new DevicesGroupViewModel(this._translations,
                                                      ComponentType.BuretteDrive,
                                                      selectionObservers);
            // Starts as true so the screen shows as busy until the Finally step of Initialize
            // clears it.
            IsBusy = new ViewModelProperty<bool>(true, ViewModelPropertyOptions.CleanValue);
        }

        public DevicesGroupViewModel Titrators { get; private set; }
        public DevicesGroupViewModel BuretteDrives { get; private set; }
        public ViewModelProperty<bool> IsBusy { get; }

        /// <summary>
        /// Both conditions must hold: the base model's own state and the last result from the
        /// device-details validator.
        /// </summary>
        public override bool IsValid => base.IsValid && this._isDeviceDetailsValid;

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // Each Check step runs only when the step before it succeeded, and a failure skips the
            // rest. For example, if loading the available devices fails, the selection is not
            // loaded and validation does not run, but Finally still clears IsBusy.
            await this.LoadAvailableDevices(cancellationToken)
                      .Check(_ => this.LoadSelectedDevices(cancellationToken))
                      .Check(_ => this.Validate(CancellationToken.None))
                      .Finally(result =>
                       {
                           IsBusy.SetValue(false, ValueChangeEvents.None);
                           return result;
                       })
                      .ConfigureAwait(false);
        }

        public async Task DeviceSelectionChanged(EditableDeviceViewModel observable)
        {
            // Gathers the rows of both groups and drops the empty placeholder rows. For example,
            // titrator rows "A" and empty plus burette drive row "B" give two DTOs.
            var devices = Titrators.Devices
                                   .Union(BuretteDrives.Devices)
                                   .Where(d => !string.IsNullOrEmpty(d.SerialNumber))
                                   .Select(d => new SelectedDeviceDto(d.SerialNumber, d.ComponentType))
                                   .ToReadOnlyCollection();

            // The whole selection is sent each time, not only the changed row. A failed send is
            // registered as a notification, and validation runs in Finally whether or not the send
            // succeeded.
            await this._courier.Send(new SetDevicesCommand(devices), CancellationToken.None)
                .TapError(this.RegisterNotifiedResult)
                .Finally(_ => this.Validate(CancellationToken.None))
                       .ConfigureAwait(false);
        
        }

        /// <summary>
        /// On success the validator's boolean is stored in _isDeviceDetailsValid. On failure the
        /// field keeps its previous value, and the failure is returned to the caller.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> Validate(CancellationToken cancellationToken)
        {
            return await this._detailsSectionValidator.Validate(CancellationToken.None)
                                                      .Tap(result =>  _isDeviceDetailsValid = result)
                                                      .AsUnit()
                                                      .ConfigureAwait(true);
        }

        /// <summary>
        /// A failed query is appended to the notifications. A successful one fills the
        /// available-device lists of both groups through the DTO overload below.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> LoadAvailableDevices(CancellationToken cancelletionToken)
        {
            var query = new GetAvailableDevicesQuery();
            return await this._courier.Send(query, cancelletionToken)
                .TapError(this.AppendNotifiedResult)
                .Tap(this.LoadAvailableDevices)
                .AsUnit()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Must run after LoadAvailableDevices, because each group maps saved serials by looking
        /// them up in its AvailableDevices list.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> LoadSelectedDevices(CancellationToken cancellationToken)
        {
            var query = new GetSelectedDevicesQuery();
            return await this._courier.Send(query, cancellationToken)
                .TapError(this.AppendNotifiedResult)
                .Tap(this.LoadSelectedDevices)
                .AsUnit()
                .ConfigureAwait(false);
        }

        private Task LoadAvailableDevices(AvailableDevicesDto response)
        {
            // Manual notifications are cleared before the new lists are loaded.
            ClearManualNotifications();
            Titrators.LoadAvailableDevices(response.Titrators.ToAvailableDevices());
            BuretteDrives.LoadAvailableDevices(response.BuretteDrives.ToAvailableDevices());

            return Task.CompletedTask;
        }

        /// <summary>
        /// Each group replaces its rows with one row per saved serial, or with a single empty row
        /// if that group has none.
        /// </summary>
        private Task LoadSelectedDevices(SelectedDevicesDto selectedDevices)
        {
            Titrators.LoadSelectedDevices(selectedDevices.Titrators);
            BuretteDrives.LoadSelectedDevices(selectedDevices.BuretteDrives);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The groups are disposed at most once, and only when disposing is true; the base Dispose
        /// is always called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    Titrators.Dispose();
                    BuretteDrives.Dispose();
                }

                this._isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
