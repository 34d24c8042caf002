/*
 * Three view models for a pre-test screen: one row per indication, a results panel and a setup
 * panel. The indication row sends a mediator command for each value edit, confirm, revert and
 * range change, keyed by its IndicationId. It shows the returned validation result on its
 * Indication property and then notifies an attached observer. A confirm rejected with
 * "reason.required" opens an audit dialog, which resends the value with a reason or reverts it.
 * The results and setup panels are filled from DTOs, take validation results from outside, and
 * their Save methods return true without sending anything.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.CommonUi.ScreenElements.TestLoad;
using NorreRo.CommonUi.Screens.AuditabilityDialog;
using NorreRo.CommonUi.Screens.AuditabilityDialog.ViewModel;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.AWICC.Master.Interfaces;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.ConfirmNAWIIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.ConfirmPreviousIndications;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.RevertNAWIIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.SetNAWIIndicationValue;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.SetNextIndicationRange;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.SetPreviousIndicationRange;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Castle.Core.Logging;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;

namespace NorreRo.AWICC.Screens.NAWIControlInstrument.PreTest.ViewModel
{
    /// <summary>
    /// View model for one indication row. IndicationId is the key for every command it sends, and
    /// SetData can replace it.
    /// </summary>
    public class NAWIControlInstrumentPreTestIndicationViewModel : HubValidableModel, IIndicationObservable
    {
        private readonly IRequestCourier _mediator;
        private bool _isDisposed;
        /// <summary>
        /// Holds at most one observer. While it is null, every notification step is skipped.
        /// </summary>
        private IIndicationObserver _indicationObserver;
        private readonly IAuditabilityDialogFactory _auditabilityDialogFactory;
        private readonly IVisualizationService _visualizationService;
        private RelayAsyncCommand _increaseRangeCommand;
        private RelayAsyncCommand _decreaseRangeCommand;
        private RelayAsyncCommand<decimal?> _confirmCommand;
        private RelayAsyncCommand<decimal?> _confirmPreviousIndicationsCommand;

        protected internal Guid IndicationId { get; protected set; }

        protected internal RangedNumeric NumericIndication { get; set; }

        internal DateTimeOffset ConfirmTimestamp { get; set; }

        public int Position { get; internal set; }

        public string MassUnitOfMeasure { get; private set; }

        public NumericViewModelPropertyEx<decimal> Indication { get; }
        public ViewModelProperty<decimal> Deviation { get; }
        public ViewModelProperty<bool> IsConfirmed { get; } = new ViewModelProperty<bool>(false, ViewModelPropertyOptions.CrudOperation);
        
        /// <summary>
        /// Each command is built on first access and then cached. CanExecute reads the range flags
        /// at evaluation time, so a later SetData changes what the command allows.
        /// </summary>
        public ICommand IncreaseRangeCommand =>
            _increaseRangeCommand ?? (_increaseRangeCommand = new RelayAsyncCommand(IncreaseRange, () => _canIncreaseRange));

        public ICommand DecreaseRangeCommand =>
            _decreaseRangeCommand ?? (_decreaseRangeCommand = new RelayAsyncCommand(DecreaseRange, () => _canDecreaseRange));

        public ICommand ConfirmCommand =>
            _confirmCommand ?? (_confirmCommand = new RelayAsyncCommand<decimal?>(Confirm, c => true));

        /// <summary>
        /// The command parameter is discarded and no token is passed, so ConfirmPreviousIndications
        /// runs with the default cancellation token.
        /// </summary>
        public ICommand ConfirmPreviousIndicationsCommand =>
            _confirmPreviousIndicationsCommand ?? (_confirmPreviousIndicationsCommand = new RelayAsyncCommand<decimal?>(value => ConfirmPreviousIndications(), _ => true));

        /// <summary>
        /// These start as true but are overwritten from the DTO, because the constructor calls
        /// SetData.
        /// </summary>
        private bool _canIncreaseRange = true;
        private bool _canDecreaseRange = true;

        public NAWIControlInstrumentPreTestIndicationViewModel(NAWIControlInstrumentPreTestIndicationDto preTestIndicationDto,
            string uom,
            NAWIControlInstrumentPreTestTranslations translations,
            ILogger logger,
            IRequestCourier mediator,
            IWorkflowStateHook workflowStateHook,
            IAuditabilityDialogFactory auditabilityDialogFactory,
            IVisualizationService visualizationService)
            : base(logger, translations)
        {
            // This is checked before preTestIndicationDto.Id is read a few lines below.
            if (preTestIndicationDto == null)
            {
                throw new ArgumentNullException(nameof(preTestIndicationDto));
            }
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _auditabilityDialogFactory = auditabilityDialogFactory ?? throw new ArgumentNullException(nameof(auditabilityDialogFactory));
            _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));

            // Indication must exist before SetData runs, because SetData writes its value, steps,
            // format and enabled state.
            Indication = new NumericViewModelPropertyEx<decimal>(nameof(Indication), translations, ViewModelPropertyOptions.CrudOperation);
            IndicationId = preTestIndicationDto.Id;
            MassUnitOfMeasure = uom;
            Deviation = new ViewModelProperty<decimal>(ViewModelPropertyOptions.CrudOperation);

            SetData(preTestIndicationDto);
            // The handler is subscribed only after SetData. Any change event raised while loading
            // the initial value finds no handler, so no SetNAWIIndicationValueCommand is sent for
            // it.
            Indication.AfterValueChange += Indication_AfterValueChangeAsync;
        }

        /// <summary>
        /// The first send has no reason. If any returned error has code "reason.required", the
        /// audit dialog opens. If it is accepted, the value is resent with the chosen reason and
        /// Finally shows that second result. If it is declined, the value is reverted and reverted
        /// short-circuits Finally, so the revert's own result is kept. For any other error or a
        /// success, the first result is shown directly.
        /// </summary>
        private async Task Confirm(decimal? value)
        {
            // This is captured by the error lambda so that Finally can prefer the resend result
            // over the first one.
            Result<Unit, IValidationState>? resendResult = null;
            var reverted = false;
            await SendConfirmValueCommand(value)
                .TapErrorIf(
                    c => c.ToErrors().Any(d => d.ErrorCode == "reason.required"),
                    async x =>
                    {
                        var auditVM =
                            _auditabilityDialogFactory.CreateForNAWI(true);

                        // The modal call returns true when the user accepts the dialog, which
                        // means a reason is available in SelectedReason.
                        var shouldConfirm = _visualizationService.ShowModalWorkspace(
                            auditVM,
                            null,
                            false,
                            null);
                        if (shouldConfirm)
                        {
                            // This resends the same value with the chosen reason. The outer
                            // Finally registers this result in place of the first send's
                            // reason error.
                            resendResult = await SendConfirmValueCommand(value, auditVM.SelectedReason.Value.Reason.ToString()).ConfigureAwait(false);
                        }
                        else
                        {
                            // SendRevertValueCommand registers its own result on Indication.
                            // Setting reverted keeps Finally from overwriting it with the reason
                            // error.
                            await SendRevertValueCommand().ConfigureAwait(false);
                            reverted = true;
                        }
                        // The dialog view model is released after either branch, once its selected
                        // reason has been read.
                        _auditabilityDialogFactory.Release(auditVM);
                    })
                .Finally(result => reverted || Indication.RegisterValidatedResult(resendResult ?? result)).ConfigureAwait(false);

            // The observer is notified after every confirm attempt, whether the confirm succeeded,
            // failed or was reverted.
            await NotifyObserver().ConfigureAwait(false);
        }

        /// <summary>
        /// Registers the result with a mapping that yields the sent value, then returns the result
        /// unchanged so it fits in a Finally chain.
        /// </summary>
        private Result<Unit, IValidationState> RegisterValidatedResult(Result<Unit, IValidationState> result, decimal value)
        {
            Indication.RegisterValidatedResult(result, unit => value);
            return result;
        }

        /// <summary>
        /// On success this tells the observer that this row's Position is the selected one. On
        /// failure nothing is registered or notified.
        /// </summary>
        protected async Task ConfirmPreviousIndications(CancellationToken cancellationToken = default)
        {
            await _mediator.Send(new ConfirmNAWIPreTestPreviousIndicationsCommand(IndicationId), cancellationToken)
                .Tap(c => NotifySelectedIndicationChanged(cancellationToken)).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends the revert for this IndicationId and shows the result, success or error, on
        /// Indication.
        /// </summary>
        private async Task SendRevertValueCommand()
        {
            await _mediator.Send(new RevertNAWIIndicationCommand(IndicationId))
                .Finally(result => Indication.RegisterValidatedResult(result)).ConfigureAwait(false);
        }
        
        /// <summary>
        /// Copies every display field from the DTO. A null argument throws before any state
        /// changes.
        /// </summary>
        public void SetData(NAWIControlInstrumentPreTestIndicationDto indication)
        {
            if (indication == null)
            {
                throw new ArgumentNullException(nameof(indication));
            }

            IsConfirmed.SetValue(indication.Confirmed);
            ConfirmTimestamp = indication.TimeStamp;
            // These flags feed the CanExecute predicates of the range commands.
            _canDecreaseRange = indication.CanUsePreviousRange;
            _canIncreaseRange = indication.CanUseNextRange;
            NumericIndication = indication.Value;
            Indication.SetValue(indication.Value);
            // When the DTO gives no step, the increment and decrement fall back to the default
            // value.
            Indication.Increment = indication.Value.IncrementDeltaStep.GetValueOrDefault();
            Indication.Decrement = indication.Value.DecrementDeltaStep.GetValueOrDefault();
            Indication.FormatString = indication.Value.Format;
            Indication.IsEnabled = indication.IsEnabled;
            
            Position = indication.Position;
            Deviation.Populate(indication.Deviation);
            // IndicationId is replaced here, so all later commands target the id from the most
            // recent DTO.
            IndicationId = indication.Id;
        }

        /// <summary>
        /// A null value is sent as 0. The reason stays null unless the audit dialog supplied one.
        /// </summary>
        private async Task<Result<Unit, IValidationState>> SendConfirmValueCommand(decimal? value, string reason = null)
        {
            return await _mediator.Send(new ConfirmNAWIIndicationCommand(IndicationId,  value ?? default(decimal), reason)).ConfigureAwait(false);
        }

        /// <summary>
        /// This is async void because it is an event handler: the event raiser does not await it.
        /// Each edit sends the new value, with null sent as 0, and registers the outcome mapped to
        /// that same value.
        /// </summary>
        private async void Indication_AfterValueChangeAsync(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            await _mediator.Send(new SetNAWIIndicationValueCommand(IndicationId, e.Value ?? default(decimal)))
                .Finally(c => RegisterValidatedResult(c, e.Value ?? default(decimal))).ConfigureAwait(false);
        }

        /// <summary>
        /// The observer is notified only when the command succeeds. A failure is neither registered
        /// nor shown here.
        /// </summary>
        protected async Task IncreaseRange()
        {
            await _mediator.Send(new SetNextNAWIIndicationRangeCommand(IndicationId))
                .Tap(NotifyObserver).ConfigureAwait(false);
        }

        protected async Task DecreaseRange()
        {
            await _mediator.Send(new SetNAWIPreviousIndicationRangeCommand(IndicationId))
                .Tap(NotifyObserver).ConfigureAwait(false);
        }

        /// <summary>
        /// A null argument is ignored, so the current observer is kept. Use DetachObserver to clear
        /// it.
        /// </summary>
        public void AttachObserver(IIndicationObserver indicationObserver)
        {
            if (indicationObserver != null)
            {
                _indicationObserver = indicationObserver;
            }
        }

        private async Task NotifyObserver()
        {
            if (_indicationObserver != null)
            {
                await _indicationObserver.IndicationChanged(this).ConfigureAwait(false);
            }
        }

        private async Task NotifySelectedIndicationChanged(CancellationToken cancellationToken)
        {
            if (_indicationObserver != null)
            {
                await _indicationObserver.SelectedPositionChanged(Position, cancellationToken).ConfigureAwait(false);
            }
        }

        public void DetachObserver()
        {
            _indicationObserver = null;
        }

        /// <summary>
        /// Unsubscribing the value handler stops further edits from sending commands. The flag
        /// makes the unsubscribe run once, while the base Dispose is called on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    Indication.AfterValueChange -= Indication_AfterValueChangeAsync;
                }
                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Save sends nothing and always reports success.
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Builds a DTO from the current state: the edited Indication value, wrapped as a ranged
        /// numeric, plus the fields kept from the last SetData.
        /// </summary>
        internal NAWIControlInstrumentPreTestIndicationDto CreateDto()
        {
            return new NAWIControlInstrumentPreTestIndicationDto(IndicationId,
                RangedNumeric.Create(Numeric.Create(Indication.Value).GetValueOrDefault()),
                Position,
                IsConfirmed.Value,
                ConfirmTimestamp,
                _canDecreaseRange,
                _canIncreaseRange,
                Deviation,
                true);
        }
    }

    /// <summary>
    /// Results panel showing the rounded mean and the standard deviation.
    /// </summary>
    public class NAWIControlInstrumentPreTestResultsViewModel : HubValidableModel, IScreenElement
    {
        public NumericViewModelPropertyEx<decimal> RoundedMeanValue { get; }
        public NumericViewModelPropertyEx<decimal> StandardDeviation { get; }

        public string UnitOfMeasure { get; private set; }

        private bool _isDisposed { get; set; }
        
        public NAWIControlInstrumentPreTestResultsViewModel(ILogger logger, NAWIControlInstrumentPreTestTranslations translations) : base(logger, translations)
        {
            RoundedMeanValue = new NumericViewModelPropertyEx<decimal>(nameof(RoundedMeanValue), translations, ViewModelPropertyOptions.CrudOperation);
            StandardDeviation = new NumericViewModelPropertyEx<decimal>(nameof(StandardDeviation), translations, ViewModelPropertyOptions.CrudOperation);

            // Only StandardDeviation joins the hub's validation and notification, so
            // RoundedMeanValue does not take part in them.
            AddValidables(StandardDeviation);
            AddNotifiables(StandardDeviation);
        }

        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Assigns Value directly. A null results argument throws a NullReferenceException. The
        /// await finishes at once, because no asynchronous work is done.
        /// </summary>
        internal async Task Initialize(NAWIControlInstrumentPreTestResultsDto results, string uom, CancellationToken cancellationToken)
        {
            RoundedMeanValue.Value = results.RoundedMeanValue;
            StandardDeviation.Value = results.StandardDeviation;
            UnitOfMeasure = uom;
            await Task.CompletedTask.ConfigureAwait(false);
        }

        /// <summary>
        /// Unlike Initialize, this tolerates null: a null DTO sets both properties to null.
        /// </summary>
        internal void SetData(NAWIControlInstrumentPreTestResultsDto results)
        {
            RoundedMeanValue.SetValue(results?.RoundedMeanValue);
            StandardDeviation.SetValue(results?.StandardDeviation);
        }

        /// <summary>
        /// Validation outcomes for the results are all shown on StandardDeviation.
        /// </summary>
        internal void RegisterValidationResult(Result<Unit, IValidationState> result)
        {
            StandardDeviation.RegisterNotifiedResult(result);
        }

        /// <summary>
        /// Removes StandardDeviation from the hub lists once. The base Dispose is called on every
        /// call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveValidables(StandardDeviation);
                    RemoveNotifiables(StandardDeviation);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Setup panel showing article data, the nominal gross weight and an editable test load.
    /// </summary>
    public class NAWIControlInstrumentPreTestSetupViewModel : HubValidableModel, IScreenElement
    {
        private bool _isDisposed;
        private readonly IRequestCourier _requestCourier;
        private readonly ITestLoadViewModelFactory _loadViewModelFactory;
        private string _articleId;
        private string _articleName;

        /// <summary>
        /// For example, ArticleId "A1" and ArticleName "Bolt" give: A1 : "Bolt".
        /// </summary>
        public string ArticleNameId => _articleId + " : \"" + _articleName + "\"";
        public decimal NominalGrossWeight { get; private set; }
        public string UnitOfMeasure { get; private set; }

        public NAWITestLoadViewModel TestLoadViewModel { get; }

        public NAWIControlInstrumentPreTestSetupViewModel(ILogger logger, 
            IRequestCourier courier, 
            ITestLoadViewModelFactory testLoadViewModelFactory, 
            NAWIControlInstrumentPreTestTranslations translations) : base(logger, translations)
        {
            _loadViewModelFactory = testLoadViewModelFactory ?? throw new ArgumentNullException(nameof(testLoadViewModelFactory));
            // The test-load model comes from the factory and is returned to it in Dispose.
            TestLoadViewModel = _loadViewModelFactory.CreateTypedModel<NAWITestLoadViewModel>();

            _requestCourier = courier ?? throw new ArgumentNullException(nameof(courier));


            // The test load is the only member this panel adds to the hub's validation and
            // notification lists.
            AddValidables(TestLoadViewModel);
            AddNotifiables(TestLoadViewModel);
        }

        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// IsReadonly is first set to false and then ends as the inverse of isEnabled, while weight
        /// changes are allowed only when isEnabled is true.
        /// </summary>
        internal void Initialize(NAWIControlInstrumentPreTestSetupDto testSetupDto, bool isEnabled)
        {
            if (testSetupDto == null)
            {
                throw new ArgumentNullException(nameof(testSetupDto));
            }

            TestLoadViewModel.IsReadonly = false;
            NominalGrossWeight = testSetupDto.NominalGrossWeight;
            UnitOfMeasure = testSetupDto.MassUnitOfMeasure;
            _articleId  = testSetupDto.ArticleId;
            _articleName = testSetupDto.ArticleName;
            TestLoadViewModel.IsWeightChangeAvailable = isEnabled;
            TestLoadViewModel.IsReadonly = !isEnabled;
        }

        /// <summary>
        /// Applies the same enabled mapping as Initialize without touching the article data.
        /// </summary>
        internal void SetState(bool isEnabled)
        {
            TestLoadViewModel.IsWeightChangeAvailable = isEnabled;
            TestLoadViewModel.IsReadonly = !isEnabled;
        }
        internal void RegisterValidationResult(Result<Unit, IValidationState> result)
        {
            TestLoadViewModel.RegisterValidatedResult(result);
        }
        /// <summary>
        /// The test load is read from the child view model. Article and weight come from the last
        /// Initialize.
        /// </summary>
        public NAWIControlInstrumentPreTestSetupDto CreateDto()
        {
            return new NAWIControlInstrumentPreTestSetupDto
            {
                ArticleId = _articleId,
                ArticleName = _articleName,
                TestLoad = TestLoadViewModel.TestLoad,
                NominalGrossWeight = NominalGrossWeight
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // The child model goes back to the factory that created it, and only when
                    // disposing is true.
                    _loadViewModelFactory.ReleaseModel(TestLoadViewModel);
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The new test load is applied only while the panel is editable, so a read-only panel
        /// keeps its current load. A null setup throws only in the editable case.
        /// </summary>
        internal void SetData(NAWIControlInstrumentPreTestSetupDto setup)
        {
            if (!TestLoadViewModel.IsReadonly)
            {
                TestLoadViewModel.SetTestLoad(setup.TestLoad);
            }
        }
    }
}
