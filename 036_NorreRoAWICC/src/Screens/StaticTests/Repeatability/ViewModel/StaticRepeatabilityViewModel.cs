/*
 * Runs the static repeatability test screen for one range. It builds three child screen elements
 * for setup, execution and results, sends commands and queries through the request courier, and
 * pushes each fetched test DTO back into those children. Init performs the test, queries it,
 * initializes the children, and then attaches the test load and MPE change handlers, which send
 * set commands and refresh. Refresh and the other update paths query the test and run
 * ValidateAndSetState, which validates it, evaluates the indication state for a position and hands
 * the data to each child. The range number, the tolerance name and the last selected position are
 * shared state across these calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Extensions;
using NorreRo.AWICC.Master;
using NorreRo.AWICC.Master.Interfaces;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows.Extensions;
using NorreRo.Common.Application;
using NorreRo.CommonUi.Services;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.CompleteTest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.PerformStaticRepeatability;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.Restart;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SendTestToAWI;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetLMDCData;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetMpeValue;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetStaticRepeatabilityTest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetStaticRepeatabilityTestOrder;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.State;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.State.Indications;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using TestLoadDto = PRIRONOR.Certificates.Shared.Application.Common.Dto.TestLoadDto;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC;
using PRIRONOR.WPF.MVVM;
using static PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.PerformStaticRepeatability.PerformStaticRepeatabilityCommand;
using static PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetStaticRepeatabilityTest.GetStaticRepeatabilityTestQuery;
using static PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetStaticRepeatabilityTestOrder.GetStaticRepeatabilityTestOrderQuery;
using static PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects.AwiccTestType;

namespace NorreRo.AWICC.Screens.StaticTests.Repeatability.ViewModel
{
    /// <summary>
    /// Implements IIndicationObserver because it passes itself to TestExecution in Init and
    /// RestartData, and indication changes return through IndicationChanged.
    /// </summary>
    public class StaticRepeatabilityViewModel : AwiccTestViewModel, IIndicationObserver
    {
        private readonly IScreenElementFactory _screenElementFactory;
        private readonly IStateManager<StaticRepeatabilityIndicationsStateDataDto> _indicationStateManager;
        private readonly IValidatableStateManager<StaticRepeatabilityDto> _stateManager;
        private readonly StaticRepeatabilityTranslations _translations;
        private readonly IDialogService _dialogService;
        private readonly IDirectConnectionService _directConnectionService;
        /// <summary>
        /// Guards Dispose so the children are detached and released at most once.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Read from the fetched DTO in Init and written back in CreateTestDto, because none of the
        /// children holds it.
        /// </summary>
        private string _toleranceName;
        /// <summary>
        /// The position last applied by SelectedPositionChanged, which skips a repeated position;
        /// Restart resets it to 0, the position RestartData uses.
        /// </summary>
        private int _currentPosition;
        private int _rangeNo;

        /// <summary>
        /// The base call runs before the null checks in this body, so translations?.Title lets a
        /// null translations reach the body and throw ArgumentNullException instead of a
        /// NullReferenceException; Static is the AwiccTestType brought in by the static using.
        /// </summary>
        public StaticRepeatabilityViewModel(ILogger logger,
            IScreenElementFactory screenElementFactory,
            IRequestCourier mediator,
            IWorkflowStateHook stateHook,
            IDomainEventSubscriptionManager eventSubscriptionManager,
            IStateManager<StaticRepeatabilityIndicationsStateDataDto> indicationStateManager,
            IValidatableStateManager<StaticRepeatabilityDto> stateManager,
            StaticRepeatabilityTranslations translations,
            IDirectConnectionService directConnectionService,
            IDialogService dialogService,
            MasterTranslations masterTranslations,
            IHeaderModel headerModel) :
            base(directConnectionService, headerModel, logger, mediator, masterTranslations, translations?.Title, stateHook, Static)
        {
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            _stateManager = stateManager ?? throw new ArgumentNullException(nameof(stateManager));
            _indicationStateManager = indicationStateManager ?? throw new ArgumentNullException(nameof(indicationStateManager));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _directConnectionService = directConnectionService ?? throw new ArgumentNullException(nameof(directConnectionService));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));

            // The children are created by key from the factory, and Dispose hands the same
            // instances back with ReleaseElement.
            TestSetup = screenElementFactory.CreateElement<StaticRepeatabilityTestSetupViewModel>("REPEATABILITY-TEST-SETUP");
            TestExecution = screenElementFactory.CreateElement<StaticRepeatabilityTestExecutionViewModel>("REPEATABILITY-TEST-EXECUTION");
            TestResults = screenElementFactory.CreateElement<StaticRepeatabilityTestResultsViewModel>("REPEATABILITY-TEST-RESULT");

            // The children are added to validation and notification here, and Dispose removes them
            // in the same pairs.
            AddValidables(TestSetup, TestExecution, TestResults);
            AddNotifiables(TestSetup, TestExecution, TestResults);

            // The CanExecute delegates read CanLoadFromLMDC and CanSendTestToAWI, which
            // ValidateAndCalculateTestState sets from the action state of each validated DTO; the
            // send command has no cancellation.
            LoadLMDCCommand = new RelayCommand(LoadFromLMDC, () => CanLoadFromLMDC);
            SendTestToAWICommand = new RelayCommand(async () => await SendTestToAWI(CancellationToken.None).ConfigureAwait(true), () => CanSendTestToAWI);
        }

        public StaticRepeatabilityTestSetupViewModel TestSetup { get; }

        public StaticRepeatabilityTestExecutionViewModel TestExecution { get; }

        public StaticRepeatabilityTestResultsViewModel TestResults { get; }

        public ICommand LoadLMDCCommand { get; }

        public override bool IsValid
        {
            get
            {
                // The screen is valid only when all three children report valid.
                return TestSetup.IsValid && TestExecution.IsValid && TestResults.IsValid;
            }
        }
        public ICommand SendTestToAWICommand { get; }

        /// <summary>
        /// Every command and query below carries RangeNo, so this value picks the range they act
        /// on; the setter always forwards it to the children, even when the value is unchanged.
        /// </summary>
        public int RangeNo
        {
            get { return _rangeNo; }
            set
            {
                _rangeNo = value;
                TestSetup.SetRangeNumber(_rangeNo);
                TestExecution.SetRangeNumber(_rangeNo);
                TestResults.SetRangeNumber(_rangeNo);
            }
        }

        /// <summary>
        /// Overwritten from each DTO by ValidateAndSetState and copied into CreateTestDto.
        /// </summary>
        public bool TestSentToAWI { get; set; }

        public bool IsCompleted { get; set; }

        /// <summary>
        /// Yields false when TestExecution or its Indications is null.
        /// </summary>
        private protected override bool AnyIndicationsConfirmed => TestExecution?.Indications?.Value.Any(x => x.IsConfirmed) ?? false;

        /// <summary>
        /// The reason is sent as its string form, or as null when no reason is given.
        /// </summary>
        private async Task TaskRestartIndications(ValueChangeReason? reason)
        {
            await RequestCourier
                .Send(new RestartStaticRepeatabilityTestCommand(State.ToStaticDto(), RangeNo, reason?.ToString()))
                .ConfigureAwait(false);
        }

        public override async Task Restart(ValueChangeReason? context, CancellationToken cancellationToken)
        {
            // The server-side restart comes first, so the query in RestartData reads the restarted
            // test.
            await TaskRestartIndications(context).ConfigureAwait(true);
            await RestartData(cancellationToken).ConfigureAwait(true);
            _currentPosition = 0;
        }

        /// <summary>
        /// If the query fails, Tap skips both steps, so the indications are not restarted and the
        /// screen state stays as it was.
        /// </summary>
        private async Task RestartData(CancellationToken cancellationToken)
        {
            await RequestCourier.Send(new GetStaticRepeatabilityTestQuery(State.ToStaticDto(), RangeNo), cancellationToken)
                    .Tap(dto => TestExecution.RestartIndications(dto.Execution.Indications, this, ValueChangeEvents.All))
                    .Tap(dto => ValidateAndSetState(dto, 0, cancellationToken))
                .ConfigureAwait(true);
        }

        protected override async Task Init(CancellationToken cancellationToken)
        {
            // Check runs the query only when the perform command succeeded, and if either call
            // fails the children are not initialized; the handlers below are still attached and
            // base.Init still runs.
            await RequestCourier
                    .Send(new PerformStaticRepeatabilityCommand(State.ToStaticDto(), RangeNo), cancellationToken)
                    .Check(_ => RequestCourier.Send(new GetStaticRepeatabilityTestQuery(State.ToStaticDto(), RangeNo), cancellationToken)
                        .Tap(async testDto =>
                        {
                            // Set before Refresh runs, because ValidateAndCalculateTestState reads
                            // IsManualEntry to decide whether indications get notified results.
                            IsManualEntry.Value = testDto.IsManualEntry;
                            // The setup is initialized before UpdateTestLoad, which reads
                            // TestSetup.TestLoadViewModel.
                            await TestSetup.Initialize(testDto, cancellationToken).ConfigureAwait(true);
                            await TestExecution.Initialize(testDto, this, cancellationToken).ConfigureAwait(true);
                            await TestResults.Initialize(testDto, cancellationToken).ConfigureAwait(true);
                            // A completed test keeps its stored load, and so does a test with
                            // confirmed readings (setting the load sets every reading to it). Only an
                            // open test has its current setup load sent back for validation.
                            if (!testDto.IsCompleted && !testDto.Execution.Indications.Any(x => x.State.ConfirmationState.Confirmed))
                            {
                                await UpdateTestLoad(cancellationToken).ConfigureAwait(true);
                            }
                            // Kept so that later DTOs built from the screen by CreateTestDto carry
                            // the tolerance name.
                            _toleranceName = testDto.Tolerance;
                            // Refreshes at position 0 so all children show the state after
                            // validation.
                            await Refresh(0, cancellationToken).ConfigureAwait(true);
                        }))
                .ConfigureAwait(true);
            // Attached once, after initialization and whether or not the calls above succeeded;
            // Dispose removes these handlers.
            TestSetup.TestLoadViewModel.AfterChange += TestLoadViewModelChangeHandler;
            TestSetup.Mpe.AfterValueChange += MpeValueChangedHandler;
            await base.Init(cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends the load currently shown in the setup with its limits and steps, and a null load
        /// is sent as 0 through GetValueOrDefault. Finally registers the result on success and on
        /// failure, so the load field always shows the latest validation.
        /// </summary>
        private async Task UpdateTestLoad(CancellationToken cancellationToken)
        {
            var testLoad = TestSetup.TestLoadViewModel;
            await RequestCourier
                    .Send(new SetStaticRepeatabilityTestLoadCommand(State.ToStaticDto(), RangeNo)
                    {
                        TestLoad = new LoadCandidate
                        {
                            TestLoad = new TestLoadDto
                            {
                                TestLoad = RangedNumeric.Create(Numeric.Create(testLoad.Load.Value.GetValueOrDefault()), testLoad.Load.Minimum, testLoad.Load.Maximum, testLoad.Load.Increment, testLoad.Load.Decrement),
                                UsedWeights = testLoad.TestLoad.UsedWeights,
                            },
                        },
                    }, cancellationToken)
                    .Finally(res =>
                        testLoad.Load.RegisterValidatedResult(res))
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Returns true only when the complete command succeeds, and a failure becomes false rather
        /// than an exception.
        /// </summary>
        protected override Task<bool> Accept(CancellationToken cancellationToken)
        {
            return RequestCourier
                .Send(new CompleteStaticRepeatabilityCommand(State.ToStaticDto(), RangeNo), cancellationToken)
                .Finally(r => r.IsSuccess);
        }

        /// <summary>
        /// An async void event handler, so the raiser does not wait for it; senders of any other
        /// type are ignored.
        /// </summary>
        private async void TestLoadViewModelChangeHandler(object sender, AfterChangeEventArgs e)
        {
            if (sender is StaticRepeatabilityTestLoadViewModel testLoad)
            {
                // Unlike UpdateTestLoad, this sends the rounded value of the test load rather than
                // the raw Load value, and it passes no cancellation token.
                await RequestCourier.Send(new SetStaticRepeatabilityTestLoadCommand(State.ToStaticDto(), RangeNo)
                        {
                            TestLoad = new LoadCandidate
                            {
                                TestLoad = new TestLoadDto
                                {
                                    TestLoad = RangedNumeric.Create(Numeric.Create(testLoad.TestLoad.TestLoad.RoundedValue), testLoad.Load.Minimum, testLoad.Load.Maximum, testLoad.Load.Increment, testLoad.Load.Decrement),
                                    UsedWeights = testLoad.TestLoad.UsedWeights,
                                },
                            },
                        })
                        .Finally(async x =>
                        {
                            // Registers the command result on the load field, and an invalid load
                            // has its format resynchronized with the test load.
                            testLoad.Load.RegisterValidatedResult(x);
                            if (!testLoad.IsValid)
                            {
                                testLoad.SynchronizeLoadFormatWithTestLoad();
                            }
                            // Validates a DTO built from the screen's current values rather than
                            // re-querying, so the state reflects the edit even when the command
                            // failed; x is returned so the chain keeps the original result.
                            await ValidateAndSetState(CreateTestDto(), 0, CancellationToken.None).ConfigureAwait(true);
                            return x;
                        })
                        .Tap(() => TestSetup.IsValid ? Refresh(0, CancellationToken.None) : Task.CompletedTask)
                    .ConfigureAwait(true);
            }
        }

        /// <summary>
        /// A null MPE is sent as it is. The validation result is always registered on the MPE
        /// field. On success the test is re-queried; on failure a DTO built from the screen's
        /// current values is validated instead.
        /// </summary>
        private async void MpeValueChangedHandler(object sender, AfterValueChangeEventArgs<decimal?> e)
        {
            await RequestCourier.Send(new SetMpeValueCommand(TestSetup.Mpe.Value, State.ToStaticDto(), RangeNo))
                    .Finally(TestSetup.RegisterValidatedMpeValue)
                    .Finally(res => res.IsSuccess ? Refresh(0, CancellationToken.None) : ValidateAndSetState(CreateTestDto(), 0, CancellationToken.None))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Builds a snapshot of the test from the children and this view model's flags, used where
        /// the state must be validated without a fresh query.
        /// </summary>
        private StaticRepeatabilityDto CreateTestDto()
        {
            return new StaticRepeatabilityDto
            {
                Id = State.ToStaticDto(),
                Setup = CreateSetupDto(),
                Execution = CreateExecutionDto(),
                Results = CreateResultDto(),
                IsManualEntry = IsManualEntry.Value,
                IsCustomTolerance = TestSetup.CustomMPE.Value,
                Tolerance = _toleranceName,
                IsCompleted = IsCompleted,
                TestResultsCollected = TestResultsCollected,
                TestSentToAWI = TestSentToAWI,
                RangeNumber = RangeNo,
            };
        }

        /// <summary>
        /// A null MPE is sent as 0, with !HasValue passed as the last argument so the missing value
        /// is still marked: for a null MPE the value is 0 and that argument is true.
        /// </summary>
        private StaticRepeatabilityTestSetupDto CreateSetupDto()
        {
            return new StaticRepeatabilityTestSetupDto
            {
                TestLoad = TestSetup.TestLoadViewModel.TestLoad,
                Mpe = RangedNumeric.Create(
                    TestSetup.Mpe.Value.GetValueOrDefault(),
                    TestSetup.Mpe.Minimum,
                    TestSetup.Mpe.Maximum,
                    TestSetup.Mpe.Increment,
                    TestSetup.Mpe.Decrement,
                    !TestSetup.Mpe.Value.HasValue),
            };
        }

        /// <summary>
        /// Maps each indication view model to a summary DTO, where a null manual edit flag becomes
        /// false and a null error becomes 0; ToArray fixes the list at this moment.
        /// </summary>
        private StaticRepeatabilityTestExecutionDto CreateExecutionDto()
        {
            return new StaticRepeatabilityTestExecutionDto
            {
                Indications = TestExecution.Indications.Value.Select(x =>
                    new StaticRepeatabilityIndicationSummaryDto(
                        new IndicationSummaryDto(
                            new IndicationDto(x.IndicationId, x.NumericIndication, x.Position),
                            new IndicationStateDto(
                                x.ManualEditEnabled.Value.GetValueOrDefault(),
                                new IndicationConfirmationStateDto(x.IsConfirmed, x.ConfirmTimestamp),
                                new IndicationRangeSwitchStateDto(
                                    x.CanIncreaseRange,
                                    x.CanDecreaseRange))),
                        x.Error.Value.GetValueOrDefault(),
                        x.Result.Value)).ToArray(),
            };
        }

        /// <summary>
        /// A null standard deviation or range is sent as 0.
        /// </summary>
        private StaticRepeatabilityTestResultDto CreateResultDto()
        {
            return new StaticRepeatabilityTestResultDto
            {
                StandardDeviation = TestResults.StandardDeviation.Value.GetValueOrDefault(),
                Range = TestResults.Range.Value.GetValueOrDefault(),
                Result = TestResults.Result.Value,
            };
        }

        private void LoadFromLMDC()
        {
            // The fetched test order is passed to SaveDataFromLMDC, which stores it and refreshes
            // the screen.
            _directConnectionService.FetchTestOrderResponse<TestOrder, TestOrderDto>(testOrder =>
                     SaveDataFromLMDC(testOrder,
                        CancellationToken.None), CancellationToken.None);
        }

        /// <summary>
        /// Builds the test order from the stage, lane, conveyor, indication count and range. Only a
        /// successful query reaches SendTestOrder, whose callback records the send with a command.
        /// The refresh at the end runs whether or not the query succeeded.
        /// </summary>
        private async Task SendTestToAWI(CancellationToken cancellationToken)
        {
            (await RequestCourier.Send(new GetStaticRepeatabilityTestOrderQuery(
                    State.TestId.Stage,
                    State.TestId.LaneNumber,
                    State.TestId.ConveyorNumber,
                    TestExecution.Indications.Value.Count, RangeNo), cancellationToken).ConfigureAwait(true))
                .Tap(testOrder =>
                {
                    _directConnectionService.SendTestOrder<TestOrderDto, TestOrder>(testOrder,
                        _ =>
                            RequestCourier.Send(new SendStaticRepeatabilityTestToAWICommand(
                                State.TestId.ConveyorNumber,
                                State.TestId.LaneNumber,
                                RangeNo), cancellationToken),
                        cancellationToken);
                });
            await Refresh(0, cancellationToken).ConfigureAwait(true);
        }

        private Task<Result<Unit, IValidationState>> SaveDataFromLMDC(TestOrderDto dto, CancellationToken cancellationToken)
        {
            // The null-conditional chain turns a missing DTO or response part into null records,
            // leaving the command to reject them.
            return RequestCourier.Send(new SetStaticRepeatabilityLMDCCommand(dto?.AWITestOrderResponse?.Test?.TestExecution?.WeighingIndicationRecords,
                        State.TestId.ConveyorNumber, State.TestId.LaneNumber, RangeNo), cancellationToken)
                .TapError(OnLMDCError)
                .Finally(async t =>
                {
                    await Refresh(0, cancellationToken).ConfigureAwait(true);
                    return t;
                });
        }

        private void OnLMDCError(IValidationState validationState)
        {
            // Only the corrupted file error code opens a dialog. Other errors are not shown here;
            // ValidateAndCalculateTestState reports invalid indications as a notification instead.
            if (validationState.ToErrors().Any(x => x.ErrorCode == "LMDCFileCorruptedError"))
            {
                _dialogService.ShowOkDialog(
                    ChangeableString.Create<StaticRepeatabilityTranslations>(_translations, t => t.LMDCErrorTitle),
                    ChangeableString.Create<StaticRepeatabilityTranslations>(_translations, t => t.LMDCFileCorruptedError),
                    ChangeableString.Create(string.Empty));
            }
        }

        /// <summary>
        /// Detaching happens only when disposing is true, and _isDisposed is set in both cases;
        /// base.Dispose is called on every call, including repeated ones.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // The children are removed from validation and notification before they go
                    // back to the factory, and the event handlers are detached through TestSetup
                    // afterwards.
                    RemoveValidables(TestSetup, TestExecution, TestResults);
                    RemoveNotifiables(TestSetup, TestExecution, TestResults);
                    _screenElementFactory.ReleaseElement(TestSetup);
                    _screenElementFactory.ReleaseElement(TestExecution);
                    _screenElementFactory.ReleaseElement(TestResults);
                    TestSetup.TestLoadViewModel.AfterChange -= TestLoadViewModelChangeHandler;
                    TestSetup.Mpe.AfterValueChange -= MpeValueChangedHandler;
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Always returns success, whatever the save result, so LMDC errors surface only through
        /// the dialog in OnLMDCError.
        /// </summary>
        private protected override async Task<Result<Unit, IValidationState>> RestartLMDC(TestOrderDto dto, CancellationToken cancellationToken)
        {
            await SaveDataFromLMDC(dto, cancellationToken).ConfigureAwait(false);
            return ValidationStateBuilder.Pure();
        }

        public async Task IndicationChanged(IIndicationObservable observable)
        {
            if (observable == null)
            {
                throw new ArgumentNullException(nameof(observable));
            }

            // Refreshes at the changed indication's position, so the indication state is evaluated
            // for that position.
            await Refresh(observable.Position, CancellationToken.None)
                .ConfigureAwait(true);
        }

        public async Task SelectedPositionChanged(int position, CancellationToken cancellationToken)
        {
            // Unlike Refresh, this path leaves TestResults and the test flags unchanged; it
            // updates only the execution and setup for the new position.
            if (_currentPosition != position)
            {
                await RequestCourier.Send(new GetStaticRepeatabilityTestQuery(State.ToStaticDto(), RangeNo), cancellationToken)
                        .Tap(dyn => ValidateAndCalculateTestState(dyn, cancellationToken))
                        .Check(dyn => CalculateIndicationsState(dyn, position).Check(d =>
                                TestExecution.SetData(d.Indications, dyn.Setup.Mpe, dyn.CurrentState.ExecutionState.Enabled)))
                        .Tap(TestSetup.SetData)
                    .ConfigureAwait(false);
                // Recorded even when the query failed, so a later call for the same position is
                // skipped.
                _currentPosition = position;
            }
        }

        private async Task Refresh(int position, CancellationToken cancellationToken)
        {
            // A failed query leaves the screen unchanged.
            await RequestCourier.Send(new GetStaticRepeatabilityTestQuery(State.ToStaticDto(), RangeNo), cancellationToken)
                    .Tap(test => ValidateAndSetState(test, position, cancellationToken))
                .ConfigureAwait(true);
        }

        private async Task ValidateAndSetState(StaticRepeatabilityDto dto, int position, CancellationToken cancellationToken)
        {
            // Validation runs first, because it registers errors on the indications and updates
            // the action flags before the children get the new data.
            await ValidateAndCalculateTestState(dto, cancellationToken).ConfigureAwait(true);

            (await CalculateIndicationsState(dto, position).ConfigureAwait(false))
                    .Tap(_ =>
                    {
                        TestSetup.SetData(dto);
                    })
                    .Check(d =>
                        TestExecution.SetData(d.Indications, dto.Setup.Mpe, dto.CurrentState.ExecutionState.Enabled))
                    .Tap(() =>
                    {
                        TestResults.SetData(dto);
                    })
                    .Tap(() =>
                    {
                        TestResultsCollected = dto.TestResultsCollected;
                        TestSentToAWI = dto.TestSentToAWI;
                        IsCompleted = dto.IsCompleted;
                    });
        }

        private async Task ValidateAndCalculateTestState(StaticRepeatabilityDto dto, CancellationToken cancellationToken)
        {
            var validationResult = await _stateManager.ValidateWithObjectStateEvaluation(dto, cancellationToken).ConfigureAwait(true);
            // The LMDC indications notification is removed first and added back below only if it
            // still applies, so it never appears twice.
            RemoveManualNotification(ChangeableString.Create<StaticRepeatabilityTranslations>(_translations, t => t.LMDCIndicationsError), NotificationSeverity.Error);
            // Registers the whole validation result on the MPE field.
            TestSetup.RegisterValidatedMpeValue(validationResult);
            var errors = validationResult.GetValidations();
            // Every indication receives the same state built from all validation errors; a
            // notified result is registered only outside manual entry.
            foreach (var indication in TestExecution.Indications.Value.Select(x => x.Indication))
            {
                var validationState = ValidationStateBuilder.AppendErrors(
                    ValidationStateBuilder.Zero(),
                    errors).Error;

                indication.RegisterValidatedResult(validationState);
                if (!IsManualEntry)
                {
                    indication.RegisterNotifiedResult(validationResult);
                }
            }

            // This reads the LMDC flag left by the previous DTO, because it is updated from this
            // DTO only after the check.
            if (CanLoadFromLMDC)
            {
                if (TestExecution.Indications.Value.Any(d => !d.IsValid))
                {
                    AddManualNotification(ChangeableString.Create<StaticRepeatabilityTranslations>(_translations, t => t.LMDCIndicationsError), NotificationSeverity.Error);
                }
            }

            // The restart, load and send permissions come from the DTO's action state, and they
            // drive the two commands created in the constructor.
            CanBeRestarted.SetValue(dto.CurrentState.ActionsState.Restartable, ValueChangeEvents.LostFocus);
            CanLoadFromLMDC = dto.CurrentState.ActionsState.LoadTestResultsEnabled;
            CanSendTestToAWI = dto.CurrentState.ActionsState.SendTestToAWIEnabled;
        }

        /// <summary>
        /// Pure wraps the evaluated state as a success, so chains that follow this call never stop
        /// because of it; the caller's cancellation token is not passed on, and position defaults
        /// to 0.
        /// </summary>
        private async Task<Result<StaticRepeatabilityIndicationsStateDataDto, IValidationState>> CalculateIndicationsState(StaticRepeatabilityDto dto, int currentPosition = 0)
        {
            return ValidationStateBuilder.Pure(await _indicationStateManager.EvaluateObjectState(new StaticRepeatabilityIndicationsStateDataDto(dto.Execution.Indications, currentPosition), CancellationToken.None)
                .ConfigureAwait(false));
        }
    }
}
