/*
 * Drives the wizard screen for a package calibration test, loading the current article's
 * calibration through the request courier and showing it as a reference-weights test load plus an
 * execution element of indication entries. Init chains the steps in order: perform the
 * calibration, read the completed flag, load the calibration, fill display values, set up the
 * nominal test load and the execution entries, compute results, then evaluate state. Edits, domain
 * events and LMDC or AWI exchanges all end in a result recalculation, a validation-state refresh,
 * or both. RefreshValidationState feeds a state DTO to the state manager and turns its answer into
 * the read-only, abandon, restart, LMDC-load and send-to-AWI flags. Dispose detaches every handler
 * and subscription the class attached and releases the elements it created.
 */
using CSharpFunctionalExtensions;

using MediatR;

using NorreRo.AWICC.Master;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.AWICC.Screens.CommonElements.Factories;
using NorreRo.Common.Application;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.AbandonTestLoadCalibration;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.CompleteTestLoadCalibration;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.PerformTestLoadCalibration;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.RestartTest;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SendTestToAWI;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SetLMDCData;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Commands.SetPackageCalibration;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.CalculateTestLoadCalibrationResults;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.GetCompleted;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.GetTestLoadCalibration;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.GetTestLoadCalibrationTestOrder;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.State;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

using ILogger = Castle.Core.Logging.ILogger;
using TestLoadDto = PRIRONOR.Certificates.Shared.Application.Common.Dto.TestLoadDto;
using NominalValueIndicationValueChanged = PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects.NominalValueIndicationValueChanged;
using StateExtensions = NorreRo.AWICC.Workflow.ProgressScreenWorkflows.Extensions.StateExtensions;

namespace NorreRo.AWICC.Screens.PackageCalibration.ViewModel;

