/*
 * A generic view model edits the test load for one test point, keeping a read-only CMV display and
 * the list of used weights in step with the entered value. Initialize has to run first: it stores
 * the set command and the weight-set query, then sends that query to learn whether CMV is used and
 * which weight sets exist. The point-bound overload also subscribes to load-changed events and
 * reads the current test load. A completed edit on Load goes through UpdateLoad, which rounds the
 * value and picks weights (or clears them), updates the command's candidate and validates it. It
 * then sends the command and, when a get query is held, reads the result back and applies it. A
 * lookup dialog can be opened on the same instance, and hooks switch that dialog when the value or
 * the read-only state changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Application;
using NorreRo.CommonUi.Screens.TestLoadLookup;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Infrastructure.WeightSets;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.Certificates.Shared.Enums;
using System.ComponentModel;
using PRIRONOR.Certificates.Shared.Domain.General;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using NorreRo.Common.Application.TestLoad.Queries;
using Translation = PRIRONOR.Translations.Translation;

namespace NorreRo.CommonUi.ScreenElements.TestLoad.ViewModel
{
    /// <summary>
    /// Combines candidate validation through the data validator with the base validation of the
    /// Load and Cmv properties, and registers each command result on both properties.
    /// </summary>
    public class TestLoadViewModel<TSetCandidate> : HubValidableModel, ITestLoadViewModel<TSetCandidate>, ITestLoad
        where TSetCandidate : LoadCandidate, new()
    {
        #region Services

        private readonly IDataValidator<TSetCandidate> _dataValidator;

        private readonly ITestLoadLookupDialogService _testLoadLookupService;

        /// <summary>
        /// Picks weight ids from the available weight sets for a load given in grams; only the
        /// first item of its result, the ids, is used.
        /// </summary>
        private readonly IWeightSelectionService _weightSelectionProvider;

        private readonly ITestLoadLookupWorkspaceFactory _lookupWorkspaceFactory;

        private readonly IWeightUnitConversion _weightUnitConversion;

        private readonly IPrecisionProvider _precisionProvider;

        #endregion Services

        #region Commands

        /// <summary>
        /// The command sent on every update; UpdateSetCommandData changes its TestLoad candidate in
        /// place before each send, so the candidate always points at the current DTO.
        /// </summary>
        private SetTestLoadCommand<TSetCandidate> _setValueCommand;

        private GetSelectedWeightSetsQuery _getWeightSetsQuery;

        /// <summary>
        /// Set only by the point-bound Initialize; while it is null, no read-back is done after the
        /// set command is sent.
        /// </summary>
        private GetTestLoadQuery _getValueQuery;

        #endregion Commands

        #region Fields

        /// <summary>
        /// Taken from the weight-set query result; when false, FillWeights stores no CMV.
        /// </summary>
        private bool _useCmv;

        private bool _isReadonly;

        private bool _isWeightChangeAvailable;

        /// <summary>
        /// Filled by InitializeBase from the weight-set query and passed to weight selection
        /// whenever no explicit weight ids are given.
        /// </summary>
        private IReadOnlyCollection<WeightSetDto> _availableWeightSets;

        private bool _isDisposed;

        /// <summary>
        /// Created on first read of TestLoadLookupCommand and kept afterwards.
        /// </summary>
        private RelayAsyncCommand _testLoadLookupCommand;

        private IChangeableString _toolTip;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The clipping flags are stored on Load itself; this view model keeps no copy of them.
        /// </summary>
        public bool ClipValueToMin
        {
            get => Load.ClipValueToMin;
            set => Load.ClipValueToMin = value;
        }

        public bool ClipValueToMax
        {
            get => Load.ClipValueToMax;
            set => Load.ClipValueToMax = value;
        }

        public bool ClipValueToMinMax
        {
            get => Load.ClipValueToMinMax;
            set => Load.ClipValueToMinMax = value;
        }

        /// <summary>
        /// The editable value; its before, after and value-change events are forwarded through this
        /// view model's events of the same kind.
        /// </summary>
        public NumericViewModelPropertyEx<decimal> Load { get; }

        public ViewModelProperty<MassUnitOfMeasure> UnitOfMeasure { get; private set; }

        /// <summary>
        /// Display-only CMV, marked read-only in the constructor and refilled from the DTO on each
        /// set.
        /// </summary>
        public NumericViewModelPropertyEx<decimal> Cmv { get; }

        public bool UseCmv
        {
            get => _useCmv;
            private set
            {
                _useCmv = value;
                RaisePropertyChanged(nameof(UseCmv));
            }
        }

        public TestPointId PointId { get; private set; }

        public TestLoadDto TestLoad { get; private set; }

        /// <summary>
        /// Setting this also sets Load.IsReadonly, so the flag is kept on both. The notification
        /// for TestLoadLookupCommand is raised too, so bindings read the command again.
        /// </summary>
        public bool IsReadonly
        {
            get => _isReadonly;
            set
            {
                Load.IsReadonly = _isReadonly = value;
                RaisePropertyChanged(nameof(IsReadonly));
                RaisePropertyChanged(nameof(TestLoadLookupCommand));
            }
        }

        public bool IsWeightChangeAvailable
        {
            get => _isWeightChangeAvailable;
            set
            {
                _isWeightChangeAvailable = value;
                RaisePropertyChanged(nameof(IsWeightChangeAvailable));
                RaisePropertyChanged(nameof(TestLoadLookupCommand));
            }
        }

        /// <summary>
        /// Builds a new read-only list on each read; TestLoad must already be set.
        /// </summary>
        public IReadOnlyCollection<WeightId> UsedWeights => TestLoad.UsedWeights.ToList().AsReadOnly();

        /// <summary>
        /// Can execute only when a test load is present and the dialog service reports that no
        /// dialog is open.
        /// </summary>
        public ICommand TestLoadLookupCommand => _testLoadLookupCommand ??= new RelayAsyncCommand(TestLoadLookup, () => TestLoad != null && !_testLoadLookupService.IsDialogOpen);

        public IChangeableString ToolTip
        {
            get => _toolTip;
            set
            {
                // The change notification is raised only when a different instance is assigned.
                if (!ReferenceEquals(_toolTip, value))
                {
                    _toolTip = value;
                    RaisePropertyChanged(nameof(ToolTip));
                }
            }
        }

        protected IRequestCourier RequestCourier { get; private set; }

        protected IAnyEventSubscriptionManager EventSubscriptionManager { get; }

        /// <summary>
        /// By default picks validation errors whose property name is "TestLoad"; it is read once,
        /// when Load is built in the constructor.
        /// </summary>
        protected virtual Func<ValidationError, bool> TestLoadErrorsFilter => err => err?.PropertyName == "TestLoad";

        #endregion Properties

        #region Event Items

        public event EventHandler<BeforeChangeEventArgs<decimal?>> BeforeChange;

        public event EventHandler<AfterChangeEventArgs> AfterChange;

        public event EventHandler<AfterValueChangeEventArgs<decimal?>> AfterValueChange;

        public event EventHandler<bool> AfterPopupClosedHandler;

        #endregion Event Items

        public TestLoadViewModel(
            ILogger logger,
            IDataValidator<TSetCandidate> dataValidator,
            ITestLoadLookupDialogService testLoadLookupService,
            IWeightSelectionService weightSelectionProvider,
            IWeightUnitConversion weightUnitConversion,
            ITestLoadLookupWorkspaceFactory lookupWorkspaceFactory,
            IAnyEventSubscriptionManager eventSubscriptionManager,
            IPrecisionProvider precisionProvider,
            IRequestCourier courier,
            TestLoadTranslations translation)
            : base(logger, translation)
        {
            // Weight change starts allowed, so the lookup opens unlocked until a caller turns this
            // off.
            _isWeightChangeAvailable = true;

            _dataValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
            _testLoadLookupService = testLoadLookupService ?? throw new ArgumentNullException(nameof(testLoadLookupService));
            _weightSelectionProvider = weightSelectionProvider ?? throw new ArgumentNullException(nameof(weightSelectionProvider));
            _lookupWorkspaceFactory = lookupWorkspaceFactory ?? throw new ArgumentNullException(nameof(lookupWorkspaceFactory));
            EventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));

            RequestCourier = courier ?? throw new ArgumentNullException(nameof(courier));

            _weightUnitConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
            _precisionProvider = precisionProvider ?? throw new ArgumentNullException(nameof(precisionProvider));

            UnitOfMeasure = new ViewModelProperty<MassUnitOfMeasure>();
            // Cmv is read-only from the start and is filled only by populate or set calls from
            // code.
            Cmv = new NumericViewModelPropertyEx<decimal>(nameof(Cmv), translation)
            {
                IsReadonly = true,
            };

            // Load is built with the error filter, and its three handlers are attached here and
            // detached again in Dispose.
            Load = new(TestLoadErrorsFilter, translation);
            Load.AfterChange += LoadOnAfterChange;
            Load.AfterValueChange += LoadOnAfterValueChange;
            Load.BeforeChange += LoadOnBeforeChange;

            // Both properties take part in this model's validation and notifications.
            AddValidables(Load, Cmv);
            AddNotifiables(Load, Cmv);
        }

        public void SetTranslations(params Translation[] translations)
        {
            Load.SetTranslations(translations);
            Cmv.SetTranslations(translations);
        }

        public void AddTranslations(params Translation[] translations)
        {
            Load.AddTranslations(translations);
            Cmv.AddTranslations(translations);
        }

        /// <summary>
        /// Subscribers see the change first. The change is then cancelled whenever the model is
        /// read-only, and the |= keeps a cancel that a subscriber has already set.
        /// </summary>
        private void LoadOnBeforeChange(object sender, BeforeChangeEventArgs<decimal?> e)
        {
            BeforeChange?.Invoke(this, e);
            e.CancelChange |= IsReadonly;
        }

        private void LoadOnAfterValueChange(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            AfterValueChange?.Invoke(this, e);
        }

        /// <summary>
        /// After a completed edit, the current Load value is pushed through UpdateLoad with no
        /// weight ids, so weights are chosen automatically. AfterChange is raised only once that
        /// update has finished.
        /// </summary>
        private async void LoadOnAfterChange(object sender, AfterChangeEventArgs e)
        {
            await UpdateLoad((decimal?)Load, null, default).ConfigureAwait(true);
            AfterChange?.Invoke(this, e);
        }

        /// <summary>
        /// This overload subscribes to nothing and sends no test-load query, so TestLoad stays
        /// unset until SetTestLoad is called.
        /// </summary>
        public async Task Initialize(
            MassUnitOfMeasure uom,
            SetTestLoadCommand<TSetCandidate> setValueCommand,
            GetSelectedWeightSetsQuery getWeighSetsQuery,
            CancellationToken cancellationToken)
        {
            await InitializeBase(uom, setValueCommand, getWeighSetsQuery, cancellationToken).ConfigureAwait(true);
        }

        public async Task Initialize<TLoadEvent>(
            TestPointId pointId,
            MassUnitOfMeasure uom,
            SetTestLoadCommand<TSetCandidate> setValueCommand,
            GetTestLoadQuery getValueQuery,
            GetSelectedWeightSetsQuery getWeighSetsQuery,
            CancellationToken cancellationToken)
            where TLoadEvent : PointLoadChangedEvent
        {
            // The subscription is made before any query, and LoadChanged ignores events for other
            // points.
            EventSubscriptionManager.Subscribe<TLoadEvent>(this, LoadChanged);
            PointId = pointId;

            // The test-load query is sent only when the weight-set query succeeds. Validation runs
            // afterwards in either case.
            await (await InitializeBase(uom, setValueCommand, getWeighSetsQuery, cancellationToken).ConfigureAwait(true))
                    .Bind(async _ => await InitializeTestLoad(getValueQuery, cancellationToken).ConfigureAwait(true))
                    .ConfigureAwait(true);

            await ValidateDataAsync(cancellationToken).ConfigureAwait(true);
        }

        private async Task<Result<Unit, IValidationState>> InitializeBase(
            MassUnitOfMeasure uom,
            SetTestLoadCommand<TSetCandidate> setValueCommand,
            GetSelectedWeightSetsQuery getWeighSetsQuery,
            CancellationToken cancellationToken)
        {
            // Both arguments are required, since every later send and lookup uses them.
            _setValueCommand = setValueCommand ?? throw new ArgumentNullException(nameof(setValueCommand));
            _getWeightSetsQuery = getWeighSetsQuery ?? throw new ArgumentNullException(nameof(getWeighSetsQuery));

            UnitOfMeasure.Value = uom;

            // A failed query is registered as a notification. On success, UseCmv and the available
            // weight sets are stored, and the data is dropped to a unit result.
            return (await RequestCourier.Send(getWeighSetsQuery, cancellationToken).ConfigureAwait(true))
                .TapError(RegisterNotifiedResult)
                .Tap(ws =>
                {
                    UseCmv = ws.UseCmv.Value;
                    _availableWeightSets = ws.WeightSets.Value;
                })
                .AsUnit();
        }

        private async Task<Result<Unit, IValidationState>> InitializeTestLoad(GetTestLoadQuery getValueQuery, CancellationToken cancellationToken)
        {
            // Storing the query here also turns on the read-back after each set command.
            _getValueQuery = getValueQuery ?? throw new ArgumentNullException(nameof(getValueQuery));

            // The loaded DTO is applied without raising value events, so no user-change handling
            // runs.
            return (await RequestCourier.Send(getValueQuery, cancellationToken).ConfigureAwait(true))
                .TapError(RegisterNotifiedResult)
                .Tap(tl => SetTestLoad(tl.TestLoad, ValueChangeEvents.None))
                .AsUnit();
        }

        /// <summary>
        /// An event for another point completes at once; a matching event replaces the test load
        /// without raising value events.
        /// </summary>
        private Task LoadChanged(PointLoadChangedEvent evt, CancellationToken cancellationToken)
        {
            if (evt.PointId != PointId)
            {
                return Task.CompletedTask;
            }

            return InternalSetTestLoad(evt.TestLoad, ValueChangeEvents.None, cancellationToken);
        }

        public void SetTestLoad(TestLoadDto value, ValueChangeEvents events)
        {
            SetTestLoad(value, events, false);
        }

        /// <summary>
        /// Throws when the model is read-only. Otherwise it blocks on the async setter. With
        /// fillWeights, the DTO's own used weights are reused when there are any. For example, an
        /// empty UsedWeights list passes null, so weights are selected again from the rounded
        /// value.
        /// </summary>
        public void SetTestLoad(TestLoadDto value, ValueChangeEvents events, bool fillWeights)
        {
            if (IsReadonly)
            {
                throw new ReadOnlyException("Test load is in read only mode");
            }

            InternalSetTestLoad(value, events, default).GetAwaiter().GetResult();

            if (fillWeights)
            {
                FillWeights(value?.TestLoad.RoundedValue,
                            default,
                            value?.UsedWeights?.Any() != true ? null : value.UsedWeights)
                .Tap(async () => await ValidateDataAsync(default).ConfigureAwait(true))
                .GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// The DTO becomes the current test load and the command candidate's value. Cmv gets the
        /// DTO's CMV, or is cleared when the DTO has none.
        /// </summary>
        private async Task InternalSetTestLoad(TestLoadDto value, ValueChangeEvents events, CancellationToken cancellationToken)
        {
            // A null DTO throws before any state is changed.
            TestLoad = value ?? throw new ArgumentNullException(nameof(value));

            Load.Populate(value.TestLoad, events);
            // Cmv is repopulated when the DTO carries one. Otherwise the Cmv display is cleared.
            if (TestLoad.Cmv.HasValue)
            {
                Cmv.Populate(TestLoad.Cmv.Value, events);
            }
            else
            {
                Cmv.SetValue(null, events);
            }

            UpdateSetCommandData(c =>
            {
                c.TestLoad.TestLoad = TestLoad;
            });

            await ValidateDataAsync(cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Returns the value unchanged by default; derived classes can override this to round it
        /// before weights are chosen.
        /// </summary>
        protected virtual async Task<decimal?> GetRoundedLoad(decimal? load, CancellationToken cancellationToken)
        {
            return await Task.FromResult(load).ConfigureAwait(false);
        }

        /// <summary>
        /// A null load clears the test load: the value becomes 0, the editable flag becomes true,
        /// and there is no CMV and there are no weights. Any other value goes to FillWeights.
        /// Either way, the command is sent only if validation passes.
        /// </summary>
        public async Task UpdateLoad(decimal? load, IEnumerable<WeightId> weightIds, CancellationToken cancellationToken)
        {
            load = await GetRoundedLoad(load, cancellationToken).ConfigureAwait(false);

            if (!load.HasValue)
            {
                //if no load then set it to 0 and make it editable
                TestLoad.TestLoad = RangedNumeric.Create(0M, TestLoad.TestLoad.Minimum, TestLoad.TestLoad.Maximum,
                    TestLoad.TestLoad.IncrementDeltaStep, TestLoad.TestLoad.DecrementDeltaStep, true, null);
                TestLoad.Cmv = null;
                TestLoad.UsedWeights = Array.Empty<WeightId>();

                UpdateSetCommandData(c =>
                {
                    c.TestLoad.TestLoad = TestLoad;

                    // Auditable candidates also record that the value came from user input.
                    if (c.TestLoad is AuditableTestLoadCandidate candidate)
                    {
                        candidate.Reason = ValueChangeReason.UserInput;
                    }
                });

                if (await ValidateDataAsync(cancellationToken).ConfigureAwait(true))
                {
                    // The command result is registered on Load and Cmv whether it succeeds or
                    // fails. When a get query is held, the stored value is read back and applied
                    // without raising value events.
                    await (await RequestCourier.Send(_setValueCommand, cancellationToken).ConfigureAwait(true))
                        .Finally(RegisterValidatedResult)
                        .BindIf(_getValueQuery != null, async _ => (await RequestCourier.Send(_getValueQuery, cancellationToken).ConfigureAwait(true))
                            .Tap(tl => SetTestLoad(tl.TestLoad, ValueChangeEvents.None))
                            .AsUnit())
                        .ConfigureAwait(true);
                }
            }
            else
            {
                // Validation and sending happen only when the weights query succeeded; a failure
                // was already registered as a notification.
                await FillWeights(load, cancellationToken, weightIds).Tap(async () =>
                {
                    if (await ValidateDataAsync(cancellationToken).ConfigureAwait(true))
                    {
                        await (await RequestCourier.Send(_setValueCommand, cancellationToken).ConfigureAwait(true))
                            .Finally(RegisterValidatedResult)
                            .BindIf(_getValueQuery != null, async _ => (await RequestCourier.Send(_getValueQuery, cancellationToken).ConfigureAwait(true))
                                .Tap(tl => SetTestLoad(tl.TestLoad, ValueChangeEvents.None))
                                .AsUnit())
                            .ConfigureAwait(true);
                    }
                }).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Without explicit ids, the load is converted from the current unit to grams and rounded
        /// to the maximum weight precision before selection. For example, a load of 2 in kilograms
        /// is searched as 2000 grams.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> FillWeights(decimal? load, CancellationToken cancellationToken, IEnumerable<WeightId> weightIds = null)
        {
            var wIds = (weightIds ??
                                  _weightSelectionProvider.SelectWeights(_availableWeightSets,
                                      _weightUnitConversion.Convert(load.Value, (MassUnitOfMeasure)UnitOfMeasure, MassUnitOfMeasure.Gram).RoundToMaxPrecision(_precisionProvider.WeightMaxPrecision), UseCmv).Item1).ToArray();

            return (await RequestCourier.Send(new GetWeightsQuery { WeightIds = wIds }, cancellationToken).ConfigureAwait(true))
                .TapError(RegisterNotifiedResult)
                .Tap(weights =>
                {
                    // The CMV is the sum of the selected weights' CMV in grams.
                    var cmv = weights.Sum(w => w.CmvInGrams);

                    // CMV stays the default Numeric when CMV is not in use or the sum has no
                    // value. Otherwise the sum is converted back to the current unit and rounded.
                    var convertedCmv = !UseCmv || !cmv.HasValue
                        ? default(Numeric)
                        : Numeric.Create(_weightUnitConversion.Convert(cmv.Value, MassUnitOfMeasure.Gram, (MassUnitOfMeasure)UnitOfMeasure).RoundToMaxPrecision(_precisionProvider.WeightMaxPrecision));

                    // The value keeps its limits and steps, and the flag is passed as false, where
                    // the empty-load path passes true.
                    TestLoad.TestLoad = RangedNumeric.Create(load.Value, TestLoad.TestLoad.Minimum, TestLoad.TestLoad.Maximum,
                        TestLoad.TestLoad.IncrementDeltaStep, TestLoad.TestLoad.DecrementDeltaStep, false, null);
                    TestLoad.Cmv = convertedCmv;
                    // The used weights are exactly the ids that were queried, whether given by the
                    // caller or selected here.
                    TestLoad.UsedWeights = wIds;

                    UpdateSetCommandData(c =>
                    {
                        c.TestLoad.TestLoad = TestLoad;

                        if (c.TestLoad is AuditableTestLoadCandidate candidate)
                        {
                            candidate.Reason = ValueChangeReason.UserInput;
                        }
                    });
                }).AsUnit();
        }

        /// <summary>
        /// Shorthand for updating the held command as its own set-command type.
        /// </summary>
        private void UpdateSetCommandData(Action<SetTestLoadCommand<TSetCandidate>> updateProjection)
        {
            UpdateSetCommandData<SetTestLoadCommand<TSetCandidate>>(updateProjection);
        }

        /// <summary>
        /// Applies the update to the held set command when it is of the given type; before the
        /// command is set nothing is updated.
        /// </summary>
        private void UpdateSetCommandData<TCommand>(Action<TCommand> updateProjection) where TCommand : class
        {
            if (_setValueCommand is TCommand command)
            {
                updateProjection(command);
            }
        }

        public async Task<Result<bool, IValidationState>> ValidateTestLoadValue(CancellationToken cancellationToken)
        {
            // Candidate validation runs only after a set command is known; its result is registered
            // (replacing an earlier failure) before the base validation of the properties reads them,
            // and the latter's result becomes the boolean.
            return await ValidationStateBuilder.Pure()
                       .BindIf(_setValueCommand != null, async _ => await _dataValidator.ValidateAsync(_setValueCommand.TestLoad, cancellationToken).ConfigureAwait(true))
                       .Finally(RegisterValidatedResult)
                       .Map(async _ => await base.ValidateDataAsync(cancellationToken).ConfigureAwait(true));
        }

        /// <summary>
        /// True only when the validation chain succeeded and the base validation of the properties
        /// also passed.
        /// </summary>
        public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            var result = await ValidateTestLoadValue(cancellationToken).ConfigureAwait(true);

            return result.IsSuccess && result.Value;
        }

        /// <summary>
        /// The same result is registered on both properties and returned unchanged, so it can sit
        /// inside Finally chains.
        /// </summary>
        public Result<Unit, IValidationState> RegisterValidatedResult(Result<Unit, IValidationState> result)
        {
            Load.RegisterValidatedResult(result);
            Cmv.RegisterValidatedResult(result);

            return result;
        }

        #region TestLoad Lookup

        private async Task TestLoadLookup()
        {
            if (TestLoad == null)
            {
                return;
            }

            // The workspace gets the weight-set query, the current value or 0, the unit, a lock
            // flag that is true when weight change is not allowed, and the current used weights.
            var lookupWs = _lookupWorkspaceFactory.CreateWorkspace(_getWeightSetsQuery, Load.Value.GetValueOrDefault(), (MassUnitOfMeasure)UnitOfMeasure, !IsWeightChangeAvailable, TestLoad.UsedWeights);

            // If the factory gives no workspace, no dialog is opened.
            if (lookupWs == null)
            {
                return;
            }

            try
            {
                await _testLoadLookupService.OpenDialog(lookupWs, this).ConfigureAwait(false);
            }
            finally
            {
                // The popup-closed event fires only when the workspace reports it was closed. The
                // workspace is released even if opening the dialog throws.
                if (lookupWs.WasClosed)
                {
                    AfterPopupClosedHandler?.Invoke(this, lookupWs.Result);
                }

                _lookupWorkspaceFactory.Release(lookupWs);
            }
        }

        public void OnLookupActivated()
        {
            // Detaching first means that repeated activation never attaches the handlers twice.
            OnLookupDeactivated();

            // While the lookup is active, every value change switches the dialog to this instance.
            Load.AfterValueChange += Load_AfterValueChange;
            PropertyChanged += HandlePropertyChanged;
        }

        public void OnLookupDeactivated()
        {
            Load.AfterValueChange -= Load_AfterValueChange;
            PropertyChanged -= HandlePropertyChanged;
        }

        private void Load_AfterValueChange(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            _testLoadLookupService.SwitchTestLoad(this);
        }

        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            // Any property name ending in IsReadonly matches, not only this model's own name.
            if (eventArgs.PropertyName.EndsWith(nameof(IsReadonly), StringComparison.InvariantCulture))
            {
                _testLoadLookupService.SwitchTestLoad(this);
            }
        }

        #endregion TestLoad Lookup

        #region ITestLoad

        public void AddValidator(IValidator<decimal?> validator)
        {
            Load.AddValidator(validator);
        }

        public void RemoveValidator(IValidator<decimal?> validator)
        {
            Load.RemoveValidator(validator);
        }

        public bool HasValidator(IValidator<decimal?> validator)
        {
            return Load.HasValidator(validator);
        }

        /// <summary>
        /// Runs the full validation synchronously first, so the registered state is current, then
        /// returns Load's messages for the given value.
        /// </summary>
        public IEnumerable<IChangeableString> ValidateValue(decimal? value)
        {
            ValidateDataAsync(default).GetAwaiter().GetResult();
            return Load.ValidateValue(value);
        }

        public void AddNotifier(INotifier<decimal?> notifier)
        {
            Load.AddNotifier(notifier);
        }

        public void RemoveNotifier(INotifier<decimal?> notifier)
        {
            Load.RemoveNotifier(notifier);
        }

        public bool HasNotifier(INotifier<decimal?> notifier)
        {
            return Load.HasNotifier(notifier);
        }

        public void SetValue(decimal? value, object changeContext, ValueChangeEvents eventsToRaise)
        {
            Load.SetValue(value, changeContext, eventsToRaise);
            // Validation starts after every programmatic set, so errors update without a user edit;
            // it is not waited for, so a validator that needs the UI thread can finish.
            _ = ValidateDataAsync(default);
        }

        public void SetValue(decimal? value, ValueChangeEvents eventsToRaise)
        {
            Load.SetValue(value, eventsToRaise);
            // As in the overload above, validation is started but not awaited.
            _ = ValidateDataAsync(default);
        }

        #endregion ITestLoad

        /// <summary>
        /// The cleanup runs only once. It drops every event subscription held for this instance,
        /// detaches the Load handlers and disposes both properties.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    EventSubscriptionManager.UnsubscribeAllSubscriptions(this);
                    RemoveValidables(Load);
                    RemoveNotifiables(Load);
                    Load.AfterChange -= LoadOnAfterChange;
                    Load.AfterValueChange -= LoadOnAfterValueChange;
                    Load.BeforeChange -= LoadOnBeforeChange;
                    Load.Dispose();
                    Cmv.Dispose();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
