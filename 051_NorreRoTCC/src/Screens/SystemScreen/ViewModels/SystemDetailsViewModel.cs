/*
 * Drives the system screen's device setup: it reads the system configuration, loads the available
 * sensors and burette drives, loads the saved device assignments into two device groups, and then
 * runs the system validator. Initialize subscribes to device added, updated and deleted events,
 * then runs Configure, LoadAvailableDevices, LoadData and Validate as a Check chain, so each step
 * runs only after the previous one succeeded and the first failure stops the rest. Each device
 * event sends one ChangeDevicesCommand built from both groups and then validates again. A failed
 * device load shows the reload button and disables both groups, and the reload command repeats
 * only the available-devices load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CSharpFunctionalExtensions;
using Castle.Core.Logging;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Engine.ViewModels;
using NorreRo.TCC.Screens.SystemScreen.Events;
using NorreRo.TCC.Screens.SystemScreen.Extensions;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Commands;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemConfiguration;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemDetails;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemDevices;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Validators;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.TCC.Screens.SystemScreen.ViewModels
{
    public class SystemDetailsViewModel : HubValidableModel
    {
        private readonly ISystemDetailsValidator _validator;
        private readonly IAnyEventSubscriptionManager _subscriptionManager;
        private readonly IRequestCourier _courier;
        private readonly DevicesGroupViewModel _sensorsVm;
        private readonly DevicesGroupViewModel _buretteDrivesVm;

        /// <summary>
        /// Last value returned by the validator. It starts false, so IsValid stays false until a
        /// validation succeeds with true.
        /// </summary>
        private bool _isValid;
        private bool _isReloadButtonVisible;

        private ICommand _reloadDevicesCommand;
        
        private bool _isDisposed;
        /// <summary>
        /// Set only from the configuration in Configure, and it raises no property change
        /// notification.
        /// </summary>
        public bool ShowBuretteDrives { get; set; }
        public SystemDetailsViewModel(SystemScreenTranslations translations,
                                    ISystemDetailsValidator validator,
                                    IAnyEventSubscriptionManager subscriptionManager,
                                    IRequestCourier courier,
                                    ILogger logger,
                                    IAnyEventDispatcher dispatcher)
            : base(logger, translations)
        {
            _validator = validator ?? throw new ArgumentNullException(nameof(validator));
            _subscriptionManager = subscriptionManager ?? throw new ArgumentNullException(nameof(subscriptionManager));
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            // Both groups are created and owned here and are disposed in Dispose.
            _sensorsVm = new DevicesGroupViewModel(ComponentType.DSens, logger, dispatcher, subscriptionManager, translations);
            _buretteDrivesVm = new DevicesGroupViewModel(ComponentType.BuretteDrive, logger, dispatcher, subscriptionManager, translations);

            Sensors = new ViewModelPropertyEx<DevicesGroupViewModel>(_sensorsVm, e => true, translations);
            BuretteDrives = new ViewModelPropertyEx<DevicesGroupViewModel>(_buretteDrivesVm, e => true, translations);
        }
        
        public ViewModelPropertyEx<DevicesGroupViewModel> Sensors { get; }

        public ViewModelPropertyEx<DevicesGroupViewModel> BuretteDrives { get; }

        /// <summary>
        /// Both the base state and the last validator result must be true.
        /// </summary>
        public override bool IsValid => base.IsValid && _isValid;
        
        public bool IsBusy { get => _isBusy; set { _isBusy = value; RaisePropertyChanged(nameof(IsBusy)); } }
        /// <summary>
        /// Starts true so the screen shows busy from construction until Initialize finishes.
        /// </summary>
        private bool _isBusy = true;

        public bool IsReloadButtonVisible
        {
            get => _isReloadButtonVisible;
            set { _isReloadButtonVisible = value; RaisePropertyChanged(nameof(IsReloadButtonVisible)); }
        }

        /// <summary>
        /// Created lazily on first access and reused after that.
        /// </summary>
        public ICommand ReloadDevicesCommand => 
            _reloadDevicesCommand ?? (_reloadDevicesCommand = new RelayAsyncCommand(ExecuteReloadDevices));

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // Subscriptions are made before loading and are removed in Dispose.
            _subscriptionManager.Subscribe<DeviceAddedEvent>(this, OnDeviceAddedEvent);
            _subscriptionManager.Subscribe<DeviceUpdatedEvent>(this, OnDeviceUpdatedEvent);
            _subscriptionManager.Subscribe<DeviceDeletedEvent>(this, OnDeviceDeletedEvent);
            
            await Configure(cancellationToken)
                .Check(_ => LoadAvailableDevices(cancellationToken))
                .Check(_ => LoadData(cancellationToken))
                .Check(_ => Validate(cancellationToken))
                .ConfigureAwait(false);
            // The chain's result is not checked, so busy is cleared after a failed step too, but
            // an exception thrown by the chain skips this line.
            IsBusy = false;
        }

        /// <summary>
        /// The command carries both groups' current selections, and validation runs only if the
        /// command succeeds.
        /// </summary>
        public Task OnDeviceChanged(CancellationToken cancellationToken)
        {
            return _courier.Send(new ChangeDevicesCommand(GetSaveDeviceDtos()), cancellationToken)
                .Check(_ => Validate(cancellationToken));
        }

        /// <summary>
        /// Union merges the two lists and drops duplicates, and only devices with a positive Id are
        /// sent. For example, drives with Ids 3 and 0 plus a sensor with Id 5 give two DTOs, for 3
        /// and 5. Each remaining device needs a selected item, because its serial number and model
        /// are read from it.
        /// </summary>
        private IReadOnlyCollection<SaveDeviceDto> GetSaveDeviceDtos()
        {
            return BuretteDrives.Value.Devices
                .Union(Sensors.Value.Devices)
                .Where(d => d.Id > 0)
                .Select(d => new SaveDeviceDto(d.Id, d.ComponentType, d.SelectedItem.Value.SerialNumber, d.SelectedItem.Value.Model))
                .ToReadOnlyCollection();
        }

        /// <summary>
        /// On success the validator's boolean is stored in _isValid and the value is reduced to
        /// Unit. On failure _isValid keeps its previous value.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> Validate(CancellationToken cancellationToken)
        {
            var result = await _validator
                .Validate(cancellationToken)
                .Tap(isValid => _isValid = isValid)
                .AsUnit()
                .ConfigureAwait(false);
            return result;
        }

        private async Task<Result<Unit, IValidationState>> Configure(CancellationToken cancellationToken)
        {
            // Errors are registered through RegisterNotifiedResult here, while the device loads
            // append theirs with AppendNotifiedResult.
            var result = await _courier.Send(new GetSystemConfigurationQuery(), cancellationToken)
                .TapError(RegisterNotifiedResult)
                .Tap(res => { ShowBuretteDrives = res.ShowBuretteDrives; })
                .AsUnit()
                .ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Shared by Initialize and the reload command. A failure adds its notification and
        /// switches to the failed state, and a success fills both groups' available device lists.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> LoadAvailableDevices(CancellationToken cancellationToken)
        {
            var result = await _courier
                .Send(new GetSystemDevicesQuery(), cancellationToken)
                .TapError(validationResult =>
                {
                    AppendNotifiedResult(validationResult);
                    OnLoadFailed();
                })
                .Tap(OnLoadSucceeded)
                .AsUnit()
                .ConfigureAwait(true);
            return result;
        }

        /// <summary>
        /// Gives both groups their saved assignments. A failure is handled the same way as a failed
        /// device load.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> LoadData(CancellationToken cancellationToken)
        {
            var result = await _courier
                .Send(new GetSystemDetailsQuery(), cancellationToken)
                .TapError(validationResult =>
                {
                    AppendNotifiedResult(validationResult);
                    OnLoadFailed();
                })
                .Tap(OnDataLoadSucceeded)
                .AsUnit()
                .ConfigureAwait(true);
            return result;
        }

        /// <summary>
        /// All three handlers ignore the event's contents and resend the full set of devices.
        /// </summary>
        private Task OnDeviceAddedEvent(DeviceAddedEvent @event, CancellationToken token)
        {
            return OnDeviceChanged(token);
        }

        private Task OnDeviceUpdatedEvent(DeviceUpdatedEvent @event, CancellationToken token)
        {
            return OnDeviceChanged(token);
        }

        private Task OnDeviceDeletedEvent(DeviceDeletedEvent @event, CancellationToken token)
        {
            return OnDeviceChanged(token);
        }

        private async Task ExecuteReloadDevices()
        {
            // Runs without cancellation and repeats neither the saved-data load nor validation.
            await LoadAvailableDevices(CancellationToken.None).ConfigureAwait(false);
        }

        private void LoadAvailableSensors(SystemDevicesResponse response)
        {
            // Each group gets its own device list and the limit taken from its own response.
            _sensorsVm.LoadAvailableDevices(response.ToAvailableDevices(), response.Limit);
        }

        private void LoadAvailableBuretteDrives(SystemDevicesResponse response)
        {
            _buretteDrivesVm.LoadAvailableDevices(response.ToAvailableDevices(), response.Limit);
        }

        private Task OnLoadSucceeded(GetSystemDevicesResponse response)
        {
            IsReloadButtonVisible = false;

            // Clears notifications from an earlier failed load before the new data is shown.
            ClearManualNotifications();
            
            LoadAvailableSensors(response.Sensors);
           
            // The sensor group is enabled only when at least one sensor is available. For example,
            // a count of 0 leaves it disabled.
            Sensors.IsEnabled = response.Sensors.Devices.Count > 0;
            
            // With no burette drive response the drive group is left as it was, including its
            // enabled state.
            if (response.BuretteDrives != null)
            {
                LoadAvailableBuretteDrives(response.BuretteDrives);
                BuretteDrives.IsEnabled = response.BuretteDrives.Devices.Count > 0;
            }
            
            return Task.CompletedTask;
        }

        private Task OnDataLoadSucceeded(SystemDevicesDetailsResponse response)
        {
            _sensorsVm.Init(response.DSenses);
            _buretteDrivesVm.Init(response.BuretteDrives);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows the reload button and disables both groups so no selection can be made without
        /// device data.
        /// </summary>
        private Task OnLoadFailed()
        {
            IsReloadButtonVisible = true;
            Sensors.IsEnabled = false;
            BuretteDrives.IsEnabled = false;
            return Task.CompletedTask;
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes the cleanup run only once, while the base Dispose is still called on
            // every call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Unsubscribing first stops device events from sending further commands while
                    // the groups are being disposed.
                    _subscriptionManager.UnsubscribeAllSubscriptions(this);
                    _sensorsVm.Dispose();
                    _buretteDrivesVm.Dispose();
                    Sensors.Dispose();
                    BuretteDrives.Dispose();
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