public sealed class PackageCalibrationViewModel :
    AwiccTestViewModel,
    IAbandonableWizardViewModel
{
#pragma warning restore CA1506

    private readonly IDeviceSettingsService _deviceSettingsService;
    private readonly IDomainEventSubscriptionManager _eventSubscriptionManager;
    private readonly PackageCalibrationTranslations _packageCalibrationTranslations;
    private readonly IDirectConnectionService _directConnectionService;
    private readonly IScreenElementFactory _screenElementFactory;
    private readonly IAwiccTestLoadViewModelFactory _testLoadViewModelFactory;
    private readonly IDialogService _dialogService;

    /// <summary>
    /// Turns the DTO built by CreateStateDto, plus any nominal-value validation errors, into the
    /// flags that enable or lock each part of the screen.
    /// </summary>
    private readonly IValidationStateManager<TestLoadCalibrationStateDto> _stateManager;
    /// <summary>
    /// Guards Dispose so the cleanup runs at most once.
    /// </summary>
    private bool _disposed;
    /// <summary>
    /// Set only by SetIsCompleted and passed into the state DTO as Completed; it keeps its last
    /// value if the completed query fails.
    /// </summary>
    private bool _completed;

    /// <summary>
    /// Filled from the calibration DTO and again by RefreshData after a send, and copied into the
    /// state DTO.
    /// </summary>
    public ViewModelProperty<bool> TestSentToAWI { get; } = new(ViewModelPropertyOptions.WithChangeTracking);
    public ICommand LoadLMDCCommand { get; }
    public ICommand SendTestToAWICommand { get; }
    public ViewModelProperty<string> TestLoadId { get; } = new(ViewModelPropertyOptions.WithChangeTracking);
    public ViewModelProperty<int> ConveyorNumber { get; } = new(ViewModelPropertyOptions.WithChangeTracking);
    public IChangeableString Description { get; set; }
    public ViewModelProperty<string> TestLoadName { get; } = new(ViewModelPropertyOptions.WithChangeTracking);
    public NumericViewModelPropertyEx<decimal> NominalGrossWeight { get; }
    public PackageCalibrationTestLoadViewModel ReferenceWeightsTestLoadViewModel { get; private set; }
    public PackageCalibrationExecutionViewModel Execution { get; }


    public ViewModelProperty<string> MassUnitOfMeasure { get; } = new(ViewModelPropertyOptions.WithChangeTracking);
    public ViewModelProperty<string> AWIUnitOfMeasure { get; } = new(ViewModelPropertyOptions.WithChangeTracking);
    public NumericViewModelPropertyEx<decimal> ReferenceNetValue { get; }
    public NumericViewModelPropertyEx<decimal> ReferenceGrossValue { get; }
    public NumericViewModelPropertyEx<decimal> MeasurementUncertainty { get; }
    /// <summary>
    /// Null-safe: yields false when Execution or its Indications list is null.
    /// </summary>
    private protected override bool AnyIndicationsConfirmed => Execution?.Indications?.Any(x => x.IsConfirmed) == true;

    /// <summary>
    /// Besides both child view models being valid, every indication must be confirmed; an empty
    /// Indications list passes that part, because All on an empty sequence is true.
    /// </summary>
    public override bool IsValid =>
        Execution.IsValid &&
        ReferenceWeightsTestLoadViewModel.IsValid &&
        Execution.Indications.All(c => c.IsConfirmed);

    public PackageCalibrationViewModel(
        ILogger logger,
        IRequestCourier requestCourier,
        PackageCalibrationTranslations packageCalibrationTranslations,
        IAwiccTestLoadViewModelFactory testLoadViewModelFactory,
        IScreenElementFactory screenElementFactory,
        IDeviceSettingsService deviceSettingsService,
        IWorkflowStateHook workflowStateHook,
        IDomainEventSubscriptionManager eventSubscriptionManager,
        IValidationStateManager<TestLoadCalibrationStateDto> stateManager,
        IHeaderModel headerModel,
        IDirectConnectionService directConnectionService,
        IDialogService dialogService,
        MasterTranslations masterTranslations)
        : base(directConnectionService,
               headerModel,
               logger,
               requestCourier,
               masterTranslations,
               packageCalibrationTranslations?.Title,
               workflowStateHook,
               AwiccTestType.PackageCalibration)
    {
        // Every dependency is null-checked; the translations object reaches base through a
        // null-conditional, so base construction runs before its check throws.
        _stateManager = stateManager ?? throw new ArgumentNullException(nameof(stateManager));
        _packageCalibrationTranslations = packageCalibrationTranslations ??
                                          throw new ArgumentNullException(nameof(packageCalibrationTranslations));
        _testLoadViewModelFactory = testLoadViewModelFactory ?? throw new ArgumentNullException(nameof(testLoadViewModelFactory));
        _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
        _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
        _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        _directConnectionService = directConnectionService ?? throw new ArgumentNullException(nameof(directConnectionService));
        _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));

        // The same instance is used for the whole life of the screen and is handed back to the
        // factory in Dispose.
        ReferenceWeightsTestLoadViewModel =
            _testLoadViewModelFactory.CreatePackageCalibrationTestLoadViewModel();
        NominalGrossWeight = new NumericViewModelPropertyEx<decimal>(nameof(NominalGrossWeight),
            _packageCalibrationTranslations,
            ViewModelPropertyOptions.WithChangeTracking);
        ReferenceNetValue = new NumericViewModelPropertyEx<decimal>(nameof(ReferenceNetValue),
            _packageCalibrationTranslations,
            ViewModelPropertyOptions.WithChangeTracking);
        ReferenceGrossValue = new NumericViewModelPropertyEx<decimal>(nameof(ReferenceGrossValue),
            _packageCalibrationTranslations,
            ViewModelPropertyOptions.WithChangeTracking);
        MeasurementUncertainty = new NumericViewModelPropertyEx<decimal>(nameof(MeasurementUncertainty),
            _packageCalibrationTranslations,
            ViewModelPropertyOptions.WithChangeTracking);

        ReferenceWeightsTestLoadViewModel.ToolTip =
            ChangeableString.Create(_packageCalibrationTranslations, x => x.TestLoadHint);

        // The execution element is created by key and must be released to the same factory in
        // Dispose.
        Execution = _screenElementFactory.CreateElement<PackageCalibrationExecutionViewModel>("PACKAGE-CALIBRATION-EXECUTION");
        // Each subscription is registered against this instance, so
        // UnsubscribeAllSubscriptions(this) in Dispose removes all three together.
        _eventSubscriptionManager.Subscribe<IndicationConfirmed>(this, (ev, token) => IndicationConfirmedHandler(ev));
        _eventSubscriptionManager.Subscribe<NominalValueIndicationValueChanged>(this,
            NominalValueIndicationValueChangedHandler);
        _eventSubscriptionManager.Subscribe<IndicationValueAuditRequested>(this,
            RequestIndicationValueAudit);
        // Registers both children so that their validity and change notifications flow through the
        // base view model.
        AddValidables(Execution, ReferenceWeightsTestLoadViewModel);
        AddNotifiables(Execution, ReferenceWeightsTestLoadViewModel);

        // The can-execute delegates read CanLoadFromLMDC and CanSendTestToAWI, which only
        // RefreshValidationState assigns.
        LoadLMDCCommand = new RelayCommand(LoadFromLMDC, () => CanLoadFromLMDC);
        SendTestToAWICommand = new RelayCommand(async () => await SendTestToAWI(CancellationToken.None).ConfigureAwait(true),
            () => CanSendTestToAWI);
    }

    /// <summary>
    /// Each Tap or Bind after the first send runs only if everything before it succeeded, so a
    /// failed perform command leaves the screen without its initial data. SetIsCompleted runs
    /// before RefreshValidationState so that the state DTO already carries the completed flag.
    /// </summary>
    protected override async Task Init(CancellationToken cancellationToken)
    {
        // Set before the chain starts, so the conveyor number is shown even if the perform command
        // fails.
        ConveyorNumber.Value = State.TestId.ConveyorNumber;

        await RequestCourier.Send(new PerformTestLoadCalibrationCommand(StateExtensions.ToDto(State)),
                cancellationToken)
            .Tap(_ => base.Init(cancellationToken))
            .Tap(_ => SetIsCompleted(cancellationToken))
            .Bind(_ => RequestCourier.Send(new GetTestLoadCalibrationQuery(State.TestId.ArticleId),
                cancellationToken))
            .Tap(InitializeDisplayedValues)
            .Tap(testLoad => InitializeNominalWeight(testLoad, cancellationToken))
            .Tap(() => InitializeExecution(cancellationToken))
            .Tap(() => RefreshResults(cancellationToken))
            .Tap(() => RefreshValidationState(cancellationToken))
            .ConfigureAwait(true);
    }

    /// <summary>
    /// Reloads the calibration to pick up the flags a send or an LMDC load has changed. The
    /// validation refresh sits outside the chain and runs even when the query fails.
    /// </summary>
    private async Task RefreshData(CancellationToken cancellationToken)
    {
        await RequestCourier.Send(new GetTestLoadCalibrationQuery(State.TestId.ArticleId), cancellationToken)
            .Tap(res => TestSentToAWI.Value = res.TestSentToAWI)
            .Tap(res => TestResultsCollected = res.TestResultsCollected)
            .Tap(res => Execution.Initialize(MassUnitOfMeasure.Value, cancellationToken))
            .ConfigureAwait(false);

        await RefreshValidationState(cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Picks the description by instrument type. A non-AWI control instrument fills the
    /// manufacturer, model and serial number into NAWIDescription; otherwise lane and conveyor fill
    /// LaneConveyorDescription, so lane 2 and conveyor 3 give that text with 2 and 3 in its
    /// placeholders.
    /// </summary>
    private void InitializeDisplayedValues(TestLoadCalibrationDto dto)
    {
        Description = dto.UseNonAWIControlInstrument
            ? ChangeableString.Create(_packageCalibrationTranslations,
                x => string.Format(CultureInfo.CurrentCulture, x.NAWIDescription, dto.NAWIManufacturer, dto.NAWIModel, dto.NAWISerialNumber))
            : ChangeableString.Create(_packageCalibrationTranslations,
                x => string.Format(CultureInfo.CurrentCulture, x.LaneConveyorDescription, State.TestId.LaneNumber, State.TestId.ConveyorNumber));
        TestLoadId.Value = dto.TestLoadId;
        TestLoadName.Value = dto.Name;
        NominalGrossWeight.Value = dto.NominalGrossWeight;
        IsManualEntry.Value = dto.IsManualEntry;
        TestSentToAWI.Value = dto.TestSentToAWI;
        MassUnitOfMeasure.Value = dto.TestUnitOfMeasure;
        AWIUnitOfMeasure.Value = dto.AWIUnitOfMeasure;
    }

    /// <summary>
    /// Detaches the change handler first, so that the setup below does not fire validation
    /// refreshes and a repeated call, as from Restart, does not attach the handler twice.
    /// </summary>
    private async Task InitializeNominalWeight(TestLoadCalibrationDto testLoad, CancellationToken cancellationToken)
    {
        ReferenceWeightsTestLoadViewModel!.AfterChange -= TestLoadViewModelChangedHandler;

        await ReferenceWeightsTestLoadViewModel!.Initialize(MassUnitOfMeasure,
                testLoad.UseNonAWIControlInstrument,
                cancellationToken)
            .ConfigureAwait(true);
        // The nominal load is always offered as the suggestion, whether or not a reference load is
        // stored.
        var nominalWeight = testLoad.NominalWeight.TestLoad;
        ReferenceWeightsTestLoadViewModel.SuggestedTestLoad = nominalWeight;

        // With no stored reference load, the nominal load with no weights is used and shown
        // read-only. Otherwise the stored value is applied onto the nominal load together with the
        // stored weight IDs, defaulting to an empty array when those are null.
        var testLoadDto = testLoad.ReferenceWeightsTestLoad is null
            ? new TestLoadDto
            {
                TestLoad = nominalWeight,
                UsedWeights = Array.Empty<WeightId>()
            }
            : new TestLoadDto
            {
                TestLoad = nominalWeight.Set(testLoad.ReferenceWeightsTestLoad!.Value),
                UsedWeights = testLoad.WeightIds?.ToArray() ?? Array.Empty<WeightId>()
            };


        ReferenceWeightsTestLoadViewModel
            .SetTestLoad(dto: testLoadDto,
                isReadOnly: testLoad.ReferenceWeightsTestLoad is null);

        // A default load taken from the nominal weight is persisted at once, so the stored
        // calibration matches what the screen shows.
        if (testLoad.ReferenceWeightsTestLoad is null)
        {
            await RequestCourier.Send(new SetPackageCalibrationCommand(StateExtensions.ToDto(State))
                        { TestLoad = new TestLoadCandidate { TestLoad = ReferenceWeightsTestLoadViewModel.TestLoad } },
                    cancellationToken)
                .ConfigureAwait(false);
        }

        // Reattached only after the test load is in place, so later user edits trigger validation.
        ReferenceWeightsTestLoadViewModel!.AfterChange += TestLoadViewModelChangedHandler;
        ReferenceWeightsTestLoadViewModel.AfterPopupClosedHandler += ReferenceWeightsTestLoadViewModel_AfterPopupClosedHandler;
    }

    /// <summary>
    /// Refreshes validation when the test-load popup closes; as an async void event handler, any
    /// exception it throws is not observed by a caller.
    /// </summary>
    private async void ReferenceWeightsTestLoadViewModel_AfterPopupClosedHandler(object sender, bool e)
    {
        await RefreshValidationState(CancellationToken.None).ConfigureAwait(true);
    }

    /// <summary>
    /// Handlers are removed from the current entries before Initialize and added to the entries
    /// that exist afterwards, so entries dropped by Initialize keep no handler and the kept or new
    /// ones get one each.
    /// </summary>
    private async Task InitializeExecution(CancellationToken cancellationToken)
    {
        foreach (var indicationViewModel in Execution.Indications)
        {
            indicationViewModel.Indication.AfterValueChange -= RefreshResultsHandler;
        }

        await Execution.Initialize(MassUnitOfMeasure.Value, cancellationToken)
            .ConfigureAwait(true);

        foreach (var indicationViewModel in Execution.Indications)
        {
            indicationViewModel.Indication.AfterValueChange += RefreshResultsHandler;
        }
    }

    private async Task SetIsCompleted(CancellationToken cancellationToken)
    {
        // The flag is assigned only on success.
        await RequestCourier.Send(new GetTestLoadCalibrationCompletedQuery(State.TestId.ArticleId),
                cancellationToken)
            .Tap(completed => { _completed = completed; })
            .ConfigureAwait(true);
    }

    /// <summary>
    /// Results are computed only when the test load and all four deconstructed entries are present
    /// and valid. Otherwise the method returns early and the previously shown results stay as they
    /// are.
    /// </summary>
    private async Task RefreshResults(CancellationToken cancellationToken)
    {
        // The deconstruction order is first indication, first test load, second test load, second
        // indication, and it maps to StandardWeight1, TestLoad1, TestLoad2 and StandardWeight2
        // below.
        var (firstIndication, firstTestLoad, secondTestLoad, secondIndication) = Execution;

        if (!ReferenceWeightsTestLoadViewModel.IsValid ||
            firstIndication?.IsValid != true ||
            firstTestLoad?.IsValid != true ||
            secondTestLoad?.IsValid != true ||
            secondIndication?.IsValid != true)
        {
            return;
        }

        // GetValueOrDefault cannot silently yield zero here, because the validity checks above
        // have already passed.
        var result = await RequestCourier.Send(new CalculateTestLoadCalibrationResultsQuery
                {
                    ArticleId = State.TestId.ArticleId,
                    Stage = State.TestId.Stage,
                    LaneNumber = State.TestId.LaneNumber,
                    ConveyorNumber = ConveyorNumber,
                    NominalWeight = ReferenceWeightsTestLoadViewModel.Load.Value.GetValueOrDefault(),
                    StandardWeight1 = firstIndication.Indication.Value.GetValueOrDefault(),
                    TestLoad1 = firstTestLoad.Indication.Value.GetValueOrDefault(),
                    TestLoad2 = secondTestLoad.Indication.Value.GetValueOrDefault(),
                    StandardWeight2 = secondIndication.Indication.Value.GetValueOrDefault(),
                    WeightIds = ReferenceWeightsTestLoadViewModel.TestLoad.UsedWeights,
                    AWIMassUnitOfMeasure = AWIUnitOfMeasure.Value
                },
                cancellationToken)
            .ConfigureAwait(true);

        // Registered whether the calculation succeeded or failed, so the result fields show either
        // the values or the validation errors.
        RegisterValidatedResults(result);
    }

    /// <summary>
    /// Fires on every value change of an indication entry; this is the path by which typed values
    /// lead to recalculated results.
    /// </summary>
    private async void RefreshResultsHandler(object sender, AfterValueChangeEventArgs<decimal?> e)
    {
        await RefreshResults(CancellationToken.None).ConfigureAwait(true);
    }

    private async void TestLoadViewModelChangedHandler(object sender, AfterChangeEventArgs e)
    {
        await RefreshValidationState(CancellationToken.None).ConfigureAwait(true);
    }

    /// <summary>
    /// Single throws if no entry, or more than one, has the confirmed indication's ID.
    /// </summary>
    private async Task IndicationConfirmedHandler(IndicationConfirmed confirmedIndication)
    {
        var indicationViewModel = Execution.Indications.Single(d => d.IndicationId == confirmedIndication.IndicationId.Id);

        // The timestamp is set before the confirmed flag, so anything reacting to the flag sees
        // the timestamp already in place.
        indicationViewModel.ConfirmTimestamp = confirmedIndication.ConfirmTimestamp;
        indicationViewModel.IsConfirmed.SetValue(true);

        await RefreshValidationState(CancellationToken.None).ConfigureAwait(false);
    }

    /// <summary>
    /// Read-only state and weight-change availability are always set as opposites.
    /// </summary>
    private void SetSetupReadOnly(bool value)
    {
        ReferenceWeightsTestLoadViewModel.IsReadonly = value;
        ReferenceWeightsTestLoadViewModel.IsWeightChangeAvailable = !value;
    }

    /// <summary>
    /// Results are recalculated only when Execution reports that it applied the change.
    /// </summary>
    private async Task NominalValueIndicationValueChangedHandler(NominalValueIndicationValueChanged ev,
                                                                 CancellationToken cancellationToken)
    {
        if (!Execution.HandleNominalValueChange(ev))
            return;

        await RefreshResults(cancellationToken).ConfigureAwait(true);
    }

    /// <summary>
    /// Finally runs whether or not the nominal-value validation failed. A failure's errors are
    /// passed to the state manager, which can then lock parts of the screen through the flags
    /// below.
    /// </summary>
    private async Task RefreshValidationState(CancellationToken cancellationToken)
    {
        await ReferenceWeightsTestLoadViewModel
            .ValidateNominalValue(cancellationToken)
            .Finally(async result =>
            {
                ReferenceWeightsTestLoadViewModel
                    .RegisterValidatedResult(result);
                // Keeps the displayed load format in step with the test load after the validation
                // result is registered.
                ReferenceWeightsTestLoadViewModel
                    .SynchronizeLoadFormatWithTestLoad();

                var stateDto = await
                    (result.IsFailure
                        ? _stateManager.EvaluateObjectState(CreateStateDto(), result.Error.ToErrors(), cancellationToken)
                        : _stateManager.EvaluateObjectState(CreateStateDto(), cancellationToken))
                    .ConfigureAwait(true);

                SetSetupReadOnly(!stateDto.CurrentState.SetupEnabled);
                Execution.SetReadOnly(!stateDto.CurrentState.ExecutionEnabled);
                CanBeAbandoned.SetValue(stateDto.CurrentState.CanAbandon, ValueChangeEvents.All);
                CanBeRestarted.SetValue(stateDto.CurrentState.CanRestart, ValueChangeEvents.All);
                CanLoadFromLMDC = stateDto.CurrentState.LoadTestResultsEnabled;
                CanSendTestToAWI = (stateDto.CurrentState.SendTestToAWIEnabled);
            })
            .ConfigureAwait(true);
    }

    /// <summary>
    /// The scalar values are captured when the method is called, but the indication summaries come
    /// from a deferred Select, so they are produced when the DTO's Indications is enumerated.
    /// </summary>
    private TestLoadCalibrationStateDto CreateStateDto()
    {
        return new TestLoadCalibrationStateDto
        {
            Indications = Execution.Indications.Select(d => d.ToSummaryDto()),
            IsManualEntry = IsManualEntry.Value,
            TestSentToAWI = TestSentToAWI.Value,
            ArticleId = State.TestId.ArticleId,
            Completed = _completed,
        };
    }

    /// <summary>
    /// Events for an unknown indication, or null events, are ignored.
    /// </summary>
    private async Task RequestIndicationValueAudit(IndicationValueAuditRequested ev,
                                                   CancellationToken cancellationToken)
    {
        var indicationViewModel = Execution.Indications.FirstOrDefault(x => x.IndicationId == ev?.IndicationId?.Id);

        if (indicationViewModel == null)
            return;

        var valueValidation = await indicationViewModel.AuditValueChange(ev).ConfigureAwait(false);

        // Validation is refreshed only when the audit returns a definite false; no value or true
        // ends the handler.
        if (valueValidation.HasNoValue || valueValidation.Value)
            return;

        await RefreshValidationState(cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Completes the calibration with the result values shown on screen, with any empty value sent
    /// as 0, and reports only whether the command succeeded.
    /// </summary>
    protected override Task<bool> Accept(CancellationToken cancellationToken)
    {
        var request = new CompleteTestLoadCalibrationCommand(ArticleId: State.TestId.ArticleId,
            new TestLoadCalibrationResultsDto
            {
                ReferenceNetWeight = ReferenceNetValue.Value.GetValueOrDefault(),
                ReferenceGrossWeight = ReferenceGrossValue.Value.GetValueOrDefault(),
                MeasurementUncertainty = MeasurementUncertainty.Value.GetValueOrDefault()
            });

        var result = RequestCourier.Send(request, cancellationToken);

        return result.Finally(x => x.IsSuccess);
    }

    /// <summary>
    /// Each property takes its own field from the result; the selector falls back to 0 when the DTO
    /// is null. The result is passed through unchanged.
    /// </summary>
    private Result<TestLoadCalibrationResultsDto, IValidationState> RegisterValidatedResults(
        Result<TestLoadCalibrationResultsDto, IValidationState> result)
    {
        ReferenceGrossValue.RegisterValidatedResult(result, services => services?.ReferenceGrossWeight ?? 0m);
        ReferenceNetValue.RegisterValidatedResult(result, services => services?.ReferenceNetWeight ?? 0m);
        MeasurementUncertainty.RegisterValidatedResult(result, services => services?.MeasurementUncertainty ?? 0m);

        return result;
    }

    /// <summary>
    /// The fetched order's response is handed to SaveDataFromLMDC, without a cancellation token.
    /// </summary>
    private void LoadFromLMDC()
    {
        _directConnectionService.FetchTestOrderResponse<PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC.TestOrder,
            TestOrderDto>(testOrder => SaveDataFromLMDC(testOrder, cancellationToken: CancellationToken.None), CancellationToken.None);
    }

    /// <summary>
    /// The test order is fetched first. Only on success is it sent over the direct connection,
    /// whose callback records the send through SendPackageCalibrationTestToAWICommand.
    /// </summary>
    private async Task SendTestToAWI(CancellationToken cancellationToken)
    {
        (await RequestCourier.Send(new GetPackageCalibrationTestOrderQuery(Stage: State.TestId.Stage,
                    LaneNumber: State.TestId.LaneNumber,
                    ConveyorNumber: State.TestId.ConveyorNumber,
                    ArticleId: State.TestId.ArticleId),
                cancellationToken)
            .ConfigureAwait(false))
            .Tap(testOrder =>
                _directConnectionService.SendTestOrder<TestOrderDto, PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC.TestOrder>(testOrder,
                    async _ =>
                        await RequestCourier.Send(new SendPackageCalibrationTestToAWICommand(
                                ArticleId: State.TestId.ArticleId),
                            cancellationToken).ConfigureAwait(false),
                    cancellationToken));

        // Runs whatever the query returned, so TestSentToAWI and the other flags are re-read from
        // the stored calibration.
        await RefreshData(cancellationToken).ConfigureAwait(true);
    }

    /// <summary>
    /// The weighing records are read through a null-conditional chain, so a missing level anywhere
    /// passes null to the command. Errors are first shown through OnLMDCError; then Finally always
    /// refreshes the data and, on success only, applies each returned value change to Execution.
    /// The outcome is returned as a unit result with the same success or error.
    /// </summary>
    private Task<Result<Unit, IValidationState>> SaveDataFromLMDC(TestOrderDto dto, CancellationToken cancellationToken)
    {
        return RequestCourier
            .Send(new SetPackageCalibrationLMDCCommand(
                    dto?.AWITestOrderResponse?.Test?.TestExecution?.WeighingIndicationRecords,
                    StateExtensions.ToDto(State)),
                cancellationToken)
            .TapError(OnLMDCError)
            .Finally(async result =>
            {
                await RefreshData(cancellationToken).ConfigureAwait(true);
                if (result.IsSuccess)
                {
                    foreach (var c in result.Value)
                    {
                        Execution.HandleLMDCValueChange(c);
                    }
                }

                return result.AsUnit();
            });
    }

    /// <summary>
    /// Only the LMDCFileCorruptedError code shows a dialog; other errors go no further here.
    /// </summary>
    private void OnLMDCError(IValidationState validationState)
    {
        if (validationState.ToErrors().Any(x => x.ErrorCode == "LMDCFileCorruptedError"))
        {
            _dialogService.ShowOkDialog(
                ChangeableString.Create(_packageCalibrationTranslations, t => t.LMDCErrorTitle),
                description: ChangeableString.Create(_packageCalibrationTranslations, t => t.LMDCFileCorruptedError),
                okDescription: ChangeableString.Create(string.Empty));
        }
    }

    /// <summary>
    /// Sends the restart with the audit reason as text, then reloads and rebuilds the screen like
    /// Init, but without the perform command, base.Init or the completed query.
    /// </summary>
    public override async Task Restart(ValueChangeReason? context, CancellationToken cancellationToken)
    {
        await RequestCourier.Send(
                new RestartTestLoadCalibrationTestCommand(ArticleId: State.TestId.ArticleId,
                    AuditReason: context?.ToString(), State.TestId.ConveyorNumber), cancellationToken)
            .Bind(
                _ => RequestCourier.Send(new GetTestLoadCalibrationQuery(ArticleId: State.TestId.ArticleId),
                    cancellationToken))
            .Tap(
                () => { SetSetupReadOnly(false); })
            .Tap(InitializeDisplayedValues)
            .Tap(
                testLoad => testLoad.ReferenceWeightsTestLoad = null)
            .Tap(
                testLoad => InitializeNominalWeight(testLoad, cancellationToken))
            .Tap(() => InitializeExecution(cancellationToken))
            .Tap(() => RefreshResults(cancellationToken))
            .Tap(() => RefreshValidationState(cancellationToken))
            .ConfigureAwait(false);
    }

    /// <summary>
    /// An LMDC restart is handled as an ordinary LMDC load.
    /// </summary>
    private protected override async Task<Result<Unit, IValidationState>> RestartLMDC(TestOrderDto dto, CancellationToken cancellationToken)
    {
        return await SaveDataFromLMDC(dto, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns false without sending anything when the screen cannot be abandoned.
    /// </summary>
    public async Task<bool> Abandon(CancellationToken cancellationToken)
    {
        if (!CanBeAbandoned)
            return false;

        // The test load is cleared first; Check sends the abandon command only if that succeeded
        // and fails the whole result if the abandon fails.
        var result = await RequestCourier.Send(new SetPackageCalibrationCommand(StateExtensions.ToDto(State))
                { TestLoad = null },
                cancellationToken)
            .Check(_ => RequestCourier.Send(new AbandonTestLoadCalibrationTestCommand(State.TestId.ArticleId),
                cancellationToken))
            .ConfigureAwait(false);

        return result.IsSuccess;
    }

    /// <summary>
    /// Releases resources only on an explicit dispose and only once, but always calls base.Dispose.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                ReferenceWeightsTestLoadViewModel.AfterChange -= TestLoadViewModelChangedHandler;
                // Detaches from the entries as they are now, the same set InitializeExecution last
                // attached to.
                foreach (var indicationViewModel in Execution.Indications)
                {
                    indicationViewModel.Indication.AfterValueChange -= RefreshResultsHandler;
                }

                RemoveValidables(Execution, ReferenceWeightsTestLoadViewModel);
                RemoveNotifiables(Execution, ReferenceWeightsTestLoadViewModel);
                _screenElementFactory.ReleaseElement(Execution);
                _testLoadViewModelFactory.Release(ReferenceWeightsTestLoadViewModel);
                _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
            }

            _disposed = true;
        }

        base.Dispose(disposing);
    }
}
