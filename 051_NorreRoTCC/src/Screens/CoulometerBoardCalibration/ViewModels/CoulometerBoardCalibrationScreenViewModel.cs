/*
 * Drives the coulometer board calibration wizard screen. Init first initializes the Calculated and
 * Measured child view models. It then queries the calibration configuration to build the LARS
 * actions provider and loads calibration data only if that step succeeded. When a test result is
 * fetched, the screen sends the board details and measurements, re-queries the data and pushes it
 * into both children. Restart sends a restart command and clears the children. Validity and
 * read-only state come from the last calibration DTO, not from the children.
 */
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Services;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using NorreRo.CommonUi.Services;
using NorreRo.CommonUi.Titrators.Workflow.Restart;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.TCC.Extensions;
using NorreRo.TCC.Lars;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.TCC.Application.Common.Calibrations;
using PRIRONOR.Certificates.TCC.Application.ComponentCalibrationDetails.Commands;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Commands;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Queries;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.TCC.Screens.CoulometerBoardCalibration.ViewModels;

public partial class CoulometerBoardCalibrationScreenViewModel :
    HubValidableWizardViewModel,
    ILarsActionsConfig<CoulometerBoardCalibrationLarsDto>,
    IRestartableWizardViewModel<ValueChangeReason>
{
    /// <summary>
    /// Every command and query on this screen goes through this courier, and each one is keyed on
    /// _testId.
    /// </summary>
    private readonly IRequestCourier _courier;
    private readonly IDirectConnectionService _directConnectionService;
    private readonly IRestartTestService _restartTestService;
    /// <summary>
    /// Captured once at construction, so the screen stays bound to the test that was current when
    /// it was created.
    /// </summary>
    private readonly DeviceTestId _testId;

    /// <summary>
    /// Backing flag for IsValid. It stays false until a refreshed DTO reports the calibration as
    /// completed, and ResetData sets it back to false.
    /// </summary>
    private bool _isValid;

        public CoulometerBoardCalibrationScreenViewModel(IRequestCourier courier,
                                                     IDirectConnectionService directConnectionService,
                                                     IWorkflowStateHook workflowStateHook,
                                                     IRestartTestService restartTestService,
                                                     ILogger logger,
                                                     IScreenElementFactory screenElementFactory,
                                                     CoulometerBoardCalibrationScreenTranslations translations)
        : base(logger, translations)
    {
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _directConnectionService = directConnectionService.ThrowIfNull(nameof(directConnectionService));
            // Throws ArgumentNullException both when the hook is null and when GetTestId returns
            // null; in both cases the hook's name is reported.
            _testId = workflowStateHook?.GetTestId() ?? throw new ArgumentNullException(nameof(workflowStateHook));
            _restartTestService = restartTestService ?? throw new ArgumentNullException(nameof(restartTestService));

        // The screen starts read-only and is only unlocked by RefreshData (from the DTO) or by
        // ResetData after a restart.
        IsReadOnly = new ViewModelProperty<bool>(true);
            CanBeRestarted = new ViewModelProperty<bool>(true);

        Calculated = screenElementFactory.CreateElement<CalculatedViewModel>("COULOMETER-BOARD-CALIBRATION-SCREEN-CALCULATED");
        Measured = screenElementFactory.CreateElement<MeasuredViewModel>("COULOMETER-BOARD-CALIBRATION-SCREEN-MEASURED");

        // Registers both children with the base class for validation and change notification.
        AddValidables(Calculated, Measured);
        AddNotifiables(Calculated, Measured);
    }

    public ILarsActionsProvider LarsActionsProvider { get; private set; }
    public ViewModelProperty<bool> IsReadOnly { get; private set; }
    public ViewModelProperty<bool> CanBeRestarted { get; }
    public CalculatedViewModel Calculated { get; private set; }
    public MeasuredViewModel Measured { get; private set; }

    /// <summary>
    /// Reflects only the calibration-completed flag; the children's own validity is not consulted
    /// here.
    /// </summary>
    public override bool IsValid { get => _isValid; }

    /// <summary>
    /// Accepting the step always succeeds and saves nothing.
    /// </summary>
    protected override Task<bool> Accept(CancellationToken cancellationToken)
    {
        return Task.FromResult(true);
    }

    protected override async Task Init(CancellationToken cancellationToken)
    {
        // The children are initialized one after the other, before the provider and the data are
        // loaded.
        await Calculated.Initialize(cancellationToken).ConfigureAwait(true);
        await Measured.Initialize(cancellationToken).ConfigureAwait(true);

        // Check runs InitializeCalibrationData only when the provider step succeeded, and keeps
        // the original result. A failed configuration query therefore skips loading the data.
        await InitializeLarsActionsProvider(cancellationToken)
            .Check(_ => InitializeCalibrationData(cancellationToken))
            .ConfigureAwait(true);
    }

    /// <summary>
    /// Starts from a successful Result, so each Bind runs only if the previous send succeeded. Any
    /// failure stops the chain, and RefreshData is then skipped. A null larsData sends null serial
    /// number and software version, but larsData itself is still passed to the measurements
    /// command.
    /// </summary>
    public async Task OnTestResultFetchSuccess(
        CoulometerBoardCalibrationLarsDto larsData,
        CancellationToken cancellationToken)
    {
        await Result.Success<Unit, IValidationState>(Unit.Value)
            .Bind(_ => _courier.Send(
                new SetCoulometerBoardCalibrationDetailsCommand(
                    _testId.ComponentId.Value,
                    larsData?.Info?.SerialNumber,
                    larsData?.Info?.SoftwareVersion),
                cancellationToken))
            .Bind(_ => _courier.Send(
                new SetCoulometerBoardCalibrationMesurementsCommand(_testId, larsData, false),
                cancellationToken))
            .Bind(_ => _courier.Send(
                new GetCoulometerBoardCalibrationDataQuery(_testId),
                cancellationToken))
            .Tap(RefreshData)
            .ConfigureAwait(true);
    }

    /// <summary>
    /// ResetData runs only if the restart command succeeds; otherwise the current values stay on
    /// screen.
    /// </summary>
    public async Task Restart(ValueChangeReason context, CancellationToken cancellationToken)
    {
        await ResetCalibration(context, cancellationToken)
            .Tap(_ => ResetData()).ConfigureAwait(false);
    }

    private Task<Result<Unit, IValidationState>> InitializeLarsActionsProvider(
        CancellationToken cancellationToken)
    {
        return _courier.Send(
            new GetCoulometerBoardCalibrationConfigurationQuery(_testId),
            cancellationToken)
            .ShapeResult(config =>
            {
                // Passes this screen as the provider's ILarsActionsConfig, so the provider's
                // callbacks, such as OnTestResultFetchSuccess and OnSentConfigSuccess, return
                // here.
                LarsActionsProvider = new LarsActionsProviderViewModel<CoulometerBoardCalibrationLarsConfig, CoulometerBoardCalibrationLarsDto>(
                    config,
                    this,
                    _directConnectionService,
                    _restartTestService);
            });
    }

    private Task<Result<Unit, IValidationState>> ResetCalibration(
       ValueChangeReason context,
       CancellationToken cancellationToken)
    {
        // The change reason is converted to its DTO form before being sent with the restart
        // command.
        return _courier.Send(new RestartCoulometerBoardCalibrationCommand(_testId, context.ToDto()),
            cancellationToken);
    }

    private void RefreshData(CoulometerBoardCalibrationDto response)
    {
        // Throws on a null response, before either child is touched.
        response.ThrowIfNull(nameof(response));

        // Measured is refreshed before Calculated. The screen flags are updated only after both
        // children have taken the new data.
        Measured.RefreshData(response);
        Calculated.RefreshData(response);

        _isValid = response.IsCalibrationCompleted;
        IsReadOnly.SetValue(response.IsReadOnly);
    }

    private void ResetData()
    {
        Measured.ResetData();
        Calculated.ResetData();

        // After a restart the screen becomes editable and invalid until new data arrives.
        IsReadOnly.SetValue(false);
        _isValid = false;
    }

    public async Task OnSentConfigSuccess(CancellationToken cancellationToken)
    {
        // Sends the create command after the configuration has been sent. Its result is awaited
        // but not inspected.
        await _courier.Send(new CreateCoulometerBoardCalibrationCommand(_testId), cancellationToken)
            .ConfigureAwait(false);
    }
}
