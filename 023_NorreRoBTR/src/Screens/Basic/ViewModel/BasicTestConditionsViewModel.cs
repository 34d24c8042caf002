/*
 * Shows five yes/no test conditions for one device as view-model properties and keeps them in step
 * with stored data through a request courier. Initialize reads the device id from the workflow
 * state, loads the stored conditions with a query, and only then hooks every property's
 * BeforeChange to one handler. That handler asks for confirmation before a stage is skipped,
 * validates a candidate built from all five values, sends it as a command and reloads the stored
 * state. A reading-confirmed event for the same device locks the conditions of the stage it
 * belongs to. Save sends nothing and only reports whether the model is currently valid.
 */
using Castle.Core.Logging;
using NorreRo.BTR.Workflow.Tests;
using NorreRo.Common.Application;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using MediatR;
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Commands;
using PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;
using PRIRONOR.Certificates.BTR.Domain.BasicTest.Events;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Extensions;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.BTR.Screens.Basic.ViewModel
{
    public class BasicTestConditionsViewModel : HubValidableModel, IScreenElement
    {
        /// <summary>
        /// Shared instance passed for the dialog's three text arguments other than the message.
        /// </summary>
        private static readonly IChangeableString Empty = ChangeableString.Create("");

        /// <summary>
        /// Stays at its default until Initialize runs; it picks the device both for the query and
        /// for filtering reading events.
        /// </summary>
        private DeviceId _deviceId;
        private readonly IDataValidator _dataValidator;
        private readonly IRequestCourier _courier;
        private readonly IWorkflowStateHook _workflowStateHook;
        private readonly IApplicationEventSubscriptionManager _subscriptionManager;
        private readonly IDialogService _dialogService;
        private readonly BasicTranslations _translations;

        private bool _disposed;

        public ViewModelPropertyEx<bool> SkipAsFound { get; }
        public ViewModelPropertyEx<bool> SkipAsLeft { get; }
        public ViewModelPropertyEx<bool> MalfunctioningDevice { get; }
        public ViewModelPropertyEx<bool> AdjustmentsMade { get; }
        public ViewModelPropertyEx<bool> UsePercentError { get; }
        /// <summary>
        /// Set only when the query succeeds, so a failed load leaves the previous value, false at
        /// first.
        /// </summary>
        public bool DisplayPercentErrorAvailable { get; private set; }

        public BasicTestConditionsViewModel(ILogger logger,
            IDataValidator dataValidator,
            IRequestCourier courier,
            IWorkflowStateHook workflowStateHook,
            IApplicationEventSubscriptionManager subscriptionManager,
            IDialogService dialogService,
            BasicTranslations translations) : base(logger, translations)
        {
            _dataValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _workflowStateHook = workflowStateHook ?? throw new ArgumentNullException(nameof(workflowStateHook));
            _subscriptionManager = subscriptionManager ?? throw new ArgumentNullException(nameof(subscriptionManager));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));

            SkipAsFound = new ViewModelPropertyEx<bool>(nameof(SkipAsFound), _translations);
            SkipAsLeft = new ViewModelPropertyEx<bool>(nameof(SkipAsLeft), _translations);
            UsePercentError = new ViewModelPropertyEx<bool>(nameof(UsePercentError), _translations);
            MalfunctioningDevice = new ViewModelPropertyEx<bool>(nameof(MalfunctioningDevice), _translations);
            AdjustmentsMade = new ViewModelPropertyEx<bool>(nameof(AdjustmentsMade), _translations);

            // The two calls together register all five properties.
            AddNotifiables(SkipAsFound, SkipAsLeft, AdjustmentsMade, MalfunctioningDevice);
            AddNotifiables(UsePercentError);
        }

        public override async Task Initialize(CancellationToken cancellationToken)
        {
            _subscriptionManager.Subscribe<BasicTestReadingConfirmedEvent>(this, OnReadingConfirmedHandler);

            // Must come before SendQuery, which builds its query from _deviceId.
            _deviceId = _workflowStateHook.GetState<DeviceTestWorkflowState>().DeviceId;

            (await SendQuery(cancellationToken).ConfigureAwait(false))
                .TapError(RegisterNotifiedResult)
                .Finally(_ =>
                {
                    // Finally runs on success and on failure, so the handlers are wired after the
                    // first load whatever its outcome.
                    SkipAsFound.BeforeChange += TestConditionsBeforeChangeHandler;
                    SkipAsLeft.BeforeChange += TestConditionsBeforeChangeHandler;
                    MalfunctioningDevice.BeforeChange += TestConditionsBeforeChangeHandler;
                    AdjustmentsMade.BeforeChange += TestConditionsBeforeChangeHandler;
                    UsePercentError.BeforeChange += TestConditionsBeforeChangeHandler;

                    // Ties the translated percent-error message to the predicate !x on
                    // UsePercentError; RefreshNotifications then evaluates it against the value
                    // just loaded.
                    UsePercentError.NotifyMust(x => !x, ChangeableString.Create(_translations, x => x.PercentErrorMessage));
                    RefreshNotifications();
                });
        }

        /// <summary>
        /// Locks are only ever added here, never removed; SetReadOnly is the only code that clears
        /// them.
        /// </summary>
        private Task OnReadingConfirmedHandler(BasicTestReadingConfirmedEvent evt, CancellationToken cancellationToken)
        {
            // Events for other devices are ignored.
            if (_deviceId != evt.DeviceId)
            {
                return Task.CompletedTask;
            }

            // Example: a confirmed AsFound reading makes SkipAsFound and MalfunctioningDevice
            // read-only, an AsLeft reading locks only SkipAsLeft, and any other stage changes
            // nothing.
            switch (evt.ReadingId.PointId.TestId.Stage)
            {
                case CertificateStage.AsFound:
                    SkipAsFound.IsReadonly = MalfunctioningDevice.IsReadonly = true;
                    break;

                case CertificateStage.AsLeft:
                    SkipAsLeft.IsReadonly = true;
                    break;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Loads the stored conditions for _deviceId and registers the result on every property,
        /// including a failed one. Initialize passes Load|Revert, while the reload after a save
        /// passes only Revert. AsUnit drops the loaded values from the returned result.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> SendQuery(CancellationToken cancellationToken, ValueChangeEvents events = ValueChangeEvents.Load | ValueChangeEvents.Revert)
        {
            return (await _courier.Send(new GetDeviceTestConditionsQuery(_deviceId), cancellationToken).ConfigureAwait(false))
                .TapError(RegisterNotifiedResult) 
                .Finally(setup =>
                {
                    SkipAsFound.RegisterValidatedResult(setup, x => x.SkipAsFound, events);
                    MalfunctioningDevice.RegisterValidatedResult(setup, x => x.MalfunctioningDevice, events);
                    SkipAsLeft.RegisterValidatedResult(setup, x => x.SkipAsLeft, events);
                    AdjustmentsMade.RegisterValidatedResult(setup, x => x.AdjustmentsMade, events);
                    // The stored field DisplayPercentError feeds the UsePercentError property.
                    UsePercentError.RegisterValidatedResult(setup, x => x.DisplayPercentError, events);

                    if (setup.IsSuccess)
                    {
                        DisplayPercentErrorAvailable = setup.Value.DisplayPercentErrorAvailable;
                    }
                })
                .AsUnit();
        }

        /// <summary>
        /// Returns true only when both the candidate check and the base model's own validation
        /// pass.
        /// </summary>
        public async Task<bool> ValidateDataAsync(BasicTestConditionsCandidate candidate, CancellationToken cancellationToken)
        {
            // The validator's result is registered on every property, so each one can show its
            // part of a failure.
            var result = (await _dataValidator.ValidateAsync(candidate, cancellationToken).ConfigureAwait(false)).Finally(res => {
                SkipAsFound.RegisterValidatedResult(res);
                MalfunctioningDevice.RegisterValidatedResult(res);
                SkipAsLeft.RegisterValidatedResult(res);
                AdjustmentsMade.RegisterValidatedResult(res);
                UsePercentError.RegisterValidatedResult(res);
            });

            // The non-short-circuit & makes the base validation run, and its result get
            // registered, even when the candidate already failed.
            return result.IsSuccess & await base.ValidateDataAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// The command result is only registered on the properties, so errors raised while saving
        /// are shown there. It does not decide whether the caller reloads afterwards.
        /// </summary>
        private async Task SendCommand(BasicTestConditionsCandidate candidate, CancellationToken cancellationToken)
        {
            (await _courier.Send(new SetDeviceTestConditionsCommand(candidate), cancellationToken).ConfigureAwait(false)).Finally(res => {
                SkipAsFound.RegisterValidatedResult(res);
                MalfunctioningDevice.RegisterValidatedResult(res);
                SkipAsLeft.RegisterValidatedResult(res);
                AdjustmentsMade.RegisterValidatedResult(res);
                UsePercentError.RegisterValidatedResult(res);
            });
        }

        /// <summary>
        /// Shared by all five properties; sender tells which one is changing and e.NewValue is the
        /// requested value.
        /// </summary>
        private async void TestConditionsBeforeChangeHandler(object sender, BeforeChangeEventArgs<bool> e)
        {
            if (sender == SkipAsFound)
            {
                // Only switching a skip on needs confirmation. Example: SkipAsFound goes false to
                // true and the user answers no, so CancelChange becomes true and no candidate is
                // built. Switching it off skips the dialog.
                e.CancelChange = e.NewValue && !_dialogService.ShowYesNoDialog(Empty, GetSkipStageMessage(CertificateStages.AsFound), Empty, Empty);
            }

            // This check is separate from the one above, but sender can match only one property,
            // so at most one dialog opens.
            if (sender == SkipAsLeft)
            {
                e.CancelChange = e.NewValue && !_dialogService.ShowYesNoDialog(Empty, GetSkipStageMessage(CertificateStages.AsLeft), Empty, Empty);
            }

            if (!e.CancelChange)
            {
                // The candidate holds the requested value for the property that raised the event
                // and the current value of each of the others, so validation always sees all five
                // conditions together.
                BasicTestConditionsCandidate candidate = new BasicTestConditionsCandidate
                {
                    SkipAsFound = (sender == SkipAsFound) ? e.NewValue : SkipAsFound,
                    SkipAsLeft = (sender == SkipAsLeft) ? e.NewValue : SkipAsLeft,
                    MalfunctioningDevice = (sender == MalfunctioningDevice) ? e.NewValue : MalfunctioningDevice,
                    AdjustmentsMade = (sender == AdjustmentsMade) ? e.NewValue : AdjustmentsMade,
                    UsePercentError = (sender == UsePercentError) ? e.NewValue : UsePercentError
                };

                // The stored conditions are updated only when the whole candidate passes
                // validation. The property reads CancelChange as soon as this async void handler
                // returns at its first await, so the pending change is cancelled up front; a saved
                // change reaches the panel through the reload below.
                e.CancelChange = true;
                // The default token means none of these calls can be cancelled.
                if ((await ValidateDataAsync(candidate, default(CancellationToken)).ConfigureAwait(false)))
                {
                    await SendCommand(candidate, default(CancellationToken)).ConfigureAwait(false);
                    // Reloading with Revert only is how a saved value shows up on the properties.
                    await SendQuery(default(CancellationToken), ValueChangeEvents.Revert).ConfigureAwait(false);
                }
                else
                {
                    e.CancelChange = true;
                }
            }
        }

        /// <summary>
        /// Setting false also clears the locks that OnReadingConfirmedHandler placed after a
        /// confirmed reading.
        /// </summary>
        public void SetReadOnly(bool readOnly)
        {
            SkipAsFound.IsReadonly = SkipAsLeft.IsReadonly = UsePercentError.IsReadonly = MalfunctioningDevice.IsReadonly = AdjustmentsMade.IsReadonly = readOnly;
        }

        /// <summary>
        /// The stage is placed into the translated SkipStageMessage by its own translated name. Any
        /// stage other than AsFound or AsLeft throws, and because the switch sits inside the lambda
        /// the exception comes when the text is built.
        /// </summary>
        private IChangeableString GetSkipStageMessage(CertificateStages stage)
        {
            return ChangeableString.Create(_translations, x => string.Format(CultureInfo.CurrentCulture, x.SkipStageMessage,
                stage switch
                {
                    CertificateStages.AsFound => x.AsFound,
                    CertificateStages.AsLeft => x.AsLeft,
                    _ => throw new InvalidOperationException($"Can be {nameof(CertificateStages.AsFound)} or {nameof(CertificateStages.AsLeft)} only")
                })
            );
        }

        /// <summary>
        /// Nothing is sent here, because each accepted change was already saved by the BeforeChange
        /// handler. The result is just IsValid.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(IsValid);
        }

        #region IDisposableimplementation
        protected override void Dispose(bool disposing)
        {
            // The flag makes a second disposing call skip the unsubscribing, while base.Dispose
            // still runs on every call.
            if (!_disposed)
            {
                if (disposing) // release of managed resources
                {
                    // Drops the reading-confirmed subscription made in Initialize, so the handler
                    // no longer reaches this instance.
                    _subscriptionManager.UnsubscribeAllSubscriptions(this);

                    RemoveNotifiables(UsePercentError);

                    SkipAsFound.BeforeChange -= TestConditionsBeforeChangeHandler;
                    SkipAsLeft.BeforeChange -= TestConditionsBeforeChangeHandler;
                    UsePercentError.BeforeChange -= TestConditionsBeforeChangeHandler;
                    MalfunctioningDevice.BeforeChange -= TestConditionsBeforeChangeHandler;
                    AdjustmentsMade.BeforeChange -= TestConditionsBeforeChangeHandler;
                    UsePercentError.BeforeChange -= TestConditionsBeforeChangeHandler;

                    _disposed = true;
                }
            }

            base.Dispose(disposing);
        } 
        #endregion
    }
}
