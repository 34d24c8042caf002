/*
 * Runs the setup screen of a repeatability test. Title, test load, tare, tare-vessel id, vessel
 * description and smallest net weight are each held in a change-tracked, validated property.
 * Initialize subscribes to the test's events, takes the test id from the workflow state, loads the
 * unit of measure and the stored setup through the mediator, and fills the properties without
 * firing their change handlers. It then adds the capacity rules that need the device maximum. User
 * edits are sent as mediator commands, and events for the same test id write values and lock state
 * back into the properties. Save and Dispose remove the subscriptions.
 */
namespace NorreRo.EP.Screens.Repeatability.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using NorreRo.Common.Application.TestLoad.Queries;
    using Castle.Core.Logging;
    using CommonUi.ScreenElements.General;
    using CommonUi.ScreenElements.TestLoad;
    using CSharpFunctionalExtensions;
    using MediatR;
    using PRIRONOR.Certificates.DDD.Core;
    using PRIRONOR.Certificates.EP.Application.Repeatability.Queries;
    using PRIRONOR.Certificates.EP.Storage.Application.Repeatability;
    using PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events;
    using PRIRONOR.Certificates.Shared;
    using PRIRONOR.Certificates.Shared.Application.Common.Commands;
    using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
    using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
    using PRIRONOR.Certificates.Shared.Application.Repeatability.Events;
    using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
    using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
    using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
    using PRIRONOR.Certificates.Shared.Enums;
    using PRIRONOR.Certificates.Shared.Types;
    using PRIRONOR.TD.Contracts.Devices.Enums;
    using PRIRONOR.Translations;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;
    using PRIRONOR.WPF.MVVM.Validators;
    using Engine.Extensions;
    using Engine.Integration;
    using Engine.ViewModels;
    using Engine.Workflow.Screen;
    using ChangeableString = PRIRONOR.WPF.MVVM.ChangeableString;

    /// <summary>
    /// Lifetime is Initialize, then edits and events, then Save and Dispose; _testId, _testPointId
    /// and _testLoadCommand are only assigned in Initialize, so the handlers and commands depend on
    /// it having run.
    /// </summary>
    public class RepeatabilityTestSetupViewModel : HubValidableModel, IScreenElement
    {
        /// <summary>
        /// Makes Dispose idempotent, so handlers are detached and TestLoad is disposed only once
        /// even if Dispose is called again.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Every event handler compares incoming ids against this value; OnTestSeparated replaces
        /// it, after which only events for the new test id get through.
        /// </summary>
        private TestId _testId;
        /// <summary>
        /// Always point 1 of the test, built in Initialize and handed to TestLoad; OnTestSeparated
        /// does not update it, only _testId.
        /// </summary>
        private TestPointId _testPointId;
        private readonly IMediator _mediator;
        private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;
        private readonly IWorkflowStateHook _stateHook;
        private readonly RepeatabilityTranslations _translations;
        /// <summary>
        /// Taken from the setup query; OnTitleChanged reopens the title for editing only while this
        /// is TestState.Active.
        /// </summary>
        private TestState _state;
        /// <summary>
        /// Screen-wide lock flag set by SetReadonly and cleared by OnLoadUnlocked; while it is true
        /// OnReadingChanged returns at once, so a burst of readings triggers the lock and its
        /// commands only once.
        /// </summary>
        private bool IsReadonly { get; set; }
        public ViewModelProperty<string> TestTitle { get; }
        public NumericViewModelProperty<decimal> Tare { get; }
        public NumericViewModelProperty<decimal> SmallestNetWeight { get; }
        public ViewModelProperty<string> TareVesselID { get; }
        public ViewModelProperty<string> VesselDescription { get; }
        /// <summary>
        /// The same command instance is passed to TestLoad.Initialize and updated by
        /// TareOnAfterChange, so load commands sent through TestLoad carry the most recent tare.
        /// </summary>
        private SetRepeatabilityTestLoadCommand<AuditableRepeatabilityTestLoadCandidate> _testLoadCommand;
        public MassUnitOfMeasure UnitOfMeasure { get; private set; }
        public ITestLoadViewModel<AuditableRepeatabilityTestLoadCandidate> TestLoad { get; }
        public ViewModelProperty<bool> CanBeRestarted { get; }

        public RepeatabilityTestSetupViewModel(
            ILogger logger,
            RepeatabilityTranslations translations,
            IMediator mediator,
            IAnyEventSubscriptionManager subscriptionManager,
            IWorkflowStateHook stateHook,
            ITestLoadViewModel<AuditableRepeatabilityTestLoadCandidate> testLoadViewModel) :
            base(logger, translations)
        {
            this.TestTitle = new ViewModelProperty<string>(ViewModelPropertyOptions.TrackChanges);

            // Tare is clipped only at its minimum; larger values are kept and left to the capacity
            // rule added in Initialize, which reports them as errors instead of changing them.
            this.Tare = new NumericViewModelProperty<decimal>(ViewModelPropertyOptions.TrackChanges)
            {
                ClipValueToMinMax = false,
                ClipValueToMin = true,
                ClipValueToMax = false
            };

            // No clipping at all, so out-of-range entries reach the Must rules added in Initialize
            // (at most the device capacity, at least Minimum) and show up as validation errors.
            this.SmallestNetWeight =
                new NumericViewModelProperty<decimal>(ViewModelPropertyOptions.TrackChanges)
                {
                    ClipValueToMinMax = false,
                    ClipValueToMin = false,
                    ClipValueToMax = false
                };
            this.TareVesselID = new ViewModelProperty<string>(ViewModelPropertyOptions.TrackChanges);
            this.VesselDescription = new ViewModelProperty<string>(ViewModelPropertyOptions.TrackChanges);
            this.CanBeRestarted =
                new ViewModelProperty<bool>(true, ViewModelPropertyOptions.TrackChanges);
            this._translations = translations ?? throw new ArgumentNullException(nameof(translations));
            this._mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            this._eventSubscriptionManager = subscriptionManager ?? throw new ArgumentNullException(nameof(subscriptionManager));
            this._stateHook = stateHook ?? throw new ArgumentNullException(nameof(stateHook));
            this.TestLoad = testLoadViewModel ?? throw new ArgumentNullException(nameof(testLoadViewModel));
            // The load is clipped like Tare: raised to its minimum, never cut down to its maximum.
            TestLoad.ToolTip = ChangeableString.Create(translations, x => x.TestLoadHint);
            TestLoad.ClipValueToMin = true;
            TestLoad.ClipValueToMax = false;
            TestLoad.ClipValueToMinMax = false;
            TestLoad.AddTranslations(translations);
            
            // The length limit applies only to a title with visible text; an empty or whitespace
            // title passes validation.
            this.TestTitle
                .When(x => !string.IsNullOrWhiteSpace(x))
                .NotLongerThan(
                    50,
                    ChangeableString.Create(this._translations, x => x.TestTitleToLong),
                    OnErrorBehavior.SkipValidationChain);
            this.SmallestNetWeight.NotNull(
                ChangeableString.Create(this._translations, x => x.SmallestNetWeightIsRequired),
                OnErrorBehavior.SkipValidationChain);

            // Only a warning: any non-zero tare raises it (null counts as 0), telling the user the
            // tare does not feed the calculations, but it does not block the screen.
            this.Tare.Notify()
                .Must(x => x.GetValueOrDefault() == 0m,
                    ChangeableString.Create(this._translations, x => x.TareValueIsNotUsedForCalculations),
                    NotificationSeverity.Warning);
            // Three chained rules: with a non-zero tare the id must be at most 25 characters and
            // must be present; any non-blank id needs a tare above 0. Example: tare 5 and empty id
            // gives TareVesselIDRequired; tare 0 and id "V1" skips the first two checks and fails
            // TareVesselIDRequiresTare.
            this.TareVesselID
                .When(x => this.Tare.Value != null && this.Tare.Value != 0m)
                .NotLongerThan(
                    25,
                    ChangeableString.Create(this._translations, x => x.TareVesselIDToLong),
                    OnErrorBehavior.SkipValidationChain)
                .When(x => this.Tare.Value != null && this.Tare.Value != 0m)
                .Must(
                    x => !string.IsNullOrWhiteSpace(x),
                    ChangeableString.Create(this._translations, x => x.TareVesselIDRequired),
                    OnErrorBehavior.SkipValidationChain)
                .When(x => !string.IsNullOrWhiteSpace(x))
                .Must(
                    x => this.Tare.Value != null && this.Tare.Value > 0m,
                    ChangeableString.Create(this._translations, x => x.TareVesselIDRequiresTare),
                    OnErrorBehavior.SkipValidationChain);
            // The id rules read Tare.Value, so without this the id error would stay stale when
            // only the tare is edited.
            this.TareVesselID.ValidateAfterChangeOf(this.Tare);
            // Same pattern as the vessel id with a 50-character limit, plus a last rule that a
            // non-blank description also needs a non-blank vessel id; tare 3, id empty,
            // description "Glass" fails VesselDescriptionRequiresVesselId.
            this.VesselDescription
                .When(x => this.Tare.Value != null && this.Tare.Value != 0m)
                .NotLongerThan(
                    50,
                    ChangeableString.Create(this._translations, x => x.VesselDescriptionToLong),
                    OnErrorBehavior.SkipValidationChain)
                .When(x => this.Tare.Value != null && this.Tare.Value != 0m)
                .Must(
                    x => !string.IsNullOrWhiteSpace(x),
                    ChangeableString.Create(this._translations, x => x.VesselDescriptionRequired),
                    OnErrorBehavior.SkipValidationChain)
                .When(x => !string.IsNullOrWhiteSpace(x))
                .Must(
                    x => this.Tare.Value != null && this.Tare.Value > 0m,
                    ChangeableString.Create(this._translations, x => x.VesselDescriptionRequiresTare),
                    OnErrorBehavior.SkipValidationChain)
                .When(x => !string.IsNullOrWhiteSpace(x))
                .Must(
                    x => !string.IsNullOrWhiteSpace(this.TareVesselID.Value),
                    ChangeableString.Create(this._translations, x => x.VesselDescriptionRequiresVesselId),
                    OnErrorBehavior.SkipValidationChain);
            // The description rules read both TareVesselID and Tare, so a change to either one
            // revalidates the description.
            this.VesselDescription.ValidateAfterChangeOf(this.TareVesselID);
            this.VesselDescription.ValidateAfterChangeOf(this.Tare);

            // Registers the six properties with the base model so their change notifications and
            // validation results are combined at screen level; Dispose removes the same six.
            this.AddNotifiables(this.TestTitle, this.TestLoad, this.Tare, this.TareVesselID, this.VesselDescription, this.SmallestNetWeight);
            this.AddValidables(this.TestTitle, this.TestLoad, this.Tare, this.TareVesselID, this.VesselDescription, this.SmallestNetWeight);

        }
        
        public override async Task Initialize(CancellationToken cancellationToken)
        {
            // Each subscription is registered with this view model as owner, so
            // UnsubscribeAllSubscriptions(this) in Save and Dispose removes all of them in one
            // call.
            this._eventSubscriptionManager
                .Subscribe<RepeatabilityTestSeparatedEvent>(
                    this,
                    this.OnTestSeparated);

            this._eventSubscriptionManager
                .Subscribe<RepeatabilityTestTitleChangedEvent>(
                    this,
                    this.OnTitleChanged);

            this._eventSubscriptionManager
                .Subscribe<RepeatabilityPointTareChangedEvent>(
                    this,
                    this.OnTareChanged);

            this._eventSubscriptionManager
                .Subscribe<RepeatabilityPointSmallestNetWeightChangedEvent>(
                    this,
                    this.OnSmallestNetWeightChanged);

            this._eventSubscriptionManager
                .Subscribe<RepeatabilityTestReadingChangedEvent>(
                    this,
                    this.OnReadingChanged);

            this._eventSubscriptionManager
                .Subscribe<EpRepeatabilityTestPointSetupLocked>(
                    this,
                    this.OnLoadLocked);

            this._eventSubscriptionManager
                .Subscribe<RepeatabilityPointTestSetupUnlockedEvent>(
                    this,
                    this.OnLoadUnlocked);

            // The workflow state is the only source of the test id; every later query, command and
            // event filter depends on it.
            var state = this._stateHook.GetState<TestWorkflowState<TestId>>();

            this._testId = state.TestId;
            // The setup works on a single point, number 1 of the current test.
            this._testPointId = TestPointId.Create(this._testId, 1).Value;

            // Loaded before TestLoad.Initialize, which receives it to display and convert the
            // load.
            this.UnitOfMeasure = (await this._mediator
                    .Send(
                        new GetWeighingDeviceUnitOfMeasureQuery(),
                        cancellationToken)
                    .ConfigureAwait(true))
                .Value;

            // One query returns title, state, source, load, tare, vessel and smallest net weight,
            // each with its own lock flag.
            var response = await this._mediator
                .Send(
                    new GetRepeatabilityTestSetupQuery()
                    {
                        Id = this._testId
                    },
                    cancellationToken)
                .ConfigureAwait(true);

            this._state = response.State;
            // Populated through a helper so the loaded title is not immediately sent back as a
            // SetRepeatabilityTestTitleCommand.
            this.SetupTitle(response.TestTitle);
            // The candidate starts with only the test id; its Tare is filled in later by
            // TareOnAfterChange.
            this._testLoadCommand = new SetRepeatabilityTestLoadCommand<AuditableRepeatabilityTestLoadCandidate>
            {
                TestLoad = new AuditableRepeatabilityTestLoadCandidate()
                {
                    TestId = this._testPointId.TestId
                }
            };
            // TestLoad gets the point, the unit, the shared command to send load changes, the
            // queries for the current load and the selected weight sets, and the event type that
            // reports load changes.
            await this.TestLoad.Initialize<RepeatabilityPointLoadChangedEvent>(
                this._testPointId, 
                this.UnitOfMeasure,
                this._testLoadCommand,
                new GetRepeatabilityTestLoadQuery(this._testPointId), 
                new GetSelectedWeightSetsQuery(),
                cancellationToken).ConfigureAwait(true);
            // TriggerValidation makes the loaded value pass through the load rules right away, so
            // an invalid stored load shows an error on open.
            this.TestLoad.SetTestLoad(response.TestLoad.Value, ValueChangeEvents.TriggerValidation);
            this.TestLoad.IsReadonly = response.TestLoad.Locked;
            // Weights can be changed only for an active test from a source other than Offline or
            // Project; an Active test with source Offline, for example, gets false.
            this.TestLoad.IsWeightChangeAvailable =
                response.State == TestState.Active &&
                response.Source != TestSource.Offline &&
                response.Source != TestSource.Project;
            // These helpers fill the properties with change handlers detached and apply the stored
            // lock flags.
            this.SetupTare(response.Tare);
            this.SetupSmallestNetWeight(response.SmallestNetWeight);
            this.SetupTareVessel(response.TareVessel);
            // Subscribed only after SetupTareVessel has filled the fields from the query result.
            this._eventSubscriptionManager
                .Subscribe<RepeatabilityPointTareVesselChangedEvent>(
                    this, 
                    this.UpdateTareVessel);

            // The capacity rules below are added here and not in the constructor because they need
            // this queried maximum.
            var maxCapacity = await this._mediator.Send(new GetDeviceMaxCapacityQuery(), cancellationToken)
                .ConfigureAwait(false);
            // Tare plus current load must not exceed capacity, with a null tare counted as 0.
            // Example: capacity 200, load 190: tare 10 gives 200 and passes, tare 15 gives 205 and
            // fails.
            this.Tare.Must(x => x.GetValueOrDefault() + (decimal) this.TestLoad.TestLoad.TestLoad <= (decimal) maxCapacity.Value,
                ChangeableString.Create(_translations, x => x.TestLoadExceedsMaxCapacity),
                OnErrorBehavior.SkipValidationChain);
            this.Tare.AddValidationTriggerSource(this.TestLoad);
            // SmallestNetWeight must be between its Minimum and the device capacity; with capacity
            // 200, 250 fails the first rule and SkipValidationChain stops the second from running.
            this.SmallestNetWeight.Must(x => x <= (decimal) maxCapacity.Value,
                    ChangeableString.Create(_translations, x => x.SmallestNetWeightExceedsMaxCapacity),
                    OnErrorBehavior.SkipValidationChain)
                .Must(x => x >= this.SmallestNetWeight.Minimum,
                    ChangeableString.Create(_translations, x => x.SmallestNetWeightMustBeGreaterThanZero),
                    OnErrorBehavior.SkipValidationChain);

            this.TestLoad.AddValidationTriggerSource(this.Tare);
        }

        /// <summary>
        /// Detach, InitialPopulate, reattach: the stored value becomes the initial value without
        /// reaching TestTitleAfterChange, which would send it back as a command.
        /// </summary>
        private void SetupTitle(Lockable<string> testTitle)
        {
            this.TestTitle.AfterChange -= this.TestTitleAfterChange;
            this.TestTitle.InitialPopulate(testTitle);
            this.TestTitle.AfterChange += this.TestTitleAfterChange;
        }

        /// <summary>
        /// Same detach and reattach so the loaded tare neither sends a
        /// SetRepeatabilityTestTareCommand nor overwrites the tare in the shared load command.
        /// </summary>
        private void SetupTare(Lockable<RangedNumeric?> tare)
        {
            this.Tare.AfterChange -= this.TareOnAfterChange;
            this.Tare.InitialPopulate(tare);
            this.Tare.AfterChange += this.TareOnAfterChange;
        }

        /// <summary>
        /// This property is hooked on BeforeChange, unlike the others, because its handler cancels
        /// the local change; see SmallestNetWeightOnBeforeChange.
        /// </summary>
        private void SetupSmallestNetWeight(Lockable<RangedNumeric?> initialValue)
        {
            this.SmallestNetWeight.BeforeChange -= this.SmallestNetWeightOnBeforeChange;
            this.SmallestNetWeight.InitialPopulate(initialValue);
            this.SmallestNetWeight.BeforeChange += this.SmallestNetWeightOnBeforeChange;
        }

        /// <summary>
        /// A null vessel leaves both fields at their defaults, but the lock flag is applied either
        /// way.
        /// </summary>
        private void SetupTareVessel(Lockable<TareVesselDto> initialValue)
        {
            var tareVessel = initialValue.Value;
            if (tareVessel != null)
            {
                this.TareVesselID.InitialPopulate(tareVessel.Id);
                this.VesselDescription.InitialPopulate(tareVessel.Desc);
            }
            this.TareVesselID.IsReadonly = initialValue.Locked;
            this.VesselDescription.IsReadonly = initialValue.Locked;
        }

        /// <summary>
        /// Async void because it is an event handler. The property reads CancelChange as soon as
        /// the handler returns at its await, so the cancel flag is set before the send.
        /// </summary>
        private async void SmallestNetWeightOnBeforeChange(object sender, BeforeChangeEventArgs<decimal?> e)
        {
            // The entered value is never applied locally; the change is cancelled before the
            // command is sent, and the field only updates when
            // RepeatabilityPointSmallestNetWeightChangedEvent comes back through
            // OnSmallestNetWeightChanged. If the command is rejected, the field keeps its old
            // value.
            e.CancelChange = true;
            // e.NewValue is sent as it is, including null, and no cancellation token is passed
            // because the event arguments carry none.
            await this._mediator.Send(
                    new SetRepeatabilityTestSmallestNetWeightCommand {
                        SmallestNetWeight = new RepeatabilityTestSmallestNetWeightCandidate
                        {
                            TestId = this._testId,
                            SmallestNetWeight = e.NewValue,
                        }
                    })
                .ConfigureAwait(true);
        }

        /// <summary>
        /// The current title is sent after every accepted change, so a value that fails the length
        /// rule is sent too.
        /// </summary>
        private async void TestTitleAfterChange(object sender, AfterChangeEventArgs e)
        {
            await this._mediator.Send(
                    new SetRepeatabilityTestTitleCommand()
                    {
                        TestTitle = new RepeatabilityTestTitleCandidate()
                        {
                            TestId = this._testId,
                            Title = this.TestTitle.Value
                        }
                    })
                .ConfigureAwait(true);
        }

        

        /// <summary>
        /// The shared load command is updated before the tare command is sent, so TestLoad's next
        /// load command carries the new tare even if the tare command is rejected.
        /// </summary>
        private async void TareOnAfterChange(object sender, AfterChangeEventArgs e)
        {
            this._testLoadCommand.TestLoad.Tare = this.Tare.AsNumeric();
            await this._mediator.Send(
                    new SetRepeatabilityTestTareCommand()
                    {
                        Tare = new RepeatabilityTestTareCandidate()
                        {
                            TestId = this._testId,
                            Tare = this.Tare.Value
                        }
                    })
                .ConfigureAwait(true);
        }

        /// <summary>
        /// When the current test is split off into a new one, later events are matched against the
        /// new test id; unrelated separations are ignored.
        /// </summary>
        private Task OnTestSeparated(RepeatabilityTestSeparatedEvent data, CancellationToken e)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }
            if (this._testId != data.OldTestId)
            {
                return Task.CompletedTask;
            }

            this._testId = data.Test.TestId;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Only events for the current test update the title; an empty title on an active test is
        /// made editable again, while a non-empty one leaves the read-only state unchanged.
        /// </summary>
        private Task OnTitleChanged(RepeatabilityTestTitleChangedEvent data, CancellationToken e)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }
            if (this._testId != data.TestId)
            {
                return Task.CompletedTask;
            }
            this.TestTitle.Populate(data.TestTitle, ValueChangeEvents.HandleChanges);
            if (string.IsNullOrWhiteSpace(data.TestTitle) && this._state == TestState.Active)
            {
                this.TestTitle.IsReadonly = false;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The tare comes back from the event with TriggerValidation, so the vessel rules and the
        /// capacity rule are rerun for the new value.
        /// </summary>
        private Task OnTareChanged(RepeatabilityPointTareChangedEvent data, CancellationToken e)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }
            if (this._testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }
            this.Tare.Populate(data.TareValue, ValueChangeEvents.TriggerValidation);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Matched on the test id of the point, not the point id itself; TargetPropertyChanged
        /// writes the value without going through BeforeChange, so it is not cancelled and re-sent.
        /// </summary>
        private Task OnSmallestNetWeightChanged(
            RepeatabilityPointSmallestNetWeightChangedEvent data, CancellationToken e)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (this._testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }

            this.SmallestNetWeight.Populate(data.SmallestNetWeight, ValueChangeEvents.TargetPropertyChanged);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Applies the lock flags from the event: weight changes are always switched off;
        /// TareLocked covers load, tare and both vessel fields, and title and smallest net weight
        /// have their own flags.
        /// </summary>
        private Task OnLoadLocked(EpRepeatabilityTestPointSetupLocked data, CancellationToken e)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (this._testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }

            this.TestLoad.IsWeightChangeAvailable = false;
            this.TestLoad.IsReadonly = data.TareLocked;
            this.Tare.IsReadonly = data.TareLocked;
            this.SmallestNetWeight.IsReadonly = data.SmallestNetWeightLocked;
            this.TareVesselID.IsReadonly = data.TareLocked;
            this.VesselDescription.IsReadonly = data.TareLocked;
            this.TestTitle.IsReadonly = data.TitleLocked;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Enables title, smallest net weight and both vessel fields and clears the screen flag so
        /// a later reading can lock again; per-property IsReadonly values, TestLoad and Tare are
        /// left as they are.
        /// </summary>
        private Task OnLoadUnlocked(RepeatabilityPointTestSetupUnlockedEvent data, CancellationToken e)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (this._testId != data.PointId.TestId)
            {
                return Task.CompletedTask;
            }
            this.TestTitle.IsEnabled = true;
            this.SmallestNetWeight.IsEnabled = true;
            this.TareVesselID.IsEnabled = true;
            this.VesselDescription.IsEnabled = true;
            this.IsReadonly = false;

            return Task.CompletedTask;
        }

        /// <summary>
        /// A reading for this test locks the screen unless the screen is already locked or the
        /// change reason is one of the ignore or cancellation reasons.
        /// </summary>
        private Task OnReadingChanged(RepeatabilityTestReadingChangedEvent data, CancellationToken cancellationToken)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (this.IsReadonly ||
                this._testId != data.ReadingId.PointId.TestId ||
                data.ChangeReason.IsValueChangeIgnoreReason() ||
                data.ChangeReason.IsTestCancellationReason())
            {
                return Task.CompletedTask;
            }
            return this.SetReadonly(true, cancellationToken);
        }

        /// <summary>
        /// Both vessel fields are replaced from the event and validated at once.
        /// </summary>
        private Task UpdateTareVessel(RepeatabilityPointTareVesselChangedEvent data, CancellationToken cancellationToken)
        {
            if (data.PointId.TestId != this._testId)
            {
                return Task.CompletedTask;
            }

            this.TareVesselID.Populate(data.Id, ValueChangeEvents.TriggerValidation);
            this.VesselDescription.Populate(data.Description, ValueChangeEvents.TriggerValidation);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Locking first saves the current vessel and title, then sets all six properties and the
        /// screen flag read-only; if either send throws, the fields stay editable. Unlocking only
        /// clears the flags and sends nothing.
        /// </summary>
        private async Task SetReadonly(bool isReadOnly, CancellationToken cancellationToken)
            {
            if (isReadOnly)
            {
                await this._mediator
                    .Send(
                        new SetRepeatabilityTestTareVesselCommand() {
                            TareVessel = new RepeatabilityTestTareVesselCandidate() {
                                TestId = this._testId,
                                TareVesselId = this.TareVesselID,
                                Description = this.VesselDescription
                            }
                        },
                        cancellationToken)
                    .ConfigureAwait(true);

                await this._mediator.Send(
                        new SetRepeatabilityTestTitleCommand()
                        {
                            TestTitle = new RepeatabilityTestTitleCandidate()
                            {
                                TestId = this._testId,
                                Title = this.TestTitle
                            }
                        },
                        cancellationToken)
                    .ConfigureAwait(true);
            }

            this.TestLoad.IsReadonly = isReadOnly;
            this.Tare.IsReadonly = isReadOnly;
            this.SmallestNetWeight.IsReadonly = isReadOnly;
            this.TestTitle.IsReadonly = isReadOnly;
            this.TareVesselID.IsReadonly = isReadOnly;
            this.VesselDescription.IsReadonly = isReadOnly;
            this.IsReadonly = isReadOnly;
        }

        /// <summary>
        /// Only removes the event subscriptions and always reports success; values are sent as they
        /// are edited, so nothing is written here.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            this._eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
            return Task.FromResult(true);
        }


        /// <summary>
        /// Standard dispose pattern: managed cleanup runs only for disposing=true and only once,
        /// and the base Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    this.RemoveNotifiables(this.TestTitle, this.TestLoad, this.Tare, this.TareVesselID, this.VesselDescription, this.SmallestNetWeight);
                    this.RemoveValidables(this.TestTitle, this.TestLoad, this.Tare, this.TareVesselID, this.VesselDescription, this.SmallestNetWeight);
                    // Detaching the handlers keeps late property changes from sending commands for
                    // a screen that is gone.
                    this.SmallestNetWeight.BeforeChange -= this.SmallestNetWeightOnBeforeChange;
                    this.TestTitle.AfterChange -= this.TestTitleAfterChange;
                    this.Tare.AfterChange -= this.TareOnAfterChange;
                    this._eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
                    // TestLoad is injected but disposed here, so this view model owns it.
                    this.TestLoad.Dispose();
                }
                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
