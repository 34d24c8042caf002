/*
 * Coordinates the method selection step of a wizard. It owns four child screen elements: services
 * to perform, tolerances to apply, test methods and the test plan matrix. Init sends the
 * initialize command, loads the children, validates and sets state, and only then hooks their
 * AfterChange events, which Dispose unhooks again. Each change handler follows the same path:
 * build DTOs from the children, send a command, hand the returned result to the affected child
 * whether it succeeded or failed, then refresh dependent data such as the matrix or the screen
 * state. Accept sends the complete selection, checks every child, may ask for certificate remarks
 * in a modal dialog, and saves the services only when all of that succeeds.
 */
namespace NorreRo.AWICC.Screens.MethodSelection.ViewModel
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using CSharpFunctionalExtensions;

    using Castle.Core.Logging;

    using MediatR;

    using NorreRo.AWICC.Screens.MethodSelection.ViewModel.Factories;
    using NorreRo.Common.Application;
    using NorreRo.Engine.Services;
    using NorreRo.Engine.ViewModels.Wizard;
    using NorreRo.Engine.Workflow.Screen;

    using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.CompleteMethodSelection;
    using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.CreateMethodSelectionsCertificateRemarks;
    using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
    using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetCalibrationServices;
    using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices;
    using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetMID;
    using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos;
    using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetMathodSelectionCertificateRemarks;
    using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrix;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    
    using PRIRONOR.Certificates.Shared.Types;
    using PRIRONOR.Translations;
    using PRIRONOR.WPF.MVVM.ModelProperty;

    /// <summary>
    /// Defines the MethodSelectionViewModel which shows the method selection screen within awicc.
    /// </summary>
    public class MethodSelectionViewModel : HubValidableWizardViewModel
    {
        /// <summary>
        /// Set by the first Dispose call, so handler removal and child disposal run once however
        /// many times Dispose is called.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Sends the commands and queries this screen issues; their results are chained with the
        /// CSharpFunctionalExtensions Result helpers such as Finally, Tap, Map and Match.
        /// </summary>
        private readonly IRequestCourier _mediator;

        private readonly IScreenElementFactory _screenElementFactory;

        /// <summary>
        /// Checks legal services, tolerances and MID together in ValidateLegalServices; in the
        /// legal services handler its result is appended to the children after the backend result
        /// has been registered.
        /// </summary>
        private readonly IDataValidator<LegalServicesTolerancesValidationDto> _legalServicesTolerancesValidator;

        /// <summary>
        /// Used only in Accept; a failed validation of the certificate remarks is what opens the
        /// remarks dialog.
        /// </summary>
        private readonly IValidatableStateManager<MethodSelectionCertificateRemarksDto> _certRemarksValidator;

        /// <summary>
        /// Used by SetState; only a successful validation lets the MID enable flag and the E-value
        /// notice be updated.
        /// </summary>
        private readonly IValidatableStateManager<MethodSelectionDto> _methodSelectionValidator;

        /// <summary>
        /// Shows the certificate remarks dialog modally in Accept, and its return value becomes
        /// part of the accept decision.
        /// </summary>
        private readonly IVisualizationService _visualizationService;

        private readonly ICertificateRemarksFactory _certificateRemarksDialogFactory;

        /// <summary>
        /// Provides the NullEValueInfo text that SetState removes and re-adds as an information
        /// notification.
        /// </summary>
        private readonly MethodSelectionTranslations _translations;

        /// <summary>
        /// Gets the ServicesViewModel.
        /// </summary>
        public ServicesToPerformViewModel ServicesViewModel { get; }

        /// <summary>
        /// Gets the TolerancesViewModel.
        /// </summary>
        public TolerancesToApplyViewModel TolerancesViewModel { get; }

        /// <summary>
        /// Gets the TestMethodsViewModel.
        /// </summary>
        public TestMethodsViewModel TestMethodsViewModel { get; }

        /// <summary>
        /// Gets the TestPlanMatrixViewModel.
        /// </summary>
        public TestPlanMatrixViewModel TestPlanMatrixViewModel { get; }

        /// <summary>
        /// Gets the translations for the method selection certificate remarks.
        /// </summary>
        private MethodSelectionCertificateRemarksTranslations _remarksTranslation { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MethodSelectionViewModel"/> class.
        /// </summary>
        /// <param name="logger">The logger instance.</param>
        /// <param name="mediator">The mediator instance.</param>
        /// <param name="screenElementFactory">The screen element factory.</param>
        /// <param name="dataValidator">The legal services which requires validation.</param>
        /// <param name="visualizationService">The visualization service.</param>
        /// <param name="certificateRemarksDialogFactory">The certificate remarks factory.</param>
        /// <param name="remarksTranslation">The translations for the certificate remarks.</param>
        /// <param name="methodSelectionTranslations">The screen translations.</param>
        /// <param name="certRemarksValidator">The validator to check if a remark is required.</param>
        /// <param name="methodSelectionValidator">The validator to validate the current method selection.</param>
        public MethodSelectionViewModel(
            ILogger logger,
            IRequestCourier mediator,
            IScreenElementFactory screenElementFactory,
            IDataValidator<LegalServicesTolerancesValidationDto> dataValidator,
            IVisualizationService visualizationService,
            ICertificateRemarksFactory certificateRemarksDialogFactory,
            MethodSelectionCertificateRemarksTranslations remarksTranslation,
            MethodSelectionTranslations methodSelectionTranslations,
            IValidatableStateManager<MethodSelectionCertificateRemarksDto> certRemarksValidator,
            IValidatableStateManager<MethodSelectionDto> methodSelectionValidator)
            : base(logger, methodSelectionTranslations)
        {
            // Each dependency is checked here so a missing one fails at construction rather than
            // inside a later event handler; the logger is passed to the base class without a check
            // in this constructor.
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _translations = methodSelectionTranslations ?? throw new ArgumentNullException(nameof(methodSelectionTranslations));
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            _legalServicesTolerancesValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
            _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
            _certificateRemarksDialogFactory = certificateRemarksDialogFactory ?? throw new ArgumentNullException(nameof(certificateRemarksDialogFactory));
            _remarksTranslation = remarksTranslation ?? throw new ArgumentNullException(nameof(remarksTranslation));
            _certRemarksValidator = certRemarksValidator ?? throw new ArgumentNullException(nameof(certRemarksValidator));
            _methodSelectionValidator = methodSelectionValidator ?? throw new ArgumentNullException(nameof(methodSelectionValidator));

            // The children are built through the factory by string key; these four instances live
            // for the life of this view model and are disposed with it.
            ServicesViewModel = _screenElementFactory
                .CreateElement<ServicesToPerformViewModel>("METHOD-SELECTION-SERVICES-TO-PERFORM");
            TolerancesViewModel = _screenElementFactory
                .CreateElement<TolerancesToApplyViewModel>("METHOD-SELECTION-TOLERANCES-TO-APPLY");
            TestMethodsViewModel = _screenElementFactory
                .CreateElement<TestMethodsViewModel>("METHOD-SELECTION-TEST-METHODS");
            TestPlanMatrixViewModel = _screenElementFactory
                .CreateElement<TestPlanMatrixViewModel>("METHOD-SELECTION-TEST-PLAN-MATRIX");

            // Registering the children with the base wizard covers validation and notifications;
            // Accept still reads each child's IsValid directly.
            AddValidables(ServicesViewModel, TolerancesViewModel, TestMethodsViewModel, TestPlanMatrixViewModel);
            AddNotifiables(ServicesViewModel, TolerancesViewModel, TestMethodsViewModel, TestPlanMatrixViewModel);

            _methodSelectionValidator = methodSelectionValidator;
        }

        /// <summary>
        /// Initializes the method selection screen.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        protected override async Task Init(CancellationToken cancellationToken)
        {
            // The initialize command runs first and completes before any child starts loading.
            await _mediator
                .Send(new InitializeMethodSelectionCommand(), cancellationToken)
                .ConfigureAwait(true);

            // The four children load concurrently; Task.WhenAll waits for all of them and rethrows
            // if any fails, in which case validation, state and the handler subscriptions below do
            // not run.
            await Task.WhenAll(
                    ServicesViewModel.Initialize(cancellationToken),
                    TolerancesViewModel.Initialize(cancellationToken),
                    TestMethodsViewModel.Initialize(cancellationToken),
                    TestPlanMatrixViewModel.Initialize(cancellationToken))
                .ConfigureAwait(true);

            // Validation and state run once on the loaded values so warnings and the MID enable
            // flag are set before the user changes anything.
            await ValidateLegalServices(cancellationToken).ConfigureAwait(true);
            await SetState(cancellationToken).ConfigureAwait(true);

            // Handlers are attached last, so AfterChange events raised while the children load or
            // while state is set do not send commands back.
            SubscribeCalibrationServicesHandlers();
            SubscribeLegalServicesHandlers();
            SubscribeTestMethodHandlers();
        }

        /// <summary>
        /// Subscribes to the calibration services handlers.
        /// </summary>
        private void SubscribeCalibrationServicesHandlers()
        {
            // Both calibration kinds share one handler, which sends the whole calibration
            // selection together with the test methods whichever of the two changed.
            ServicesViewModel.DynamicCalibration.AfterChange += UpdateCalibrationServicesHandler;
            ServicesViewModel.StaticCalibration.AfterChange += UpdateCalibrationServicesHandler;
        }

        /// <summary>
        /// Unsubscribes from the calibration services handlers.
        /// </summary>
        private void UnsubscribeCalibrationServicesHandlers()
        {
            // Each += in SubscribeCalibrationServicesHandlers has a matching -= here; removing a
            // delegate that was never added is a no-op, so this is harmless if Init never ran.
            ServicesViewModel.DynamicCalibration.AfterChange -= UpdateCalibrationServicesHandler;
            ServicesViewModel.StaticCalibration.AfterChange -= UpdateCalibrationServicesHandler;
        }

        /// <summary>
        /// Subscribes to the legal services handlers.
        /// </summary>
        private void SubscribeLegalServicesHandlers()
        {
            // Legal verification, legal certification and the tolerance options share one handler;
            // MID gets its own because it also reloads the services and tolerances children.
            ServicesViewModel.LegalVerification.AfterChange += UpdateLegalServicesHandler;
            ServicesViewModel.LegalCertification.AfterChange += UpdateLegalServicesHandler;
            ServicesViewModel.MID.AfterChange += MID_AfterChange;

            AddTolerancesChangeHandling();
        }

        /// <summary>
        /// Sets the MID state on the command and then updates screens as the state of the screens may have changed.
        /// </summary>
        private async void MID_AfterChange(object sender, PRIRONOR.WPF.MVVM.AfterChangeEventArgs e)
        {
            // Command is not validated here as it only affects other screens, not this one.
            await _mediator
                .Send(new SetMIDCommand(ServicesViewModel.MID), default)
                .ConfigureAwait(true);

            // Services and tolerances reload one after the other, then legal services are
            // validated, each awaited in turn; the handler passes default, so none of these steps
            // can be cancelled.
            await ServicesViewModel.Initialize(default).ConfigureAwait(true);
            await TolerancesViewModel.Initialize(default).ConfigureAwait(true);
            await ValidateLegalServices(default).ConfigureAwait(true);
        }

        /// <summary>
        /// Unsubscribes to the legal services handlers.
        /// </summary>
        private void UnsubscribeLegalServicesHandlers()
        {
            // Also detaches the six tolerance handlers that AddTolerancesChangeHandling attached.
            ServicesViewModel.LegalVerification.AfterChange -= UpdateLegalServicesHandler;
            ServicesViewModel.LegalCertification.AfterChange -= UpdateLegalServicesHandler;
            ServicesViewModel.MID.AfterChange -= MID_AfterChange;

            RemoveTolerancesChangeHandling();
        }

        /// <summary>
        /// Adds the tolerances change handling.
        /// </summary>
        private void AddTolerancesChangeHandling()
        {
            // Each of the six tolerance options triggers the legal services update, because
            // SetLegalServicesCommand carries the tolerances together with the legal services and
            // the MID value.
            TolerancesViewModel.None.AfterChange += UpdateLegalServicesHandler;
            TolerancesViewModel.OimlInitial.AfterChange += UpdateLegalServicesHandler;
            TolerancesViewModel.OimlInService.AfterChange += UpdateLegalServicesHandler;
            TolerancesViewModel.NistAcceptance.AfterChange += UpdateLegalServicesHandler;
            TolerancesViewModel.NistMaintenance.AfterChange += UpdateLegalServicesHandler;
            TolerancesViewModel.CustomTolerance.AfterChange += UpdateLegalServicesHandler;
        }

        /// <summary>
        /// Removes the tolerances change handling.
        /// </summary>
        private void RemoveTolerancesChangeHandling()
        {
            // Must name the same six options as AddTolerancesChangeHandling, otherwise a handler
            // would stay attached after Dispose.
            TolerancesViewModel.None.AfterChange -= UpdateLegalServicesHandler;
            TolerancesViewModel.OimlInitial.AfterChange -= UpdateLegalServicesHandler;
            TolerancesViewModel.OimlInService.AfterChange -= UpdateLegalServicesHandler;
            TolerancesViewModel.NistAcceptance.AfterChange -= UpdateLegalServicesHandler;
            TolerancesViewModel.NistMaintenance.AfterChange -= UpdateLegalServicesHandler;
            TolerancesViewModel.CustomTolerance.AfterChange -= UpdateLegalServicesHandler;
        }

        /// <summary>
        /// Subscribes to the test method handlers.
        /// </summary>
        private void SubscribeTestMethodHandlers()
        {
            // A change to any of these four settings resends the whole test method selection and
            // refreshes the matrix.
            TestMethodsViewModel.IndicationCollectMethod.AfterChange += UpdateTestMethodsHandler;
            TestMethodsViewModel.UseNonAWIControlInstrument.AfterChange += UpdateTestMethodsHandler;
            TestMethodsViewModel.ConveyorTestLoad.AfterChange += UpdateTestMethodsHandler;
            TestMethodsViewModel.LaneTestLoad.AfterChange += UpdateTestMethodsHandler;
        }

        /// <summary>
        /// Unsubscribes to the test method handlers.
        /// </summary>
        private void UnsubscribeTestMethodHandlers()
        {
            // Mirrors SubscribeTestMethodHandlers one for one.
            TestMethodsViewModel.IndicationCollectMethod.AfterChange -= UpdateTestMethodsHandler;
            TestMethodsViewModel.UseNonAWIControlInstrument.AfterChange -= UpdateTestMethodsHandler;
            TestMethodsViewModel.ConveyorTestLoad.AfterChange -= UpdateTestMethodsHandler;
            TestMethodsViewModel.LaneTestLoad.AfterChange -= UpdateTestMethodsHandler;
        }

        /// <summary>
        /// The update handler which executes when calibration services change.
        /// </summary>
        private async void UpdateCalibrationServicesHandler(object sender, PRIRONOR.WPF.MVVM.AfterChangeEventArgs e)
        {
            // Finally passes the command's result on whether it succeeded or failed, so the
            // services child always gets the backend's verdict and the matrix is refreshed even
            // after a rejected update; the last step validates the calibration services after that
            // refresh.
            await SendCalibrationServicesUpdate(default)
            .Finally(ServicesViewModel.RegisterValidatedCalibrationServices)
            .Finally(async (_) =>
            {
                // The lambda returns its input so the original command result flows on to the
                // final validation step.
                await RefreshTestPlanMatrix(default).ConfigureAwait(true);
                return _;
            })
            .Finally(c => ServicesViewModel.ValidateCalibrationServices(default))
            .ConfigureAwait(true);
        }

        /// <summary>
        /// The update handler which executes when legal services change.
        /// </summary>
        private async void UpdateLegalServicesHandler(object sender, PRIRONOR.WPF.MVVM.AfterChangeEventArgs e)
        {
            // Sends legal services, tolerances and MID value, registers the backend result on both
            // children, recomputes screen state, then runs the local legal services check; every
            // step runs even when the command fails.
            await SendLegalServicesUpdate(default)
            .Finally(RegisterLegalServices)
            .Finally(async (x) =>
            {
                // SetState is awaited before the local check, so the MID enable flag and E-value
                // notice are updated first.
                await SetState(default).ConfigureAwait(true);

                return x;
            })
            .Finally(_ => ValidateLegalServices(default))
            .ConfigureAwait(true);
        }

        /// <summary>
        /// The update handler which executes when test methods change.
        /// </summary>
        private async void UpdateTestMethodsHandler(object sender, PRIRONOR.WPF.MVVM.AfterChangeEventArgs e)
        {
            // Sending and registering are done by the test methods child; this handler places the
            // matrix refresh between them and the final test method validation.
            await TestMethodsViewModel.SendTestMethodsUpdate(default)
            .Finally(TestMethodsViewModel.RegisterValidatedTestMethods)
            .Finally(async (_) =>
            {
                await RefreshTestPlanMatrix(default).ConfigureAwait(true);
                return _;
            })
            .Finally(c => TestMethodsViewModel.ValidateTestMethods(default))
            .ConfigureAwait(true);
        }

        /// <summary>
        /// Builds the calibration services model and sends changes to the backend.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        private Task<Result<Unit, IValidationState>> SendCalibrationServicesUpdate(CancellationToken cancellationToken)
        {
            // Test methods travel with the calibration services in one command; a change to static
            // calibration, for example, still sends the current test method DTO.
            return _mediator
                .Send(new SetCalibrationServicesCommand(ServicesViewModel.GetCalibrationServicesDto(), TestMethodsViewModel.GetTestMethodsDto()), cancellationToken);
        }

        /// <summary>
        /// Builds the legal services model and sends changes to the backend.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        private Task<Result<MethodSelectionDto, IValidationState>> SendLegalServicesUpdate(CancellationToken cancellationToken)
        {
            // Only MID.Value is sent here, while ValidateLegalServices passes the MID property
            // itself.
            return _mediator
                .Send(new SetLegalServicesCommand(ServicesViewModel.GetLegalServicesDto(), TolerancesViewModel.GetTolerancesDto(), ServicesViewModel.MID.Value), cancellationToken);
        }

        /// <summary>
        /// Registers the legal services view model.
        /// </summary>
        /// <param name="result">The result of the validation from the backend.</param>
        private Result<MethodSelectionDto, IValidationState> RegisterLegalServices(
            Result<MethodSelectionDto, IValidationState> result)
        {
            // Map projects the success value onto each child's part and lets a failure pass
            // through unchanged; Finally hands either outcome to the child, so services and
            // tolerances both see a rejection.
            result.Map(x => x.ServicesToPerform.LegalServices)
                .Finally(ServicesViewModel.RegisterValidatedLegalServices);

            result.Map(x => x.TolerancesToApply)
                .Finally(TolerancesViewModel.RegisterValidatedTolerancesToApply);

            // The unchanged result is returned so the handler chain continues with the backend
            // outcome.
            return result;
        }

        /// <summary>
        /// Sets the state for the method selection view model.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Awaits internal workflow for state to be set.</returns>
        private async Task SetState(CancellationToken cancellationToken)
        {
            // The DTO combines the four children's values at the moment of the call.
            MethodSelectionDto dto = CreateDto();

            // Covers the case where you can save with an empty E-value
            RemoveManualNotification(_translations.GetChangeable("NullEValueInfo"), PRIRONOR.WPF.MVVM.NotificationSeverity.Information);

            // The notice was removed just above and is re-added only when validation succeeds and
            // HasEValue is false, so it never shows twice and clears once an E-value exists; on
            // failure it stays removed and MID.IsEnabled keeps its old value.
            await _methodSelectionValidator.
                ValidateWithObjectStateEvaluation(dto, cancellationToken)
                .Tap(result =>
                {
                    // CreateDto doesn't set CurrentState; this reads it from the same dto instance
                    // that was passed to the validator.
                    ServicesViewModel.MID.IsEnabled = dto.CurrentState.MIDIsEnabled;

                    if (!dto.CurrentState.HasEValue)
                    {
                        AddManualNotification(_translations.GetChangeable("NullEValueInfo"), PRIRONOR.WPF.MVVM.NotificationSeverity.Information);
                    }
                }).ConfigureAwait(false);
        }

        /// <summary>
        /// Validate each service.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        private Task<Result<Unit, IValidationState>> ValidateLegalServices(CancellationToken cancellationToken)
        {
            // Built fresh from the children on each call, so it uses their values at that moment.
            LegalServicesTolerancesValidationDto legalServicesTolerancesValidationDto = new LegalServicesTolerancesValidationDto()
            {
                LegalServices = ServicesViewModel.GetLegalServicesDto(),
                TolerancesToApply = TolerancesViewModel.GetTolerancesDto(),
                MID = ServicesViewModel.MID,
            };

            // Each Finally runs on success or failure and passes the result on, so both children
            // receive the same validation outcome, services first.
            return _legalServicesTolerancesValidator
                .ValidateAsync(legalServicesTolerancesValidationDto, cancellationToken)
                .Finally(ServicesViewModel.AppendValidatedLegalServices)
                .Finally(TolerancesViewModel.AppendValidatedTolerancesToApply);
        }

        /// <summary>
        /// Refreshes the test plan matrix.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        public Task RefreshTestPlanMatrix(CancellationToken cancellationToken)
        {
            // Tap sets the matrix data only when the query succeeds; on failure the matrix keeps
            // its previous data and the failed result is returned to the caller.
            return _mediator
                .Send(new GetTestPlanMatrixQuery(), cancellationToken)
                .Tap(TestPlanMatrixViewModel.SetDataFromDto);
        }

        /// <summary>
        /// Creates method selection Dto.
        /// </summary>
        /// <returns>The method selection Dto.</returns>
        private MethodSelectionDto CreateDto()
        {
            // Shared by SetState and the complete command, so both work on the same combined DTO
            // shape.
            return new MethodSelectionDto()
            {
                ServicesToPerform = ServicesViewModel.GetServicesDto(),
                TolerancesToApply = TolerancesViewModel.GetTolerancesDto(),
                TestMethods = TestMethodsViewModel.GetTestMethodsDto(),
                TestPlanMatrix = TestPlanMatrixViewModel.CreateMatrixDto(),
            };
        }

        /// <summary>
        /// Sends the updates to the back-end.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        private Task SendMethodSelectionUpdate(CancellationToken cancellationToken)
        {
            // The same result goes to three children whether the command succeeded or failed; the
            // matrix child is not updated from it.
            return _mediator
                .Send(new CompleteMethodSelectionCommand(CreateDto()), cancellationToken)
                .Finally(result =>
                {
                    ServicesViewModel.RegisterValidatedLegalServices(result);
                    TolerancesViewModel.RegisterValidatedTolerancesToApply(result);
                    TestMethodsViewModel.RegisterValidatedTestMethods(result);

                    return result;
                });
        }

        /// <summary>
        /// Runs the method when accept command executes and defines the view-models to accept.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            // This result reaches only the children's Register methods; the decision below reads
            // each child's IsValid afterwards.
            await SendMethodSelectionUpdate(cancellationToken).ConfigureAwait(true);

            // If any child is invalid, Pure holds false, both MapIf steps are skipped and Match
            // returns false. If all are valid, the remarks are queried and validated: success
            // keeps true, failure opens the dialog. A true value then calls ServicesViewModel.Save
            // and Match returns its value, while any failed result in the chain ends as false.
            return await
                ValidationStateBuilder
                    .Pure(ServicesViewModel.IsValid && TolerancesViewModel.IsValid && TestMethodsViewModel.IsValid && TestPlanMatrixViewModel.IsValid)
                        .MapIf(
                            isValid => isValid,
                            isValid =>
                            {
                                return _mediator
                                .Send(
                                    new GetMethodSelectionCertificateRemarksQuery(),
                                    cancellationToken)
                                .MapIf(
                                    dto => dto == null,
                                    _ => new MethodSelectionCertificateRemarksDto())
                                .Bind(
                                    dto => _certRemarksValidator.ValidateWithObjectStateEvaluation(dto, cancellationToken))
                                .Match(
                                    c => isValid,
                                    c =>
                                    {
                                        // The dialog view model is disposed when the modal closes;
                                        // this branch yields true only if the screen's own IsValid
                                        // holds and ShowModalWorkspace returns true.
                                        using (var vm = _certificateRemarksDialogFactory.CreateMethodSelectionCertificateRemarks(_remarksTranslation, true))
                                        {
                                            return IsValid && _visualizationService.ShowModalWorkspace(vm);
                                        }
                                    });
                            })
                .MapIf(
                    c => c,
                    c => ServicesViewModel.Save(cancellationToken))
                .Match(c => c, _ => false)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Disposes of all managed, unmanaged, and unused resources used.
        /// </summary>
        /// <param name="disposing">A bool used to determine if managed resources can be destroyed.</param>
        protected override void Dispose(bool disposing)
        {
            // The flag keeps handler removal and child disposal to a single run; base.Dispose is
            // still called on every call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Handlers are detached before the children are disposed, so the child
                    // properties' events no longer reference this view model.
                    UnsubscribeCalibrationServicesHandlers();
                    UnsubscribeLegalServicesHandlers();
                    UnsubscribeTestMethodHandlers();

                    ServicesViewModel.Dispose();
                    TolerancesViewModel.Dispose();
                    TestMethodsViewModel.Dispose();
                    TestPlanMatrixViewModel.Dispose();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
