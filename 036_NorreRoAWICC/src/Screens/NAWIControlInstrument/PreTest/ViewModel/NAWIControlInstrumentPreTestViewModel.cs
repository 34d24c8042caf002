/*
 * Runs a wizard step built from three child view models (setup, execution and results) that the
 * screen element factory creates and that are validated together. Init sends a create command,
 * then queries the pre-test DTO, validates it through the state manager and initializes each child
 * in turn. Later events (test-load edits, indication changes and position selection) go through
 * RefreshData, which queries again, stamps the requested position, revalidates and pushes the data
 * to the children. Accept sends the complete command, and Restart sends a restart command that may
 * first ask for a reason in a modal dialog.
 */
using Castle.Core.Internal;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Extensions;
using MediatR;
using NorreRo.AWICC.Master.Interfaces;
using NorreRo.AWICC.Navigation.Commands;
using NorreRo.AWICC.Screens.NAWIControlInstrument.Setup;
using NorreRo.Common.Application;
using NorreRo.Common.Domain.StateManager;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.Complete;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.CreatePreTest;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.RestartPreTest;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Queries.GetNAWIControlInstrumentPreTest;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.State;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace NorreRo.AWICC.Screens.NAWIControlInstrument.PreTest.ViewModel
{
  public class NAWIControlInstrumentPreTestViewModel : HubValidableWizardViewModel, IIndicationObserver,
                                                        IRestartableWizardViewModel<RestartOptions>
  {
    private bool _isDisposed;
    private readonly IScreenElementFactory _screenElementFactory;
    private readonly IRequestCourier _requestCourier;
    /// <summary>
    /// Last position selected through SelectedPositionChanged, starting at 0; the test-load change
    /// handler refreshes at this position.
    /// </summary>
    private int _currentPosition;
    private readonly IValidatableStateManager<NAWIControlInstrumentPreTestDto> _stateManager;
    private readonly INAWIControlInstrumentPreTestRestartFactory _nAWIControlInstrumentPreTest;
    private readonly IVisualizationService _visualizationService;

    public NAWIControlInstrumentPreTestSetupViewModel TestSetup { get; }
    public NAWIControlInstrumentPreTestExecutionViewModel TestExecution { get; }
    public NAWIControlInstrumentPreTestResultsViewModel TestResults { get; }

    public ViewModelProperty<bool> CanBeRestarted { get; }

    /// <summary>
    /// Because All returns true on an empty sequence, having no indications counts as all
    /// confirmed.
    /// </summary>
    public override bool IsValid =>
      TestSetup.IsValid && TestResults.IsValid &&
      TestExecution.Indications.All(x => x.IsConfirmed);

    public NAWIControlInstrumentPreTestViewModel(
      Castle.Core.Logging.ILogger logger,
      NAWIControlInstrumentSetupTranslations translations,
      IValidatableStateManager<NAWIControlInstrumentPreTestDto> stateManager,
      IRequestCourier courier,
      IScreenElementFactory screenElementFactory,
      INAWIControlInstrumentPreTestRestartFactory nAWIControlInstrumentPreTest,
      IVisualizationService visualizationService) : base(logger, translations)
    {
      CanBeRestarted = new ViewModelProperty<bool>();
      _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
      _requestCourier = courier ?? throw new ArgumentNullException(nameof(courier));
      // Children are created by string key and handed back to the same factory in Dispose.
      TestSetup = screenElementFactory.CreateElement<NAWIControlInstrumentPreTestSetupViewModel>("NAWI-CONTROL-INSTRUMENT-PRE-TEST-SETUP");
      TestExecution = screenElementFactory.CreateElement<NAWIControlInstrumentPreTestExecutionViewModel>("NAWI-CONTROL-INSTRUMENT-PRE-TEST-EXECUTION");
      TestResults = screenElementFactory.CreateElement<NAWIControlInstrumentPreTestResultsViewModel>("NAWI-CONTROL-INSTRUMENT-PRE-TEST-RESULTS");

      _stateManager = stateManager ?? throw new ArgumentNullException(nameof(stateManager));
      _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
      _nAWIControlInstrumentPreTest = nAWIControlInstrumentPreTest ?? throw new ArgumentNullException(nameof(nAWIControlInstrumentPreTest));
      // Registered here and removed again in Dispose; only TestResults is also registered as a
      // notifiable.
      AddValidables(TestSetup, TestExecution, TestResults);
      AddNotifiables(TestResults);
    }

    protected override async Task Init(CancellationToken cancellationToken)
    {
      // Each Tap runs only while the result is a success, so a failed create or query leaves every
      // child uninitialized and the handler unsubscribed. The DTO is validated before the children
      // are initialized, and the change handler is attached last so that no edit can trigger a
      // refresh before all three children hold data.
      await _requestCourier.Send(new CreateNAWIControlInstrumentPreTestCommand(), cancellationToken)
        .Bind(_ => _requestCourier.Send<NAWIControlInstrumentPreTestDto>
          (new GetNAWIControlInstrumentPreTestQuery(), cancellationToken))
        .Tap(dto => TestSetup.TestLoadViewModel.Initialize(dto.Setup.MassUnitOfMeasure, dto.Setup.TestLoad,
          cancellationToken))
        .Tap(dto => ValidateAndCalculateTestState(dto, cancellationToken))
        .Tap((dto) =>
        {
          TestSetup.Initialize(dto.Setup, dto.CurrentState.SetupState.Enabled);
        })
        .Tap((dto) =>
        {
          TestExecution.Initialize(dto.Execution, dto.CurrentState.ExecutionState.Enabled, dto.Setup.MassUnitOfMeasure, this);
        })
        .Tap(dto => TestResults.Initialize(dto.Results, dto.Setup.MassUnitOfMeasure, cancellationToken))
        .Tap(_ => TestSetup.TestLoadViewModel.AfterChange += TestLoadViewModelChangeHandler)
        .ConfigureAwait(false);
    }

    /// <summary>
    /// As an async void event handler, exceptions from RefreshData cannot reach the event raiser,
    /// and the refresh cannot be cancelled.
    /// </summary>
    private async void TestLoadViewModelChangeHandler(object sender, AfterChangeEventArgs e)
    {
      await RefreshData(_currentPosition, default(CancellationToken)).ConfigureAwait(false);
    }

    /// <summary>
    /// The freshly queried DTO gets its CurrentPosition overwritten before validation, so the state
    /// evaluation and the execution view both see the requested position rather than the one the
    /// query returned. As in Init, a failed query skips every later step.
    /// </summary>
    private async Task RefreshData(int position, CancellationToken cancellationToken)
    {
      await _requestCourier.Send(new GetNAWIControlInstrumentPreTestQuery(), cancellationToken)
        .Tap((dto => dto.Execution.CurrentPosition = position))
        .Tap(dto => ValidateAndCalculateTestState(dto, cancellationToken))
        .Tap(dto => TestSetup.SetData(dto.Setup))
        .Tap((dto) => TestExecution.SetData(dto.Execution))
        .Tap((dto) => TestResults.SetData(dto.Results))
        .ConfigureAwait(false);
    }


    /// <summary>
    /// Called by indications that were given this instance as observer during
    /// TestExecution.Initialize. It refreshes at the changed indication's position but leaves
    /// _currentPosition unchanged.
    /// </summary>
    public async Task IndicationChanged(IIndicationObservable observable)
    {
      if (observable == null)
      {
        throw new ArgumentNullException(nameof(observable));
      }
      await RefreshData(observable.Position, default(CancellationToken)).ConfigureAwait(false);
    }

    /// <summary>
    /// Example: with _currentPosition at 2, selecting 2 does nothing, while selecting 3 refreshes
    /// at 3 and then stores 3. The position is stored only after the refresh completes, so if
    /// RefreshData throws, the old value stays and the next selection refreshes again.
    /// </summary>
    public async Task SelectedPositionChanged(int position, CancellationToken cancellationToken)
    {
      if (_currentPosition != position)
      {
        await RefreshData(position, cancellationToken).ConfigureAwait(false);
        _currentPosition = position;
      }

      await Task.CompletedTask.ConfigureAwait(false);
    }

    private async Task ValidateAndCalculateTestState(NAWIControlInstrumentPreTestDto dto,
                                                         CancellationToken cancellationToken)
    {
      // The same error set goes to both setup and results. The flags that follow all come from the
      // DTO's CurrentState and control restartability, whether execution is enabled and the setup
      // state.
      var errors = await _stateManager.ValidateWithObjectStateEvaluation(dto, cancellationToken).ConfigureAwait(false);
      TestSetup.RegisterValidationResult(errors);
      TestResults.RegisterValidationResult(errors);
      CanBeRestarted.SetValue(dto.CurrentState.ActionsState.Restartable);
      TestExecution.IsEnabled.SetValue(dto.CurrentState.ExecutionState.Enabled);
      TestSetup.SetState(dto.CurrentState.SetupState.Enabled);
    }

    protected override async Task<bool> Accept(CancellationToken cancellationToken)
    {
      // Maps success to true and failure to false, and the failure details are discarded.
      return await _requestCourier.Send(new CompleteNAWIControlInstrumentCommand(), cancellationToken).Match(
        s => true,
        f => false
      ).ConfigureAwait(false);
    }

    public async Task Restart(RestartOptions context, CancellationToken cancellationToken)
    {
      if (context == null)
      {
        throw new ArgumentNullException(nameof(context));
      }

      // A restart is attempted only when continuing without skipping the reason selection. The
      // first send carries no reason, and only a failure with the "reason.required" error opens
      // the dialog. A success or any other error from that first send ends here with no refresh.
      if (context.Continue && !context.SkipAuditReasonSelection)
      {
        NAWIRestartDialogViewModel restartVm = null;
        await SendRestartCommand(null)
          .TapErrorIf(state => state.ToErrors().Any(error => error.ErrorCode == "reason.required"), async _ =>
          {
            // The dialog honors context.CanDismiss. If ShowModalWorkspace returns false, the
            // second command is never sent. If it returns true, the command is sent again with the
            // chosen reason and, when it succeeds, the data is refreshed at position 0.
            restartVm = _nAWIControlInstrumentPreTest.CreateRestartDialog(context.CanDismiss);
            if (_visualizationService.ShowModalWorkspace(restartVm))
            {
              await SendRestartCommand(restartVm.SelectedReason.Value.ToString()).Tap(() => RefreshData(0, cancellationToken)).ConfigureAwait(false);
            }
          }).ConfigureAwait(false);

        await Task.CompletedTask.ConfigureAwait(false);
        _nAWIControlInstrumentPreTest.Release(restartVm);
      }

      await Task.CompletedTask.ConfigureAwait(false);

      // Sends the restart command without the caller's cancellation token.
      async Task<Result<Unit, IValidationState>> SendRestartCommand(string reason)
      {
        return await _requestCourier.Send(new RestartNAWIControlInstrumentPreTestCommand(reason)).ConfigureAwait(false);
      }
    }

    protected override void Dispose(bool disposing)
    {
      // The flag makes cleanup run once, while base.Dispose is still called on every call. Cleanup
      // unsubscribes the change handler, detaches this observer from each indication and releases
      // the children to the factory.
      if (!_isDisposed)
      {
        if (disposing)
        {
          RemoveValidables(TestSetup, TestExecution, TestResults);
          RemoveNotifiables(TestResults);
          TestSetup.TestLoadViewModel.AfterChange -= TestLoadViewModelChangeHandler;
          TestExecution.Indications.ForEach(ind => ind.DetachObserver());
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
