/*
 * Wizard step that confirms the system setup, loads its device information, and is valid only
 * while the system validator reports success. Initialize sets up the two child view models,
 * validates, and loads devices only if validation passes. It then subscribes to device add, update
 * and delete events so that validation runs again. Accept saves the system using the titrator
 * info, if there is any. Dispose removes the subscriptions and disposes the children.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels;
using NorreRo.Common.Application.Titrators.Devices.Dtos;
using NorreRo.CommonUi.Titrators;
using NorreRo.CommonUi.Titrators.Extensions;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.TCC.Screens.SystemScreen.Events;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Commands;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Dtos;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Queries.GetSystemDevices;
using PRIRONOR.Certificates.TCC.Application.SystemInfo.Validators;
using PRIRONOR.WPF.MVVM;
using SystemInfoViewModel = NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels.SystemInfoViewModel;


namespace NorreRo.TCC.Screens.SystemScreen.ViewModels
{
    public class SystemScreenViewModel : HubValidableWizardViewModel, IDeviceInfoObserver
    {
        // ctor
        public SystemScreenViewModel(ILogger logger,
                                     IRequestCourier courier,
                                     SystemScreenTranslations translation,
                                     IAnyEventSubscriptionManager subscriptionManager,
                                     ISystemDevicesValidator systemValidator,
                                     ISystemScreenViewModelFactory factory) :
                                        base(logger, translation)
        {
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _subscriptionManager = subscriptionManager ?? throw new ArgumentNullException(nameof(subscriptionManager));
            _validator = systemValidator ?? throw new ArgumentNullException(nameof(systemValidator));

            DetailsViewModel = factory.CreateDetails();
            // Passing this registers the screen as the observer that device info models call back
            // into.
            InfoViewModel = factory.CreateInfo(this);
        }

        // view models
        public SystemDetailsViewModel DetailsViewModel { get; }
        public SystemInfoViewModel InfoViewModel { get; }

        // commands
        public RelayAsyncCommand GetInformationCommand =>
            _showDeviceTestCommand ?? (_showDeviceTestCommand = new RelayAsyncCommand(
                () => GetInformationAsync(default),
                () => DetailsViewModel.IsValid));

        /// <summary>
        /// All four must hold; _isValid starts false and changes only through Validate.
        /// </summary>
        public override bool IsValid => base.IsValid &&
                                        _isValid &&
                                        DetailsViewModel.IsValid &&
                                        InfoViewModel.IsValid;

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // The children are added as notifiables before they initialize, so any state changes
            // during their initialization reach this screen.
            AddNotifiables(DetailsViewModel, InfoViewModel);

            await DetailsViewModel.Initialize(cancellationToken).ConfigureAwait(continueOnCapturedContext: true);
            await InfoViewModel.Initialize(cancellationToken).ConfigureAwait(continueOnCapturedContext: true);

            // On first load, device information is loaded only when the system validates. On
            // failure, the screen stays invalid and shows no devices until GetInformationCommand
            // succeeds.
            if (await Validate(cancellationToken).ConfigureAwait(continueOnCapturedContext: true))
            {
                await InfoViewModel.LoadDevicesInformation(cancellationToken).ConfigureAwait(continueOnCapturedContext: true);
            }

            // Subscriptions start only after the initial validation and load have finished.
            SubscribeEvents();

            await base.Initialize(cancellationToken).ConfigureAwait(continueOnCapturedContext: true);
        }

        /// <summary>
        /// Changes to individual devices need no reaction here.
        /// </summary>
        public Task DeviceInformationChanged(DeviceInfoModel observable)
        {
            return Task.CompletedTask;
        }

        protected async Task GetInformationAsync(CancellationToken cancellationToken)
        {
            // Each Tap runs only if the confirm command returns a success result. Devices are
            // reloaded first, then validated, and a failed command skips both steps.
            await _courier.Send(new ConfirmSystemCommand(), cancellationToken)
                .Tap(_ => InfoViewModel.LoadDevicesInformation(cancellationToken))
                .Tap(_ => Validate(cancellationToken))
                .ConfigureAwait(continueOnCapturedContext: false);
        }

        private void SubscribeEvents()
        {
            // Device events trigger validation only; the displayed device list is not reloaded
            // here.
            _subscriptionManager.Subscribe<DeviceAddedEvent>(
                this,
                (e, ct) => Validate(ct));

            _subscriptionManager.Subscribe<DeviceUpdatedEvent>(
                this,
                (e, ct) => Validate(ct));

            _subscriptionManager.Subscribe<DeviceDeletedEvent>(
                this,
                (e, ct) => Validate(ct));
        }

        /// <summary>
        /// _isValid is set only when the validator returns success. On a failed result the previous
        /// value is kept and returned.
        /// </summary>
        private async Task<bool> Validate(CancellationToken cancellationToken)
        {
            await _validator
                .Validate(cancellationToken)
                .Tap(isSystemCreated => _isValid = isSystemCreated)
                .ConfigureAwait(continueOnCapturedContext: false);

            return _isValid;
        }

        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            // If no titrator info is found, the null-conditional sends null to SaveSystemCommand.
            var saveCommandResult = await _courier
                .Send(new SaveSystemCommand(InfoViewModel.TryGetTitratorInfo()?.ToDto()), cancellationToken)
                .ConfigureAwait(continueOnCapturedContext: true);

            // Only the success flag is passed on; the error from the result is not used here.
            return saveCommandResult.IsSuccess;
        }

        protected override Task Init(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        protected override void Dispose(bool disposing)
        {
            // The guard makes unsubscribing and disposing the children happen once, even when
            // Dispose is called again.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _subscriptionManager.UnsubscribeAllSubscriptions(this);
                    DetailsViewModel.Dispose();
                    InfoViewModel.Dispose();
                }

                _isDisposed = true;
            }

            // The base class is disposed on every call, also when this instance was already
            // disposed.
            base.Dispose(disposing);
        }

        // private fields
        private readonly IRequestCourier _courier;
        private readonly IAnyEventSubscriptionManager _subscriptionManager;
        private readonly ISystemDevicesValidator _validator;

        /// <summary>
        /// GetInformationCommand creates this field on first access. The command runs
        /// GetInformationAsync with no cancellation token and is enabled only while
        /// DetailsViewModel is valid.
        /// </summary>
        private RelayAsyncCommand _showDeviceTestCommand;

        private bool _isValid;
        private bool _isDisposed;
    }
}
