/*
 * Backs an editable mass indication field whose stored value is reached only through request
 * objects sent via a courier: a get query loads the stored reading, a preview query adjusts an
 * entered value, and a set command writes it back. Edits to the Indication property are caught in
 * its BeforeChange handler, which previews the value, validates it, checks whether a confirmed
 * value really changed, asks for an audit reason when auditing is on, sends the set command and
 * reloads the stored reading. The set command's Reading is shared state: SetIndication, the edit
 * path and direct device readings all write it, and ValidateDataAsync validates whatever it holds.
 * Range commands move the value to the next or previous weighing range, and the edit-mode flags
 * switch between manual entry and a direct device connection. Dispose unhooks the property events
 * and subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using MediatR;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.CommonUi.Screens.AuditabilityDialog.ViewModel;
using NorreRo.CommonUi.Services;
using NorreRo.Common.Application;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.Translations;

namespace NorreRo.CommonUi.ScreenElements.General.ViewModel
{
    /// <summary>
    /// TSetCandidate is the reading type carried by the set command and checked by the data
    /// validator; TPreviewCandidate is the type argument of the preview query.
    /// </summary>
    public abstract class BaseIndicationViewModel<TSetCandidate, TPreviewCandidate>
        : HubValidableModel, IIndicationViewModel, IIndicationReadingViewModel,
            IIndicationFieldViewModel<NumericViewModelPropertyEx<decimal>, MassUnitOfMeasure>,
            IManualEditable, IEditableElement, IDirectConnectionEditable, IConfirmableElement,
            IDeviceRangeVaryingElement, IValidable<decimal?>, IValidable, IChangeableElement,
            INotifiable<decimal?>, INotifiable, IDisposable
        where TSetCandidate : ReadingCandidate, new()
        where TPreviewCandidate : ReadingCandidate, new()
    {
        /// <summary>
        /// Makes Dispose unhook events and subscriptions only on its first call.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Validates the set command's Reading in ValidateDataAsync, not the raw property value.
        /// </summary>
        private readonly IDataValidator<TSetCandidate> _dataValidator;
        
        /// <summary>
        /// The three request objects are reused for every call and changed in place through
        /// Reading.Value before each send; ChangeRequestDefinitions swaps all three at once.
        /// </summary>
        private GetReadingQuery _getReadingQuery;
        private GetReadingPreviewQuery<TPreviewCandidate> _getReadingPreviewQuery;
        private SetReadingCommand<TSetCandidate> _setReadingCommand;

        /// <summary>
        /// True only through the full constructor; with it, a confirmed value that really changed
        /// needs a reason chosen in the auditability dialog.
        /// </summary>
        private bool _isAuditEnabled;
        /// <summary>
        /// Range id that SetReadingCommand stamps onto every outgoing reading.
        /// </summary>
        private WeighingRangeId _rangeId;

        /// <summary>
        /// Each command is built on first access and cached, so SetReadonly raises
        /// CanExecuteChanged on the same instance that bindings hold.
        /// </summary>
        private RelayAsyncCommand _increaseRangeCommand;
        private RelayAsyncCommand _decreaseRangeCommand;
        private RelayAsyncCommand _getDeviceReadingCommand;
        private RelayAsyncCommand _confirmCommand;

        /// <summary>
        /// Chains to the short constructor first, so the starting value is already set and
        /// validated when the audit and direct-connection features are switched on here.
        /// </summary>
        protected BaseIndicationViewModel(
            ILogger logger,
            IDataValidator<TSetCandidate> dataValidator,
            IRequestCourier courier,
            IAnyEventSubscriptionManager subscriptionManager,
            IVisualizationService visualizationService,
            IAuditabilityDialogFactory auditabilityDialogFactory,
            IDirectConnectionService directConnectionService,
            RangedNumeric indication,
            MassUnitOfMeasure uom,
            TestReadingId id,
            GetReadingQuery getReadingQuery,
            GetReadingPreviewQuery<TPreviewCandidate> getReadingPreviewQuery,
            SetReadingCommand<TSetCandidate> setReadingCommand,
            Translation translation)
            : this(
                logger,
                dataValidator,
                courier,
                subscriptionManager,
                indication,
                uom,
                id,
                getReadingQuery,
                getReadingPreviewQuery,
                setReadingCommand,
                translation)
        {
            // Readonly fields already set by the chained constructor may be assigned again because
            // construction has not finished.
            _dataValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
            VisualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
            AuditabilityDialogFactory = auditabilityDialogFactory ?? throw new ArgumentNullException(nameof(auditabilityDialogFactory));
            DirectConnectionService = directConnectionService ?? throw new ArgumentNullException(nameof(directConnectionService));
            _getReadingPreviewQuery = getReadingPreviewQuery ?? throw new ArgumentNullException(nameof(getReadingPreviewQuery));
            // Routes confirmed edits in OnIndicationBeforeChange into the audit-dialog branch.
            _isAuditEnabled = true;
            // Lets CanGetDeviceDirectReading return true.
            DirectConnectionAvailable.Value = true;
        }

        /// <summary>
        /// Without dialog or direct-connection services, VisualizationService,
        /// AuditabilityDialogFactory and DirectConnectionService stay null; the flags set below
        /// keep the code from reaching them, since the audit branch needs _isAuditEnabled and the
        /// device command needs DirectConnectionAvailable.
        /// </summary>
        protected BaseIndicationViewModel(
            ILogger logger,
            IDataValidator<TSetCandidate> dataValidator,
            IRequestCourier courier,
            IAnyEventSubscriptionManager subscriptionManager,
            RangedNumeric indication,
            MassUnitOfMeasure uom,
            TestReadingId id,
            GetReadingQuery getReadingQuery,
            GetReadingPreviewQuery<TPreviewCandidate> getReadingPreviewQuery,
            SetReadingCommand<TSetCandidate> setReadingCommand,
            Translation translation)
            : base(logger, translation)
        {
            _dataValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
            
            Courier = courier ?? throw new ArgumentNullException(nameof(courier));
            SubscriptionManager = subscriptionManager ?? throw new ArgumentNullException(nameof(subscriptionManager));
            
            _getReadingQuery = getReadingQuery ?? throw new ArgumentNullException(nameof(getReadingQuery));
            _getReadingPreviewQuery = getReadingPreviewQuery ?? throw new ArgumentNullException(nameof(getReadingPreviewQuery));
            _setReadingCommand = setReadingCommand ?? throw new ArgumentNullException(nameof(setReadingCommand));
            
            _isAuditEnabled = false;
            // The property initializer starts this at true, so it has to be turned off explicitly.
            DirectConnectionAvailable.Value = false;

            Indication = new NumericViewModelPropertyEx<decimal>("Indication", translation,
                ViewModelPropertyOptions.Default)
            {
                ClipValueToMinMax = false,
                ClipValueToMin = true,
                ClipValueToMax = false
            };

            Id = id;
            UnitOfMeasure = uom;
            
            // Hooked before the first SetIndication, which passes false so the starting value is
            // populated with ValueChangeEvents.None.
            Indication.BeforeChange += IndicationOnBeforeChange;
            Indication.AfterChange += IndicationOnAfterChange;

            // Paired with RemoveValidables in Dispose.
            AddValidables(Indication);
            // Starts validation without waiting for it, so a validator that needs the UI thread
            // can finish.
            SetIndication(indication, false);
        }

        protected IAnyEventSubscriptionManager SubscriptionManager { get; }

        protected IRequestCourier Courier { get; }

        protected IVisualizationService VisualizationService { get; }

        protected IAuditabilityDialogFactory AuditabilityDialogFactory { get; }

        protected IDirectConnectionService DirectConnectionService { get; }

        public MassUnitOfMeasure UnitOfMeasure { get; }

        public TestReadingId Id { get; protected set; }

        public NumericViewModelPropertyEx<decimal> Indication { get; }

        /// <summary>
        /// Raises PropertyChanged only when the id really changes; range methods fall back to
        /// Indication.RangeId when this is null.
        /// </summary>
        public WeighingRangeId VariableRangeId
        {
            get => _rangeId;
            set
            {
                if (value == _rangeId) return;

                _rangeId = value;
                this.RaisePropertyChanged(nameof(VariableRangeId));
            }
        }

        /// <summary>
        /// Null means the edit mode is still open: GetDeviceDirectReading sets null while a device
        /// reading is pending, a direct-connection change sets false, and a valid manual change or
        /// a confirm turns null back into true.
        /// </summary>
        public ViewModelProperty<bool?> ManualEditEnabled { get; init; } = new(true, ViewModelPropertyOptions.Default);

        public ViewModelProperty<bool> DirectConnectionEnabled { get; init; } = new(true, ViewModelPropertyOptions.Default);
        public ViewModelProperty<bool> DirectConnectionAvailable { get; init; } = new(true, ViewModelPropertyOptions.Default);

        /// <summary>
        /// Once true, a new value is sent only if it differs from the stored reading, and it is
        /// tagged Alternate or with an audit reason rather than Operation.
        /// </summary>
        public ViewModelProperty<bool> IsConfirmed { get; } = new(ViewModelPropertyOptions.Default);

        public ICommand IncreaseRangeCommand
        {
            get
            {
                return _increaseRangeCommand ??= new RelayAsyncCommand(IncreaseRange, CanIncreaseRange);
            }
        }

        public ICommand DecreaseRangeCommand
        {
            get
            {
                return _decreaseRangeCommand ??= new RelayAsyncCommand(DecreaseRange, CanDecreaseRange);
            }
        }

        public ICommand GetDeviceReadingCommand
        {
            get
            {
                // Runs with the default token, so a device reading started from the UI can't be
                // cancelled through this command.
                return _getDeviceReadingCommand ??=
                    new RelayAsyncCommand(() => GetDeviceDirectReading(default), CanGetDeviceDirectReading);
            }
        }

        public ICommand ConfirmCommand
        {
            get
            {
                return _confirmCommand ??= new RelayAsyncCommand(ConfirmIndication, CanConfirmIndication);
            }
        }

        /// <summary>
        /// Only replaces the request objects; nothing is reloaded or revalidated, so a caller
        /// wanting the new reading must call RefreshIndication afterwards.
        /// </summary>
        public void ChangeRequestDefinitions(GetReadingQuery readingQuery,
            GetReadingPreviewQuery<TPreviewCandidate> readingPreviewQuery,
            SetReadingCommand<TSetCandidate> readingCommand)
        {
            _getReadingQuery = readingQuery ?? throw new ArgumentNullException(nameof(readingQuery));
            _getReadingPreviewQuery = readingPreviewQuery ?? throw new ArgumentNullException(nameof(readingPreviewQuery));
            _setReadingCommand = readingCommand ?? throw new ArgumentNullException(nameof(readingCommand));
        }

        /// <summary>
        /// Initialization is just the first load of the stored reading.
        /// </summary>
        public override Task Initialize(CancellationToken cancellationToken)
        {
            return GetReadingValue(cancellationToken);
        }

        public Task RefreshIndication(CancellationToken cancellationToken)
        {
            return GetReadingValue(cancellationToken);
        }

        /// <summary>
        /// VariableRangeId is set first because SetReadingCommand stamps it onto the value; a value
        /// in range r2 leaves the command's reading in r2. The reading is always tagged ManualInput
        /// and Operation, whoever calls this.
        /// </summary>
        public void SetIndication(RangedNumeric value, bool raiseAfterChange)
        {
            VariableRangeId = value.RangeId;

            Indication.Populate(value, raiseAfterChange ? ValueChangeEvents.AfterChange : ValueChangeEvents.None);
            
            SetReadingCommand(value, ValueSource.ManualInput, ValueChangeReason.Operation);
            // Starts validation without blocking the calling thread; the validation state is
            // updated when it finishes.
            _ = ValidateDataAsync(CancellationToken.None);
        }

        /// <summary>
        /// Writes the candidate into the shared preview query and falls back to the input on
        /// failure or a null result, so entering 12.34 with a failing preview yields 12.34
        /// unchanged.
        /// </summary>
        protected async Task<RangedNumeric> GetReadingPreviewValue(RangedNumeric newValue, CancellationToken cancellationToken)
        {
            _getReadingPreviewQuery.Reading.Value = newValue;

            var previewReadingResult = await Courier.Send(_getReadingPreviewQuery, cancellationToken).ConfigureAwait(true);

            return previewReadingResult.IsSuccess
                ? previewReadingResult.Value ?? newValue 
                : newValue;
        }

        /// <summary>
        /// Registers the stored reading with ValueChangeEvents.None so loading doesn't re-enter the
        /// change handlers; validation always runs with CancellationToken.None, whatever token was
        /// passed.
        /// </summary>
        protected virtual async Task GetReadingValue(CancellationToken cancellationToken)
        {
            var readingResult = await Courier.Send(_getReadingQuery, cancellationToken).ConfigureAwait(true);
            Indication.RegisterValidatedResult(readingResult, x => x.Value, ValueChangeEvents.None, e => true);

            await ValidateDataAsync(CancellationToken.None).ConfigureAwait(true);
        }

        /// <summary>
        /// Async void event handler. An exception thrown after the first await is not seen by the
        /// code that raised the event. The property reads CancelChange as soon as this handler
        /// returns at its first await, so the change is cancelled up front and what the handler
        /// decides (cancel, or the value to take) is applied to the field once it has run.
        /// </summary>
        private async void IndicationOnBeforeChange(object sender, BeforeChangeEventArgs<decimal?> e)
        {
            // The handler works on its own copy because the original args are cancelled straight
            // away and no longer carry the decision.
            var change = new BeforeChangeEventArgs<decimal?>(e.NewValue, e.ChangeContext);
            e.CancelChange = true;
            var isUpdated = await OnIndicationBeforeChange(change).ConfigureAwait(true);
            // Applies the result with TargetPropertyChanged only, so the value lands without
            // raising BeforeChange and re-entering this handler.
            if (!change.CancelChange)
            {
                Indication.SetValue(change.NewValue, e.ChangeContext, ValueChangeEvents.TargetPropertyChanged);
            }
            // Edit mode is left alone only when OnIndicationBeforeChange returns false, which the
            // base code does only when the audit dialog is dismissed.
            if (isUpdated)
            {
                EvaluateAvailableEditMode(e.ChangeContext);
            }
        }

        /// <summary>
        /// Returns false only when the audit dialog is cancelled; every other outcome, including
        /// invalid input, returns true so edit mode is re-evaluated.
        /// </summary>
        protected virtual async Task<bool> OnIndicationBeforeChange(BeforeChangeEventArgs<decimal?> e)
        {
            if (e is null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // Any context that isn't a ValueSource counts as manual input; device readings arrive
            // with DirectConn from SetDirectIndicationValue.
            var source = (e.ChangeContext is ValueSource src) ? src : ValueSource.ManualInput;
            // Re-reads the range from the property so the new value and the outgoing command use
            // the field's current range.
            VariableRangeId = Indication.RangeId;

            // A cleared field becomes 0 bounded by the field's current minimum, maximum and steps.
            var newIndConst = RangedNumeric.Create(e.NewValue ?? 0m,
                Indication.Minimum, Indication.Maximum, Indication.Increment, Indication.Decrement, false,
                VariableRangeId);

            var newInd = await GetReadingPreviewValue(newIndConst, CancellationToken.None).ConfigureAwait(true);
            // The audit branch later overwrites this reason with the one picked in the dialog.
            SetReadingCommand(newInd, source, IsConfirmed ? ValueChangeReason.Alternate : ValueChangeReason.Operation);

            // Invalid input is never sent; returning early without overriding leaves the entered
            // value in the args for the caller to apply, so the error shows on that value.
            var isValid = await ValidateDataAsync(CancellationToken.None).ConfigureAwait(true);
            if (!isValid)
            {
                return true;
            }

            // Three paths: not confirmed, confirmed without auditing, and confirmed with auditing;
            // the first two do the same work.
            switch (IsConfirmed.Value)
            {
                case false:
                    // The base ContinueOnNewValue returns true whenever the value is not
                    // confirmed.
                    if (!await ContinueOnNewValue(newInd).ConfigureAwait(true))
                    {
                        return true;
                    }

                    await SendCommand(CancellationToken.None).ConfigureAwait(true);

                    // Reloading after the send shows what the backend stored; that value overrides
                    // the args at the end of the method.
                    await GetReadingValue(CancellationToken.None).ConfigureAwait(true);

                    break;

                case true when !_isAuditEnabled:
                    if (!await ContinueOnNewValue(newInd).ConfigureAwait(true))
                    {
                        return true;
                    }

                    await SendCommand(CancellationToken.None).ConfigureAwait(true);

                    await GetReadingValue(CancellationToken.None).ConfigureAwait(true);

                    break;

                // Reached only when the value is confirmed and auditing is enabled.
                default:
                    // A confirmed value equal to the stored reading in the same range skips the
                    // dialog and the send, and the field just shows the previewed value.
                    if (!await ContinueOnNewValue(newInd).ConfigureAwait(true))
                    {
                        e.OverrideNewValue((decimal?)newInd);
                        return true;
                    }

                    AuditabilityDialogViewModel auditabilityVM = null;
                    try
                    {
                        // Released in finally whether the dialog is accepted, dismissed or throws;
                        // if Create throws, Release receives null.
                        auditabilityVM = AuditabilityDialogFactory.Create();

                        if (VisualizationService.ShowModalWorkspace(auditabilityVM, null, false))
                        {
                            // The dialog's chosen reason replaces the Alternate tag set earlier.
                            var reason = auditabilityVM.SelectedReason.Value.Reason;
                            SetReadingCommand(newInd, source, reason);

                            await SendCommand(CancellationToken.None).ConfigureAwait(true);

                            await GetReadingValue(CancellationToken.None).ConfigureAwait(true);
                            break;
                        }
                        else
                        {
                            // Cancelling leaves the field at its old value and, by returning
                            // false, keeps the edit mode unchanged.
                            e.CancelChange = true;
                            return false;
                        }
                    }
                    finally
                    {
                        AuditabilityDialogFactory.Release(auditabilityVM);
                    }
            }

            // Hands back the value the reload put into Indication, which may differ from what was
            // typed.
            e.OverrideNewValue(Indication.Value);
            return true;
        }

        /// <summary>
        /// Async void like the BeforeChange handler, so its exceptions don't reach the code that
        /// raised the event; revalidates after every committed change.
        /// </summary>
        private async void IndicationOnAfterChange(object sender, AfterChangeEventArgs e)
        {
            var isUpdated = await OnIndicationAfterChange(e).ConfigureAwait(true);
            if (isUpdated)
            {
                EvaluateAvailableEditMode(e.ChangeContext);
            }

            await ValidateDataAsync(CancellationToken.None).ConfigureAwait(true);
        }

        /// <summary>
        /// Hook for derived types; the base result of true makes every committed change re-evaluate
        /// the edit mode.
        /// </summary>
        protected virtual Task<bool> OnIndicationAfterChange(AfterChangeEventArgs e)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// CanIncreaseRange and CanDecreaseRange check IsReadonly, so their CanExecuteChanged must
        /// be raised for buttons to update after the switch.
        /// </summary>
        public virtual void SetReadonly(bool isReadonly)
        {
            Indication.IsReadonly = isReadonly;

            this.RaisePropertyChanged(nameof(IncreaseRangeCommand));
            (IncreaseRangeCommand as RelayAsyncCommand)?.RaiseCanExecuteChanged();

            this.RaisePropertyChanged(nameof(DecreaseRangeCommand));
            (DecreaseRangeCommand as RelayAsyncCommand)?.RaiseCanExecuteChanged();

            this.RaisePropertyChanged(nameof(ManualEditEnabled));
            this.RaisePropertyChanged(nameof(DirectConnectionEnabled));

            this.RaisePropertyChanged(nameof(GetDeviceReadingCommand));
            (GetDeviceReadingCommand as RelayAsyncCommand)?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Returns true when no set command is held; otherwise both the reading validator and the
        /// base validation run, and the result is their AND, so a valid reading with invalid base
        /// state still gives false.
        /// </summary>
        public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            if (_setReadingCommand is null)
            {
                return true;
            }

            var validationResult = await _dataValidator.ValidateAsync(_setReadingCommand.Reading, cancellationToken)
                .ConfigureAwait(true);

            // Registers the validator's outcome on Indication whether it succeeded or failed, so
            // errors show on the field.
            var dataResult = validationResult.Finally(resp =>
            {
                Indication.RegisterValidatedResult(resp, e => true);

                return resp;
            });

            var baseResult = await base.ValidateDataAsync(cancellationToken)
                .ConfigureAwait(true);

            return dataResult.IsSuccess && baseResult;
        }

        /// <summary>
        /// Callers must update VariableRangeId first, since WithRange stamps it onto the value;
        /// source and reason are kept only when the candidate is auditable.
        /// </summary>
        protected void SetReadingCommand(RangedNumeric? value, ValueSource source, ValueChangeReason reason)
        {
            _setReadingCommand.Reading.Value = value.WithRange(VariableRangeId);

            if (_setReadingCommand.Reading is AuditableTestReadingCandidate auditableReading)
            {
                auditableReading.Source = source;
                auditableReading.Reason = reason;
            }
        }

        /// <summary>
        /// Sends the command as last prepared by SetReadingCommand; a backend failure is registered
        /// on Indication so it shows on the field.
        /// </summary>
        protected virtual async Task<bool> SendCommand(CancellationToken cancellationToken)
        {
            var updateResult = await Courier.Send(_setReadingCommand, cancellationToken).ConfigureAwait(true);

            Indication.RegisterValidatedResult(updateResult, e => true);

            return updateResult.IsSuccess;
        }

        /// <summary>
        /// Clearing ManualEditEnabled to null marks a device reading as pending; the service later
        /// calls SetDirectIndicationValue, and this method returns before that reading arrives.
        /// </summary>
        protected virtual Task GetDeviceDirectReading(CancellationToken cancellationToken)
        {
            if (DirectConnectionEnabled && (ManualEditEnabled.Value ?? true))
            {
                ManualEditEnabled.SetValue(null, ValueChangeEvents.All);
            }

            DirectConnectionService.UpdateIndication(SetDirectIndicationValue, cancellationToken);
            return Task.CompletedTask;
        }

        /// <summary>
        /// True only when the full constructor has set up the direct-connection service.
        /// </summary>
        protected virtual bool CanGetDeviceDirectReading()
        {
            return DirectConnectionAvailable.Value;
        }

        /// <summary>
        /// Repopulating with all change events runs even an unchanged value through the
        /// BeforeChange path, which sends it; a confirmed value equal to the stored one is skipped.
        /// </summary>
        protected virtual async Task ConfirmIndication()
        {
            var canReduced = await EvaluateValueConfirmRequired(Indication.Value).ConfigureAwait(true);
            if (!canReduced)
            {
                return;
            }

            Indication.Populate(Indication.Value, ValueChangeEvents.All);
        }

        protected virtual bool CanConfirmIndication()
        {
            return true;
        }

        /// <summary>
        /// When not confirmed, an open edit mode is set back to manual and the confirm always
        /// proceeds; when confirmed, it proceeds only if the value or range differs from the stored
        /// reading.
        /// </summary>
        private Task<bool> EvaluateValueConfirmRequired(decimal? value)
        {
            if (!IsConfirmed.Value)
            {
                if (!ManualEditEnabled.Value.HasValue)
                {
                    ManualEditEnabled.Populate(true, ValueChangeEvents.All);
                }
                return Task.FromResult(true);
            }

            return ReadingValueOrRangeChanged(value);
        }

        /// <summary>
        /// Unconfirmed values always continue; confirmed values continue only when they differ from
        /// the stored reading.
        /// </summary>
        protected virtual async Task<bool> ContinueOnNewValue(RangedNumeric value)
        {
            return IsConfirmed.Value
                ? await ReadingValueOrRangeChanged((decimal?)value).ConfigureAwait(true)
                : true;
        }

        /// <summary>
        /// A failed load is shown on the field and treated as changed. Stored 5.00 in range A
        /// against 5.00 with the field in range A gives false; the field in range B gives true. A
        /// null reading counts as changed unless the value is also null.
        /// </summary>
        protected async Task<bool> ReadingValueOrRangeChanged(decimal? value)
        {
            var readingResult = await Courier.Send(_getReadingQuery).ConfigureAwait(true);
            if (readingResult.IsFailure)
            {
                Indication.RegisterValidatedResult(readingResult, x => x.Value,
                    ValueChangeEvents.All, e => true);

                return true;
            }

            return (readingResult.Value?.RoundedValue != value) || (readingResult.Value?.RangeId != Indication.RangeId);
        }

        /// <summary>
        /// Raises only BeforeChange and tags the change as DirectConn, so the edit path sends it
        /// and EvaluateAvailableEditMode then turns manual editing off.
        /// </summary>
        private void SetDirectIndicationValue(decimal? indication)
        {
            Indication.SetValue(indication, ValueSource.DirectConn, ValueChangeEvents.BeforeChange);
        }

        /// <summary>
        /// A device change locks out manual editing when the direct connection is enabled; a valid
        /// manual change settles an open mode to manual and turns the direct connection off. An
        /// invalid manual change, or one made while manual editing is off, changes neither flag.
        /// </summary>
        private void EvaluateAvailableEditMode(object changeContext)
        {
            if (changeContext is ValueSource changeSource && changeSource == ValueSource.DirectConn)
            {
                if (DirectConnectionEnabled)
                {
                    ManualEditEnabled.Populate(false, ValueChangeEvents.All);
                }

                return;
            }

            if (Indication.IsValid && (ManualEditEnabled.Value ?? true))
            {
                if (!ManualEditEnabled.Value.HasValue)
                {
                    ManualEditEnabled.Populate(true, ValueChangeEvents.All);
                }
                DirectConnectionEnabled.Populate(false, ValueChangeEvents.All);
            }
        }

        /// <summary>
        /// Asks for the range after the current one for the current value; an error is shown on the
        /// field, a null range leaves everything as it is, and a found range is populated and its
        /// id copied back into VariableRangeId.
        /// </summary>
        protected virtual async Task IncreaseRange()
        {
            if (Indication.IsReadonly) { return; }

            var rangeIdentity = VariableRangeId ?? Indication.RangeId;
            (await Courier
                .Send(new GetNextRangeQuery
                {
                    RangeId = rangeIdentity,
                    Value = Indication.Value
                }, CancellationToken.None)
                .ConfigureAwait(true))
                .TapError(err =>
                {
                    Indication.RegisterValidatedResult(err, e => true);
                })
                .Check(newRange =>
                {
                    if (newRange is null) { return ValidationStateBuilder.Pure(); }

                    Indication.Populate(newRange);
                    VariableRangeId = Indication.RangeId;

                    return ValidationStateBuilder.Pure();
                });
        }

        /// <summary>
        /// Blocks the calling thread until the query completes, and does so each time the command's
        /// CanExecute is queried; true only when a next range exists.
        /// </summary>
        public virtual bool CanIncreaseRange()
        {
            if (Indication.IsReadonly)
                return false;

            var rangeIdentity = VariableRangeId ?? Indication.RangeId;
            var range = Courier.Send(new GetNextRangeQuery { RangeId = rangeIdentity, Value = Indication.Value })
                    .GetAwaiter().GetResult();

            return range.IsSuccess && range.Value is not null;
        }

        /// <summary>
        /// Mirror of IncreaseRange, using the previous range instead of the next one.
        /// </summary>
        protected virtual async Task DecreaseRange()
        {
            if (Indication.IsReadonly) { return; }

            var rangeIdentity = VariableRangeId ?? Indication.RangeId;
            (await Courier
                .Send(
                    new GetPreviousRangeQuery
                    {
                        RangeId = rangeIdentity,
                        Value = Indication.Value
                    }, CancellationToken.None)
                .ConfigureAwait(true))
                .TapError(err =>
                {
                    Indication.RegisterValidatedResult(err, e => true);
                })
                .Check(newRange =>
                {
                    if (newRange is null) { return ValidationStateBuilder.Pure(); }

                    Indication.Populate(newRange);
                    VariableRangeId = Indication.RangeId;

                    return ValidationStateBuilder.Pure();
                });
        }

        /// <summary>
        /// Same blocking check as CanIncreaseRange, for the previous range.
        /// </summary>
        public virtual bool CanDecreaseRange()
        {
            if (Indication.IsReadonly)
                return false;

            var rangeIdentity = VariableRangeId ?? Indication.RangeId;
            var range = Courier.Send(new GetPreviousRangeQuery { RangeId = rangeIdentity, Value = Indication.Value })
                    .GetAwaiter().GetResult();

            return range.IsSuccess && range.Value is not null;
        }

        /// <summary>
        /// Validators are held by the Indication property itself, as are the notifiers below.
        /// </summary>
        public void AddValidator(IValidator<decimal?> validator)
        {
            Indication.AddValidator(validator);
        }

        public void RemoveValidator(IValidator<decimal?> validator)
        {
            Indication.RemoveValidator(validator);
        }

        /// <summary>
        /// Nothing is sent here, because each accepted change was already sent in the edit path;
        /// saving only drops this instance's subscriptions.
        /// </summary>
        public virtual Task Save(CancellationToken cancellationToken)
        {
            SubscriptionManager.UnsubscribeAllSubscriptions(this);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Detaching the handlers keeps the Indication property's events from reaching this
        /// instance once it is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveValidables(Indication);

                    Indication.BeforeChange -= IndicationOnBeforeChange;
                    Indication.AfterChange -= IndicationOnAfterChange;
                    SubscriptionManager.UnsubscribeAllSubscriptions(this);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Validity comes only from the base class.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return base.IsValid;
            }
        }

        //IValidable impl
        public bool HasValidator(IValidator<decimal?> validator) => Indication.HasValidator(validator);
        
        //INotifiable impl
        public void AddNotifier(INotifier<decimal?> notifier) => Indication.AddNotifier(notifier);
        public void RemoveNotifier(INotifier<decimal?> notifier) => Indication.RemoveNotifier(notifier);
        public bool HasNotifier(INotifier<decimal?> notifier) => Indication.HasNotifier(notifier);

        /// <summary>
        /// Passes the candidate value straight to the Indication property's own validation.
        /// </summary>
        public IEnumerable<IChangeableString> ValidateValue(decimal? value) => Indication.ValidateValue(value);
    }
}
