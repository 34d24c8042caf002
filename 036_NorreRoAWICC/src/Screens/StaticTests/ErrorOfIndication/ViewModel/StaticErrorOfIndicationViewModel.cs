/*
 * Runs the static error-of-indication test screen by combining a setup, an execution and a results
 * sub-view model, with all persistence and calculation done through commands and queries sent via
 * RequestCourier. Init loads the device mass unit, the test itself and the three parts, and only
 * then attaches the change handlers. Each edit to a test load or to the number of test points
 * sends a command. The test is then read again, and ValidateAndSetState runs test-level validation
 * and indication-state evaluation and pushes the results back into all three parts. LMDC import
 * and sending to AWI go through the direct connection service and end with the same refresh, while
 * _currentPosition records which indication position was last evaluated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Extensions;
using NorreRo.AWICC.Master;
using NorreRo.AWICC.Master.Interfaces;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows.Extensions;
using NorreRo.Common.Application;
using NorreRo.Common.Domain.StateManager;
using NorreRo.CommonUi.Screens.TestLoadLookup;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceUnitOfMeasures;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.CompleteTest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.CreateSEOITest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.ResetTest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SendTestToAWI;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SendTestToAWI;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetLMDCData;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetNumberOfTestPoints;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetTestLoadValue;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Queries.GetSEOITest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Queries.GetSEOITestOrder;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Queries.GetTestExists;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.State;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.State.Indications;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC;
using TestLoadDto = PRIRONOR.Certificates.Shared.Application.Common.Dto.TestLoadDto;
using PRIRONOR.WPF.MVVM;
using StateExtensions = NorreRo.AWICC.Workflow.ProgressScreenWorkflows.Extensions.StateExtensions;

namespace NorreRo.AWICC.Screens.StaticTests.ErrorOfIndication.ViewModel
{
    /// <summary>
    /// Implements IIndicationObserver and passes itself to the execution part, so that indication
    /// edits come back through IndicationChanged.
    /// </summary>
    public class StaticErrorOfIndicationViewModel : AwiccTestViewModel, IIndicationObserver
    {
        /// <summary>
        /// Creates the three sub-view models by element key and releases them again in Dispose.
        /// </summary>
        private readonly IScreenElementFactory _screenElementFactory;
        private readonly StaticErrorOfIndicationTranslations _translations;
        /// <summary>
        /// Guards Dispose so that the unsubscribing and releasing happen at most once.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Set in Init from the device unit query and passed to the setup and execution parts. It
        /// stays null if that query fails.
        /// </summary>
        private string _massUnitOfMeasure;
        /// <summary>
        /// Validates the whole test DTO, and its result drives field errors, the LMDC notification
        /// and the action flags.
        /// </summary>
        private readonly IValidatableStateManager<SEOITestDto> _stateManager;
        /// <summary>
        /// Evaluates per-indication state for a given set of indications around a current position.
        /// </summary>
        private readonly IStateManager<SEOIIndicationsStateDataDto> _indicationStateManager;
        private readonly IDirectConnectionService _directConnectionService;
        private readonly IDialogService _dialogService;
        private readonly ITestLoadLookupDialogService _testLoadLookupService;

        public StaticErrorOfIndicationViewModel(
            Castle.Core.Logging.ILogger logger,
            IScreenElementFactory screenElementFactory,
            IRequestCourier mediator,
            IWorkflowStateHook stateHook,
            StaticErrorOfIndicationTranslations translations,
            MasterTranslations masterTranslations,
            IValidatableStateManager<SEOITestDto> stateManager,
            IStateManager<SEOIIndicationsStateDataDto> indicationStateManager,
            IDirectConnectionService directConnectionService,
            IDialogService dialogService,
            ITestLoadLookupDialogService testLoadLookupService,
            IHeaderModel headerModel)
            : base(directConnectionService, headerModel, logger, mediator, masterTranslations, translations?.Title, stateHook, AwiccTestType.Static)
        {
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _stateManager = stateManager ?? throw new ArgumentNullException(nameof(stateManager));
            _indicationStateManager = indicationStateManager ?? throw new ArgumentNullException(nameof(indicationStateManager));
            _directConnectionService = directConnectionService ?? throw new ArgumentNullException(nameof(directConnectionService));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _testLoadLookupService = testLoadLookupService ?? throw new ArgumentNullException(nameof(testLoadLookupService));

            // The string keys select which registered element the factory builds for each part.
            TestSetup = screenElementFactory.CreateElement<StaticErrorOfIndicationSetupViewModel>("STATIC-ERROR-OF-INDICATIONS-TEST-SETUP");
            TestExecution = screenElementFactory.CreateElement<StaticErrorOfIndicationExecutionViewModel>("STATIC-ERROR-OF-INDICATIONS-TEST-EXECUTION");
            TestResults = screenElementFactory.CreateElement<StaticErrorOfIndicationResultsViewModel>("STATIC-ERROR-OF-INDICATIONS-TEST-RESULT");

            // Registering the parts lets the base class take their validity and notifications into
            // account. Dispose removes the same three parts again.
            AddValidables(TestSetup, TestExecution, TestResults);
            AddNotifiables(TestSetup, TestExecution, TestResults);

            // The CanExecute delegates read CanLoadFromLMDC and CanSendTestToAWI, which
            // ValidateAndCalculateTestState sets from the test's action state.
            LoadLMDCCommand = new RelayCommand(LoadFromLMDC, () => CanLoadFromLMDC);
            SendTestToAWICommand = new RelayCommand(async () => await SendTestToAWI(default).ConfigureAwait(true), () => CanSendTestToAWI);
        }

        /// <summary>
        /// Any null along the chain gives false, because null == true is false. The result is true
        /// only when at least one indication is confirmed.
        /// </summary>
        private protected override bool AnyIndicationsConfirmed =>
            TestExecution?.Indications?.Value?.Any(x => x.IsConfirmed) == true;

        /// <summary>
        /// The screen is valid only when all three parts are valid.
        /// </summary>
        public override bool IsValid => TestSetup.IsValid && TestExecution.IsValid && TestResults.IsValid;

        public StaticErrorOfIndicationSetupViewModel TestSetup { get; }

        public StaticErrorOfIndicationExecutionViewModel TestExecution { get; }

        public StaticErrorOfIndicationResultsViewModel TestResults { get; }

        /// <summary>
        /// Completes the test from a snapshot built from the current UI values. Only the success
        /// flag is returned, and the failure details are not used here.
        /// </summary>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            var res = await RequestCourier.Send(new CompleteSEOITestCommand(CreateDto()), cancellationToken)
                                          .ConfigureAwait(false);
            return res.IsSuccess;
        }

        /// <summary>
        /// Builds the full test DTO from the current UI state rather than from a stored copy. A
        /// null indication error becomes 0 through GetValueOrDefault, and a null ManualEditEnabled
        /// becomes false. The Completed, IsManualEntry, TestSentToAWI and TestResultsCollected
        /// flags are copied as they stand, so a later validation sees the same flags the last
        /// refresh set.
        /// </summary>
        private SEOITestDto CreateDto()
        {
            return new SEOITestDto
            {
                TestId = State.ToStaticDto(),
                Setup = new SEOITestSetupDto
                {
                    NumberOfTestPoints = TestSetup.NumberOfTestPoints,
                    TestLoadList = TestSetup.TestLoadList.Value.Select(d => new SEOITestLoadDto
                    {
                        Position = d.Position,
                        Value = d.TestLoad.TestLoad,
                        WeightIds = d.TestLoad.UsedWeights.ToList()
                    }).ToList()
                },
                Execution = new SEOITestExecutionDto
                {
                    Indications = TestExecution.Indications.Value.Select(d => new SEOIIndicationSummaryDto(
                        new SEOIIndicationDto(
                            d.IndicationId,
                            RangedNumeric.Create(d.Indication.Value, d.Indication.Minimum, d.Indication.Maximum,
                                                 d.Indication.Increment, d.Indication.Decrement, false, d.NumericIndication.RangeId).Value,
                            d.Position, d.Error.Value.GetValueOrDefault(), d.MPE.Value, d.Result.Value),
                        new IndicationStateDto(
                            d.ManualEditEnabled.Value ?? false,
                            new IndicationConfirmationStateDto(d.IsConfirmed.Value, d.ConfirmTimestamp),
                            new IndicationRangeSwitchStateDto(d.CanIncreaseRange, d.CanDecreaseRange)))).ToList()
                },
                Results = new SEOITestResultsDto
                {
                    Result = TestResults.Result.Value,
                },
                Completed = Completed,
                IsManualEntry = IsManualEntry,
                TestSentToAWI = TestSentToAWI,
                TestResultsCollected = TestResultsCollected
            };
        }

        /// <summary>
        /// Initialization order matters: the base initialization comes first, then the unit of
        /// measure, then the test, and only then the event subscriptions.
        /// </summary>
        protected override async Task Init(CancellationToken cancellationToken)
        {
            // The base initialization is awaited before the queries below, which all build their
            // identifiers from State.
            await base.Init(cancellationToken).ConfigureAwait(true);

            // Tap runs only on success, so a failed unit query leaves _massUnitOfMeasure
            // unchanged.
            await RequestCourier.Send(new GetDeviceUnitOfMeasuresQuery(), cancellationToken)
                                .Tap(uom => _massUnitOfMeasure = uom.MassUnitOfMeasure)
                                .ConfigureAwait(true);

            // The existence query, the create command and the load query run in sequence. Each
            // Check continues only if the previous step succeeded, and a failed inner send fails
            // the whole chain.
            await RequestCourier.Send(new GetSEOITestExistsQuery(State.TestId.Stage, State.TestId.ConveyorNumber, State.TestId.LaneNumber), cancellationToken)
                                .Check(_ => RequestCourier.Send(new CreateSEOITestCommand(State.ToStaticDto()), cancellationToken))
                                .Check(exists =>
                                    RequestCourier.Send(new GetSEOITestQuery(State.ToStaticDto()), cancellationToken).Tap(async testDto =>
                                    {
                                        IsManualEntry.Value = testDto.IsManualEntry;

                                        // Setup is initialized before execution, and execution
                                        // before results. The execution part receives this view
                                        // model as its indication observer.
                                        await TestSetup.Initialize(testDto, _massUnitOfMeasure, cancellationToken).ConfigureAwait(true);
                                        await TestExecution.Initialize(testDto, this, _massUnitOfMeasure).ConfigureAwait(true);
                                        await TestResults.Initialize(testDto).ConfigureAwait(true);
                                        // Test loads are pushed to the server only for tests that
                                        // are not completed. A completed test keeps the values it
                                        // has stored.
                                        if (!testDto.Completed)
                                        {
                                            await UpdateAllTestLoads(cancellationToken).ConfigureAwait(true);
                                        }
                                        // Position 0 is used as the initial focus when evaluating
                                        // indication state.
                                        await Refresh(0, cancellationToken).ConfigureAwait(true);
                                    })
                                )
                                .ConfigureAwait(true);

            // These handlers are attached after the load chain whether or not it succeeded.
            TestSetup.NumberOfTestPoints.AfterValueChange += NumberOfTestPoints_AfterValueChange;
            SubscribeTestLoadAfterChange();
            // Focus changes in both the setup and the execution part are routed to the same
            // handler, which is keyed by position.
            TestSetup.FocusChanged += TestLoad_FocusChanged;
            TestExecution.FocusChanged += TestLoad_FocusChanged;
        }

        /// <summary>
        /// Finds the setup load at the focused position and switches the lookup dialog to it. A
        /// position with no matching load is ignored.
        /// </summary>
        private void TestLoad_FocusChanged(object sender, StaticEOITestLoadFocusChangedArgs e)
        {
            var testLoad = TestSetup.TestLoadList.Value.FirstOrDefault(x => x.Position == e.Position);
            if (testLoad == null)
                return;

            _testLoadLookupService.SwitchTestLoad(testLoad);
        }

        /// <summary>
        /// Sends one SetSEOITestLoadValueCommand per remaining load and awaits each in turn. For
        /// example, with loads at positions 1, 2 and 3, where 3 is read-only and position 2 has a
        /// confirmed indication, only position 1 is sent.
        /// </summary>
        private async Task UpdateAllTestLoads(CancellationToken cancellationToken)
        {
            // Read-only test loads are not sent, nor those whose reading is confirmed (setting a load sets its
            // reading to it).
            foreach (var testLoad in TestSetup.TestLoadList.Value.Where(x => !x.IsReadonly && !TestExecution.Indications.Value.Any(i => i.Position == x.Position && i.IsConfirmed)))
            {
                // The value comes from the Load field, with null treated as 0, and keeps its range
                // bounds. The weights come from the attached test load.
                await RequestCourier.Send(new SetSEOITestLoadValueCommand(
                                              State.ToStaticDto(), testLoad.Position)
                {
                    TestLoad = new LoadCandidate
                    {
                        TestLoad = new TestLoadDto
                        {
                            TestLoad = RangedNumeric.Create(Numeric.Create(testLoad.Load.Value.GetValueOrDefault()),
                                                            testLoad.Load.Minimum, testLoad.Load.Maximum,
                                                            testLoad.Load.Increment, testLoad.Load.Decrement),
                            UsedWeights = testLoad.TestLoad.UsedWeights
                        }
                    }
                }, cancellationToken)
                                    .Finally(res => testLoad.Load.RegisterValidatedResult(res)).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Handles an edit of a single test load. It sends the rounded test-load value, registers
        /// the result, validates the locally built DTO and may then refresh from the server.
        /// Senders that are not StaticEOITestLoadViewModel are ignored.
        /// </summary>
        private async void TestLoad_AfterValueChange(object sender, AfterChangeEventArgs e)
        {
            if (!(sender is StaticEOITestLoadViewModel testLoad))
                return;

            await RequestCourier.Send(new SetSEOITestLoadValueCommand(State.ToStaticDto(), testLoad.Position)
            {
                TestLoad = new LoadCandidate
                {
                    TestLoad = new TestLoadDto
                    {
                        TestLoad = RangedNumeric.Create(Numeric.Create(testLoad.TestLoad.TestLoad.RoundedValue),
                                                        testLoad.Load.Minimum, testLoad.Load.Maximum,
                                                        testLoad.Load.Increment, testLoad.Load.Decrement),
                        UsedWeights = testLoad.TestLoad.UsedWeights
                    }
                }
            })
                                .Finally(async t =>
                                {
                                    testLoad.Load.RegisterValidatedResult(t);
                                    if (!testLoad.IsValid)
                                    {
                                        // When the registered result leaves the load invalid, the
                                        // load's display format is brought back in line with its
                                        // test load.
                                        testLoad.SynchronizeLoadFormatWithTestLoad();
                                    }

                                    // Validates the DTO built from current UI values without
                                    // another query, so the flags and errors update even when the
                                    // refresh below is skipped.
                                    await ValidateAndSetState(CreateDto(), 0, default).ConfigureAwait(true);
                                    return t;
                                })
                                .TapIf(TestSetup.TestLoadList.Value.All(d => d.IsValid),
                                       () => Refresh(0, default))
                                .ConfigureAwait(true);
        }

        /// <summary>
        /// Handlers are attached per load instance, so this must run again whenever the setup list
        /// is rebuilt, as in NumberOfTestPoints_AfterValueChange.
        /// </summary>
        private void SubscribeTestLoadAfterChange()
        {
            foreach (var testLoad in TestSetup.TestLoadList.Value)
            {
                testLoad.AfterChange += TestLoad_AfterValueChange;
                testLoad.AfterPopupClosedHandler += TestLoad_AfterPopupClosedHandler;
            }
        }

        /// <summary>
        /// Any popup close triggers a full refresh at position 0. The bool argument is not used.
        /// </summary>
        private async void TestLoad_AfterPopupClosedHandler(object sender, bool e)
        {
            await Refresh(0, default).ConfigureAwait(false);
        }

        private void UnsubscribeTestLoadAfterChange()
        {
            foreach (var testLoad in TestSetup.TestLoadList.Value)
            {
                testLoad.AfterChange -= TestLoad_AfterValueChange;
            }
        }

        /// <summary>
        /// Changing the test point count rebuilds the screen. The command stores the new count,
        /// then a fresh DTO is queried, and the old handlers are detached before RestartTestPoints
        /// replaces the loads. Indications and results are rebuilt from that DTO, the loads are
        /// pushed, the screen is refreshed, and the new loads are subscribed. Each Tap runs only
        /// while the chain is successful, so a failed command leaves the old loads and their
        /// handlers in place. For example, entering 3 sends 3 in the command before anything is
        /// re-read.
        /// </summary>
        private async void NumberOfTestPoints_AfterValueChange(object sender, AfterValueChangeEventArgs<int> e)
        {
            await RequestCourier.Send(new SetSEOINumberOfTestPointsCommand(State.ToStaticDto(), e.Value))
                                .Bind(result => RequestCourier.Send(new GetSEOITestQuery(State.ToStaticDto())))
                                .Tap(UnsubscribeTestLoadAfterChange)
                                .Tap(dto => TestSetup.RestartTestPoints(dto, default))
                                .Tap(dto => TestExecution.RecreateIndications(dto.Execution.Indications, this))
                                .Tap(dto => TestResults.SetData(dto))
                                .Tap(dto => UpdateAllTestLoads(default))
                                .Tap(dto => Refresh(0, default))
                                .Tap(SubscribeTestLoadAfterChange)
                                .ConfigureAwait(false);

        }

        /// <summary>
        /// Resets the test on the server first, then re-reads it and rebuilds the indications. The
        /// position is reset so that the next SelectedPositionChanged with a non-zero position
        /// recomputes state.
        /// </summary>
        public override async Task Restart(ValueChangeReason? context, CancellationToken cancellationToken)
        {
            await TaskRestartIndications(context).ConfigureAwait(true);
            await RestartData(cancellationToken).ConfigureAwait(true);
            _currentPosition = 0;
        }

        private async Task TaskRestartIndications(ValueChangeReason? reason)
        {
            // A null reason is sent as a null string. The command result is not inspected.
            await RequestCourier.Send(new ResetSEOITestCommand(State.ToStaticDto(), reason?.ToString()))
                                .ConfigureAwait(false);
        }

        /// <summary>
        /// Observer callback from an indication. It refreshes with that indication's position so
        /// that state is evaluated around it. A null observable throws.
        /// </summary>
        public async Task IndicationChanged(IIndicationObservable observable)
        {
            if (observable == null)
                throw new ArgumentNullException(nameof(observable));

            await Refresh(observable.Position, default).ConfigureAwait(true);
        }

        /// <summary>
        /// Re-reads the test and applies it. If the query fails, nothing on the screen changes.
        /// </summary>
        private async Task Refresh(int position, CancellationToken cancellationToken)
        {
            await RequestCourier.Send(new GetSEOITestQuery(State.ToStaticDto()), cancellationToken)
                                .Tap(test => ValidateAndSetState(test, position, cancellationToken))
                                .ConfigureAwait(true);
        }

        /// <summary>
        /// Indications are recreated before validation because ValidateAndCalculateTestState
        /// iterates TestExecution.Indications and registers results on each one.
        /// </summary>
        private async Task RestartData(CancellationToken cancellationToken)
        {
            await RequestCourier.Send(new GetSEOITestQuery(State.ToStaticDto()), cancellationToken)
                                .Tap(dto => TestExecution.RecreateIndications(dto.Execution.Indications, this))
                                .Tap(dto => ValidateAndSetState(dto, 0, cancellationToken))
                                .ConfigureAwait(true);
        }

        /// <summary>
        /// Test-level validation runs first and sets the field errors and action flags. Indication
        /// state is evaluated next. If that evaluation or TestExecution.SetData fails, the setup,
        /// results and completion flags are left unchanged.
        /// </summary>
        private async Task ValidateAndSetState(SEOITestDto dto, int position, CancellationToken cancellationToken)
        {
            await ValidateAndCalculateTestState(dto, cancellationToken).ConfigureAwait(true);

            (await CalculateIndicationsState(dto, position).ConfigureAwait(false))
                .Check(d => TestExecution.SetData(d.Indications,
                                                  dto.CurrentState.ExecutionState.Enabled))
                .Tap(_ => TestSetup.SetData(dto))
                .Tap(() => TestResults.SetData(dto))
                .Tap(() =>
                {
                    // These flags are taken from the server DTO and flow back out through
                    // CreateDto.
                    Completed = dto.Completed;
                    TestSentToAWI = dto.TestSentToAWI;
                    TestResultsCollected = dto.TestResultsCollected;
                });
        }

        /// <summary>
        /// Evaluates indication state for the DTO's indications with currentPosition as the focus,
        /// which defaults to 0.
        /// </summary>
        private async Task<Result<SEOIIndicationsStateDataDto, IValidationState>> CalculateIndicationsState(SEOITestDto dto, int currentPosition = 0)
        {
            var state =
                ValidationStateBuilder.Pure(await _indicationStateManager.EvaluateObjectState(
                                                    new SEOIIndicationsStateDataDto(
                                                        dto.Execution.Indications, currentPosition)).ConfigureAwait(false));
            return state;
        }

        private async Task ValidateAndCalculateTestState(SEOITestDto dto, CancellationToken cancellationToken)
        {
            // The full validation result is registered on the number-of-test-points field as is.
            var validationResult = await _stateManager.ValidateWithObjectStateEvaluation(dto, cancellationToken).ConfigureAwait(false);

            // The previous LMDC notification is removed first, so it is shown at most once and
            // disappears once the indications become valid.
            RemoveManualNotification(ChangeableString.Create(_translations, t => t.LMDCIndicationsError));
            TestSetup.NumberOfTestPoints.RegisterValidatedResult(validationResult);

            var validations = validationResult.GetValidations();
            foreach (var indication in TestExecution.Indications.Value.Select(x => x.Indication))
            {
                // Each indication gets an errors-only result built from all validations, so every
                // indication shows the same error set.
                var loadStepResult = ValidationStateBuilder
                                     .Zero()
                                     .AppendErrors(validations)
                                     .Error;
                indication.RegisterValidatedResult(loadStepResult);

                // In manual entry, indications receive only the error result and not the notified
                // result.
                if (!IsManualEntry)
                {
                    indication.RegisterNotifiedResult(validationResult);
                }
            }

            // This check reads CanLoadFromLMDC before the line below updates it from this DTO, so
            // it uses the value from the previous evaluation.
            if (CanLoadFromLMDC)
            {
                if (TestExecution.Indications.Value.Any(d => !d.IsValid))
                {
                    AddManualNotification(ChangeableString.Create(_translations, t => t.LMDCIndicationsError));
                }
            }

            // These flags from the server's action state enable or disable restart, LMDC loading
            // and sending to AWI.
            CanBeRestarted.SetValue(dto.CurrentState.ActionsState.Restartable);
            CanLoadFromLMDC = dto.CurrentState.ActionsState.LoadTestResultsEnabled;
            CanSendTestToAWI = dto.CurrentState.ActionsState.SendTestToAWIEnabled;
        }

        /// <summary>
        /// The last position evaluated through SelectedPositionChanged. Restart resets it to 0.
        /// </summary>
        private int _currentPosition;
        /// <summary>
        /// Recomputes state only when the position actually changes. Selecting 2 after 0
        /// re-queries, validates and evaluates indications with focus 2, and a repeated selection
        /// of 2 does nothing. The results part is not updated here, and the new position is stored
        /// even if the chain fails.
        /// </summary>
        public async Task SelectedPositionChanged(int position, CancellationToken cancellationToken)
        {
            if (_currentPosition != position)
            {
                await RequestCourier.Send(new GetSEOITestQuery(State.ToStaticDto()), cancellationToken)
                                    .Tap(dyn => ValidateAndCalculateTestState(dyn, cancellationToken))
                                    .Check(dyn => CalculateIndicationsState(dyn, position)
                                                  .Check(d =>
                                                             TestExecution.SetData(d.Indications,
                                                                 dyn.CurrentState.ExecutionState.Enabled)))
                                    .Tap(dto => TestSetup.SetData(dto))
                                    .ConfigureAwait(false);
                _currentPosition = position;
            }
        }

        public ICommand LoadLMDCCommand { get; }

        /// <summary>
        /// Fetching from LMDC cannot be cancelled. The fetched order is handed to SaveDataFromLMDC
        /// through the callback.
        /// </summary>
        private void LoadFromLMDC()
        {
            _directConnectionService.FetchTestOrderResponse<TestOrder, TestOrderDto>(
                                        testOrder => SaveDataFromLMDC(testOrder, default), CancellationToken.None);
        }

        /// <summary>
        /// Errors are handled inside SaveDataFromLMDC through OnLMDCError, and this override
        /// reports success in every case.
        /// </summary>
        private protected override async Task<Result<Unit, IValidationState>> RestartLMDC(TestOrderDto dto,
            CancellationToken cancellationToken)
        {
            await SaveDataFromLMDC(dto, cancellationToken).ConfigureAwait(false);
            return ValidationStateBuilder.Pure();
        }

        public ICommand SendTestToAWICommand { get; }

        /// <summary>
        /// Set from the server DTO in ValidateAndSetState and written back into CreateDto.
        /// </summary>
        public bool Completed { get; set; }

        public bool TestSentToAWI { get; set; }


        /// <summary>
        /// Looks up the test order for this stage, lane and conveyor and hands it to the direct
        /// connection service. The service's callback then marks the test as sent through
        /// SendSEOITestToAWICommand. The refresh at the end runs whether or not the order query
        /// succeeded.
        /// </summary>
        private async Task SendTestToAWI(CancellationToken cancellationToken)
        {
            (await RequestCourier.Send(new GetSEOITestOrderQuery(State.TestId.Stage, State.TestId.LaneNumber,
                                                                State.TestId.ConveyorNumber),
                                      cancellationToken)
                                 .ConfigureAwait(false))
                            .Tap(testOrder =>
                            {
                                _directConnectionService.SendTestOrder<TestOrderDto, TestOrder>(testOrder,
                                    async to =>
                                    {
                                        await RequestCourier.Send(new SendSEOITestToAWICommand(State.ToStaticDto()),
                                                                     cancellationToken)
                                                            .ConfigureAwait(false);
                                    }, default);
                            });

            await Refresh(0, cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Stores the LMDC order on the server and shows a dialog for the corrupted-file error.
        /// Finally refreshes the screen after both success and failure and returns the original
        /// result.
        /// </summary>
        private Task SaveDataFromLMDC(TestOrderDto dto, CancellationToken cancellationToken)
        {
            return RequestCourier.Send(new SetSEOILMDCCommand(dto, State.ToStaticDto()), cancellationToken)
                                 .TapError(x => OnLMDCError(x))
                                 .Finally(async t =>
                                 {
                                     await Refresh(0, cancellationToken).ConfigureAwait(true);
                                     return t;
                                 });
        }

        /// <summary>
        /// Only the corrupted-file error code opens a dialog. Other LMDC errors show nothing here
        /// and surface through the refresh's validation instead.
        /// </summary>
        private void OnLMDCError(IValidationState validationState)
        {
            if (validationState.ToErrors().Any(x => x.ErrorCode == "LMDCFileCorruptedError"))
            {
                _dialogService.ShowOkDialog(
                                  ChangeableString.Create(_translations, t => t.LMDCErrorTitle),
                                  ChangeableString.Create(_translations, t => t.LMDCFileCorruptedError),
                                  ChangeableString.Create(string.Empty));
            }
        }

        /// <summary>
        /// Detaches all handlers and unregisters the parts before releasing them to the factory.
        /// The base Dispose is called on every invocation, including repeated ones.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    TestSetup.FocusChanged -= TestLoad_FocusChanged;
                    TestExecution.FocusChanged -= TestLoad_FocusChanged;
                    UnsubscribeTestLoadAfterChange();
                    RemoveValidables(TestSetup, TestExecution, TestResults);
                    RemoveNotifiables(TestSetup, TestExecution, TestResults);
                    _screenElementFactory.ReleaseElement(TestSetup);
                    _screenElementFactory.ReleaseElement(TestExecution);
                    _screenElementFactory.ReleaseElement(TestResults);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
