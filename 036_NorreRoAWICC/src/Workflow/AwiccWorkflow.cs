/*
 * Runs the AWICC certificate wizard as a graph of screens whose transitions are decided at run
 * time by async queries sent through _mediator: selected services, test methods, the skip-as-found
 * flag and the certificate stage. Hidden stage-switch steps send an advance command in normal
 * runs, and do nothing while a resume is being replayed. On resume, BuildWorkflow picks a target
 * step from the stored stage, and TraverseResumeSteps moves automatically from the customer screen
 * up to it, recording screens that fail validation into WorkflowState.InitializationState. The
 * finish, suspend and cancel overrides send the matching certificate commands. A
 * certificate-cancelled event received from elsewhere cancels the workflow on the UI thread until
 * Dispose removes the subscription.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using MediatR;

using NorreRo.AWICC.Master.ViewModel;
using NorreRo.AWICC.Screens.Progress.ViewModel;
using NorreRo.AWICC.Workflow.AcknowledgeableValidation;
using NorreRo.Common.Domain.Common.ValueObjects;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Impl;

using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

using PRIRONOR.WPF.MVVM;

using static CSharpFunctionalExtensions.AsyncResultExtensionsLeftOperand;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using static PRIRONOR.Certificates.DDD.Core.LinqExtenders;
using static NorreRo.Engine.Integration.WorkflowCommand;

using PRIRONOR.Translations;
using PRIRONOR.Translations.Impl;

using NorreRo.CommonUi.Screens.AdditionalEquipment;
using NorreRo.CommonUi.Screens.Customer;
using NorreRo.CommonUi.Screens.SelectWeightSets;

using WorkflowCommand = NorreRo.Engine.Integration.WorkflowCommand;
using Unit = MediatR.Unit;
using NorreRo.AWICC.Screens.ElectricalComponents;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.CancelCertificate;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Events;

namespace NorreRo.AWICC.Workflow {
    public class AwiccWorkflow : WorkflowBase<AwiccWorkflowState> {

        private readonly ITranslationFactory _translationFactory;
        private readonly IRequestCourier _mediator;
        private readonly TechnicianRecord _technicianInfo;
        private readonly MiracalVersion _versionInfo;
        private readonly IWorkflowStateStorageResolver<AwiccWorkflowState> _stateStorageResolver;
        private readonly IAnyEventSubscriptionManager _eventSubscriptionManager;
        private readonly ITranslationLocationResolver _translationLocationResolver;
        /// <summary>
        /// Built only when WorkflowState.IsResumed, in BuildWorkflow. It is then consumed by
        /// IsNextStepAsLeft during replay, so the progress screen can route to the as-left switch
        /// without asking for a stage.
        /// </summary>
        private readonly ResumeCycle _cycle = new ResumeCycle();
        /// <summary>
        /// Passed to SetActiveArea in Initialize before any header, footer or step content is
        /// created.
        /// </summary>
        private const string TranslationArea = "AWICC";

        /// <summary>
        /// Guards Dispose(bool) so that subscriptions are removed only once, even if Dispose is
        /// called again.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Steps are not supplied to the base as definitions, since they are built as a graph in
        /// BuildWorkflow; hence the empty sequence. Only this class's own dependencies are
        /// null-checked here.
        /// </summary>
        public AwiccWorkflow(
            IDisposable workflowScope,
            IWizardModelInteractionBroker interactionBroker,
            IWizardViewModelFactory wizardViewModelFactory,
            ITranslationFactory translationFactory,
            IRequestCourier mediator,
            INavigationAutomation navigationAutomation,
            IDialogContextFactory dialogContextFactory,
            TechnicianRecord technicianInfo,
            MiracalVersion versionInfo,
            IWizardNavigationHub wizardNavigator,
            IWorkflowStateStorageResolver<AwiccWorkflowState> stateStorageResolver,
            IAnyEventSubscriptionManager eventSubscriptionManager,
            ITranslationLocationResolver translationLocationResolver,
            IScreenMonitorService<CertificateTestIdDto> screenMonitorService) : base(workflowScope, Enumerable.Empty<IWorkflowStepDefinition>(), interactionBroker, wizardViewModelFactory, navigationAutomation, dialogContextFactory, wizardNavigator, screenMonitorService) {

            _translationFactory = translationFactory ?? throw new ArgumentNullException(nameof(translationFactory));
            _mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            _technicianInfo = technicianInfo ?? throw new ArgumentNullException(nameof(technicianInfo));
            _versionInfo = versionInfo ?? throw new ArgumentNullException(nameof(versionInfo));
            _stateStorageResolver = stateStorageResolver ?? throw new ArgumentNullException(nameof(stateStorageResolver));
            _eventSubscriptionManager = eventSubscriptionManager ?? throw new ArgumentNullException(nameof(eventSubscriptionManager));
            _translationLocationResolver = translationLocationResolver ?? throw new ArgumentNullException(nameof(translationLocationResolver));
        }

        /// <summary>
        /// Null unless the workflow was resumed. It is compared by reference, which matters because
        /// several steps share the model names "CONDITIONS-SCREEN", "MID" and "STAGE-SWITCH".
        /// </summary>
        protected IWorkflowStep<AwiccWorkflowState> TargetResumeStep { get; private set; }

        /// <summary>
        /// During a resume replay the current screen is always reachable. Otherwise it must be
        /// valid, and either the initialization state is marked good (Item2), or the target resume
        /// step has not yet been reached. AddValidationCheckToInitializationState sets Item2 to
        /// false, which blocks the target step and anything after it until the recorded screens are
        /// valid again.
        /// </summary>
        protected override bool CurrentViewModelWorkflowAccessible {

            get {

                return CurrentViewModel != null
                    && (RunMode == WorkflowRunMode.Resume
                        || (CurrentViewModel.IsValid
                            && (WorkflowState.InitializationState.Item2
                                || (CurrentStep != TargetResumeStep && !History.Any(x => x == TargetResumeStep)))));
            }
        }

        /// <summary>
        /// The device view model is given to the header before its Init completes, and the base
        /// initialization waits for that Init.
        /// </summary>
        protected override async Task Initialize(CancellationToken cancellationToken) {

            _translationLocationResolver.SetActiveArea(TranslationArea);

            var viewModel = new DeviceInfoViewModel(_mediator);

            WizardInteractionBroker.SetHeaderContent(new AwiccMainHeaderContentModel(viewModel, WorkflowState.CertificateId));

            WizardInteractionBroker.SetFooterContent(new AwiccMainFooterContentModel(_technicianInfo, _versionInfo));

            await viewModel.Init(cancellationToken).ConfigureAwait(false);
            await base.Initialize(cancellationToken).ConfigureAwait(false);

            // The suspend command is sent only for a normal start, not for a resume.
            if (RunMode == WorkflowRunMode.Normal) {
                await _mediator.Send(new PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate.SuspendCertificateCommand(), cancellationToken)
                    .ConfigureAwait(true);
            }

            // Dispatcher.Invoke runs the async lambda on the WPF UI thread and returns its Task,
            // so the subscriber's returned task follows the whole Cancel call rather than only its
            // first synchronous part.
            _eventSubscriptionManager.Subscribe<AwiccCertificateCancelledEvent>(this, (e, token) => {

                return Application.Current.Dispatcher.Invoke(async () => {

                    await Cancel(token).ConfigureAwait(true);
                });
            });
        }

        /// <summary>
        /// Every step is created fresh on each build, and the customer step is always returned as
        /// the start. A resume reaches its target through TraverseResumeSteps, not by starting
        /// elsewhere.
        /// </summary>
        protected override async Task<IWorkflowStep<AwiccWorkflowState>> BuildWorkflow(CancellationToken cancellationToken) {

            // The data steps move back and may be cancelled; the stage screens (conditions, progress,
            // maintenance, verification) cannot be cancelled but may be suspended, and a resume goes on
            // from the conditions screen of the stored stage.
            var customerStep = Step("CUSTOMER", ChangeableString.Create(_translationFactory.CreateTranslation<CustomerTranslations>(), x => x.Header), ScreenOps.Cancel);

            var electricalComponentsStep = Step("ELECTRICAL-COMPONENTS", ChangeableString.Create(_translationFactory.CreateTranslation<ElectricalComponentsTranslation>(), x => x.Header), ScreenOps.View);

            var methodSelectionStep = Step("METHOD-SELECTION", ChangeableString.Create(_translationFactory.CreateTranslation<NorreRo.AWICC.Screens.MethodSelection.MethodSelectionTranslations>(), x => x.Title), ScreenOps.View);

            var weighingInstrumentStep = Step("WEIGHING-INSTRUMENT", ChangeableString.Create(_translationFactory.CreateTranslation<NorreRo.AWICC.Screens.Device.DeviceTranslations>(), x => x.Title), ScreenOps.View);

            var weightSetSelectionStep = Step("WEIGHTSET-SELECTION", ChangeableString.Create(_translationFactory.CreateTranslation<NorreRo.CommonUi.Screens.SelectWeightSets.SelectWeightSetTranslations>(), x => x.Title), ScreenOps.View);

            var equipmentStep = Step("TEST-EQUIPMENT", ChangeableString.Create(_translationFactory.CreateTranslation<NorreRo.CommonUi.Screens.AdditionalEquipment.EquipmentTranslations>(), x => x.Title), ScreenOps.View);

            var dynamicLoadStep = Step("DYNAMIC-TEST-LOAD-DEFINITION", ChangeableString.Create(_translationFactory.CreateTranslation<NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition.DynamicTestLoadTranslations>(), x => x.Title), ScreenOps.View);

            var NAWIControlInstrumentSetupStep = Step("NAWI-CONTROL-INSTRUMENT-TEST-SETUP", ChangeableString.Create(_translationFactory.CreateTranslation<NorreRo.AWICC.Screens.NAWIControlInstrument.Setup.NAWIControlInstrumentSetupTranslations>(), x => x.Title), ScreenOps.View);

            var NAWIControlInstrumentPreTestStep = Step("NAWI-CONTROL-INSTRUMENT-PRE-TEST", ChangeableString.Create(_translationFactory.CreateTranslation<NorreRo.AWICC.Screens.NAWIControlInstrument.PreTest.NAWIControlInstrumentPreTestTranslations>(), x => x.Title), ScreenOps.View, "NAWI-PRETEST-NAVIGATION");

            var preProgressConditionsStep = Step("CONDITIONS-SCREEN", ChangeableString.Create(_translationFactory.CreateTranslation<NorreRo.AWICC.Screens.Conditions.ConditionsTranslations>(), x => x.Title), ScreenOps.Suspend);

            var preProgressMIDStep = Step("MID", ChangeableString.Create(_translationFactory.CreateTranslation<NorreRo.AWICC.Screens.MID.MIDTranslations>(), x => x.Title), ScreenOps.View);

            var correctionFactorStep = Step("CORRECTION-FACTOR", ChangeableString.Create(_translationFactory.CreateTranslation<NorreRo.AWICC.Screens.CorrectionFactors.CorrectionFactorTranslations>(), x => x.Title), ScreenOps.View);

            var progressStep = Step("PROGRESS", ChangeableString.Create(_translationFactory.CreateTranslation<NorreRo.AWICC.Screens.Progress.ProgressTranslations>(), x => x.Title), ScreenOps.Suspend);

            var preventativeMaitenanceStep = Step("PREVENTATIVE-MAINTENANCE", ChangeableString.Create(_translationFactory.CreateTranslation<NorreRo.AWICC.Screens.PreventativeMaintenance.PreventativeMaintenanceTranslations>(), x => x.Title), ScreenOps.Suspend);

            var performanceVerificationStep = Step("PERFORMANCE-VERIFICATION", ChangeableString.Create(_translationFactory.CreateTranslation<NorreRo.AWICC.Screens.PerformanceVerification.PerformanceVerificationTranslations>(), x => x.Title), ScreenOps.Suspend);

            var asLeftOrFinalConditionsStep = Step("CONDITIONS-SCREEN", ChangeableString.Create(_translationFactory.CreateTranslation<NorreRo.AWICC.Screens.Conditions.ConditionsTranslations>(), x => x.Title), ScreenOps.Suspend, "TESTS-CONDITIONS-NAVIGATION");

            var asLeftOrFinalMIDStep = Step("MID", ChangeableString.Create(_translationFactory.CreateTranslation<NorreRo.AWICC.Screens.MID.MIDTranslations>(), x => x.Title), ScreenOps.View);

            var finalConditionsStep = Step("CONDITIONS-SCREEN", ChangeableString.Create(_translationFactory.CreateTranslation<NorreRo.AWICC.Screens.Conditions.ConditionsTranslations>(), x => x.Title), ScreenOps.Suspend, "TESTS-CONDITIONS-NAVIGATION");

            var finalMIDStep = Step("MID", ChangeableString.Create(_translationFactory.CreateTranslation<NorreRo.AWICC.Screens.MID.MIDTranslations>(), x => x.Title), ScreenOps.View);

            var finalScreen = Step("FINAL-SCREEN", ChangeableString.Create(_translationFactory.CreateTranslation<NorreRo.AWICC.Screens.FinalScreen.FinalScreenTranslations>(), x => x.Title), ScreenOps.Back | ScreenOps.Cancel | ScreenOps.Finish);

            // The four stage-switch steps are hidden and carry no title. Their work is the
            // after-step action set by SetAfterStepAction when each one is entered.
            var postInitialStageSwitchStep = Step("STAGE-SWITCH", ChangeableString.Create(string.Empty), ScreenOps.Dispose, hiddenStep: true);

            var skippedAsFoundPMPVSwitchStep = Step("STAGE-SWITCH", ChangeableString.Create(string.Empty), ScreenOps.Dispose, hiddenStep: true);

            var asLeftStageSwitchStep = Step("STAGE-SWITCH", ChangeableString.Create(string.Empty), ScreenOps.Dispose, hiddenStep: true);

            var finalStageSwitchStep = Step("STAGE-SWITCH", ChangeableString.Create(string.Empty), ScreenOps.Dispose, hiddenStep: true);

            // In a resume replay the stored certificate already holds its stage, so sending the
            // advance again would move it past where it was suspended.
            Func<AwiccWorkflowState, CancellationToken, Task> AdvanceForward = (state, token) => {

                if (RunMode == WorkflowRunMode.Resume) {

                    return Task.CompletedTask;
                }

                return _mediator.Send(new PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AdvanceCertificate.AdvanceCertificateCommand(true, false), token);
            };

            Func<AwiccWorkflowState, CancellationToken, Task> AdvanceBack = (state, token) => {

                if (RunMode == WorkflowRunMode.Resume) {

                    return Task.CompletedTask;
                }

                return _mediator.Send(new PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AdvanceCertificate.AdvanceCertificateCommand(false, true), token);
            };

            // Alternates the step's after-step action each time its before-step hook runs.
            // Delegate equality works here because the same local delegate instances are compared.
            // Example: the first entry finds no action, so it sets AdvanceForward. The second
            // entry finds AdvanceForward, so it sets AdvanceBack. The third entry sets
            // AdvanceForward again.
            Task SetAfterStepAction(SimpleWorkflowStep<AwiccWorkflowState> step, AwiccWorkflowState state, CancellationToken token) {

                var afterStepAction = step.AfterStepAction == AdvanceForward ? AdvanceBack : AdvanceForward;

                step.AfterStep(afterStepAction);

                return Task.CompletedTask;
            }

            customerStep.SetTransitions(
                WhenDefault().GoTo(electricalComponentsStep)
            );

            electricalComponentsStep.SetTransitions(
                WhenDefault().GoTo(methodSelectionStep)
            );

            methodSelectionStep.SetTransitions(
                WhenDefault().GoTo(weighingInstrumentStep)
            );

            weighingInstrumentStep.SetTransitions(
                WhenDefault().GoTo(weightSetSelectionStep)
            );

            weightSetSelectionStep.SetTransitions(
                WhenDefault().GoTo(equipmentStep)
            );

            equipmentStep.SetTransitions(
                WhenDefault().GoTo(dynamicLoadStep)
            );

            // When both UseNAWICI and the skip-as-found flag hold, the order of these entries
            // decides between the instrument setup and the skip switch. The pre-test step later
            // checks the skip flag again.
            dynamicLoadStep.SetTransitions(
                When(UseNAWICI).GoTo(NAWIControlInstrumentSetupStep),
                When((c, ct) => IsSkipAsFound(ct)).GoTo(skippedAsFoundPMPVSwitchStep),
                WhenDefault().GoTo(postInitialStageSwitchStep)
            );

            NAWIControlInstrumentSetupStep.SetTransitions(
                When(UseNAWICI).GoTo(NAWIControlInstrumentPreTestStep)
            );

            NAWIControlInstrumentPreTestStep.SetTransitions(
                When((c, ct) => IsSkipAsFound(ct)).GoTo(skippedAsFoundPMPVSwitchStep),
                WhenDefault().GoTo(postInitialStageSwitchStep)
            );

            postInitialStageSwitchStep
                .BeforeStep((s, ct) => SetAfterStepAction(postInitialStageSwitchStep, s, ct))
                .SetTransitions(
                    WhenDefault().GoTo(preProgressConditionsStep)
                );

            // Reached when as-found is skipped. Maintenance or verification selected for as-left
            // goes straight to those screens, and otherwise as-left testing begins at the
            // pre-progress conditions screen.
            skippedAsFoundPMPVSwitchStep
                .BeforeStep((s, ct) => SetAfterStepAction(skippedAsFoundPMPVSwitchStep, s, ct))
                .SetTransitions(
                    When((c, ct) => PreventativeMaitenanceAsLeft(ct)).GoTo(preventativeMaitenanceStep),
                    When((c, ct) => PerformanceVerificationAsLeft(ct)).GoTo(performanceVerificationStep),
                    WhenDefault().GoTo(preProgressConditionsStep)
                );

            // This conditions screen serves both as-found and the skipped-as-found as-left pass,
            // so GetResumeStep returns it for either stage.
            preProgressConditionsStep.SetTransitions(
                When(UseMID).GoTo(preProgressMIDStep),
                WhenDefault().GoTo(correctionFactorStep)
            );

            preProgressMIDStep.SetTransitions(
                WhenDefault().GoTo(correctionFactorStep)
            );

            correctionFactorStep.SetTransitions(
                WhenDefault().GoTo(progressStep)
            );

            // Maintenance and verification in the as-found stage run before any stage switch.
            // Otherwise the next stage picks the as-left or the final switch.
            progressStep.SetTransitions(

                When((c, ct) => PreventativeMaitenanceAsFound(ct)).GoTo(preventativeMaitenanceStep),
                When((c, ct) => PerformanceVerificationAsFound(ct)).GoTo(performanceVerificationStep),
                When((c, ct) => IsNextStepAsLeft(ct)).GoTo(asLeftStageSwitchStep),
                When((c, ct) => IsNextStepFinal(ct)).GoTo(finalStageSwitchStep)
            );

            // With as-found skipped the stage has already moved to as-left before maintenance, so
            // maintenance leads on to verification or to the conditions screen, never to a stage
            // switch.
            preventativeMaitenanceStep.SetTransitions(

                When((c, ct) => PerformanceVerificationAsFound(ct)).GoTo(performanceVerificationStep),
                When((c, ct) => PerformanceVerificationAsLeft(ct)).GoTo(performanceVerificationStep),
                When((c, ct) => PreventativeMaitenanceAsLeft(ct)).GoTo(preProgressConditionsStep),
                When((c, ct) => IsNextStepAsLeft(ct)).GoTo(asLeftStageSwitchStep),
                WhenDefault().GoTo(postInitialStageSwitchStep)
            );

            // In the skipped-as-found path, verification is the last service before as-left
            // testing, so it returns to the pre-progress conditions screen.
            performanceVerificationStep.SetTransitions(

                When((c, ct) => PerformanceVerificationAsLeft(ct)).GoTo(preProgressConditionsStep),
                When((c, ct) => IsNextStepAsLeft(ct)).GoTo(asLeftStageSwitchStep),
                WhenDefault().GoTo(postInitialStageSwitchStep)
            );

            asLeftStageSwitchStep
                .BeforeStep((s, ct) => SetAfterStepAction(asLeftStageSwitchStep, s, ct))
                .SetTransitions(
                    WhenDefault().GoTo(asLeftOrFinalConditionsStep)
                );

            // The final-screen default is taken when as-left is not allowed. AsLeftAllowed is
            // asked once per entry here, so both conditions can see the same answer only if the
            // underlying query is stable.
            asLeftOrFinalConditionsStep.SetTransitions(
                    When(async (c, ct) => await AsLeftAllowed(ct).ConfigureAwait(false) && !await UseMID(c, ct).ConfigureAwait(false)).GoTo(correctionFactorStep),
                    When(async (c, ct) => await AsLeftAllowed(ct).ConfigureAwait(false) && await UseMID(c, ct).ConfigureAwait(false)).GoTo(asLeftOrFinalMIDStep),
                    WhenDefault().GoTo(finalScreen)
            );

            asLeftOrFinalMIDStep.SetTransitions(
                    When((c, ct) => AsLeftAllowed(ct)).GoTo(correctionFactorStep),
                    WhenDefault().GoTo(finalScreen)
            );

            finalStageSwitchStep
                .BeforeStep((s, ct) => SetAfterStepAction(finalStageSwitchStep, s, ct))
                .SetTransitions(
                    WhenDefault().GoTo(finalConditionsStep)
                );

            finalConditionsStep.SetTransitions(

                When(UseMID).GoTo(finalMIDStep),
                WhenDefault().GoTo(finalScreen)
            );

            finalMIDStep.SetTransitions(

                WhenDefault().GoTo(finalScreen)
            );

            // Maps the stored stage to a step. Example: stage AsLeft with skip-as-found true gives
            // preProgressConditionsStep, because the skipped path runs as-left through that
            // screen; the same stage with the flag false gives asLeftOrFinalConditionsStep. A
            // missing or unknown stage gives customerStep.
            async Task<IWorkflowStep<AwiccWorkflowState>> GetResumeStep(CancellationToken token) {

                var currentStage = await GetCurrentStage(token).ConfigureAwait(false);

                var skippedAsFound = await IsSkipAsFound(token).ConfigureAwait(false);

                if (currentStage == CertificateStage.AsFound.Name) {

                    return preProgressConditionsStep;
                }

                if (currentStage == CertificateStage.AsLeft.Name && skippedAsFound) {

                    return preProgressConditionsStep;
                }

                if (currentStage == CertificateStage.AsLeft.Name) {

                    return asLeftOrFinalConditionsStep;
                }

                if (currentStage == CertificateStage.Final.Name) {

                    return finalConditionsStep;
                }

                return customerStep;
            }

            // The stage and skip flag are read again here to size the resume cycle used by
            // IsNextStepAsLeft.
            if (WorkflowState.IsResumed) {

                TargetResumeStep = await GetResumeStep(cancellationToken).ConfigureAwait(false);

                var stage = await GetCurrentStage(cancellationToken).ConfigureAwait(false);

                var skipAsFound = await IsSkipAsFound(cancellationToken).ConfigureAwait(false);

                _cycle.BuildCycle(stage, skipAsFound);
            }

            return customerStep;
        }

        /// <summary>
        /// The cancel-test command is forced to be executable on the progress screen, bypassing the
        /// base checks. Every other command, or any other screen, is left to the base.
        /// </summary>
        protected override async Task<bool> EvaluateCanExecuteWorkflowCommand(QueryCanExecuteWorkflowCommandEventArgs args) {

            if (args == null) throw new ArgumentNullException(nameof(args));

            if (args.Command == CancelTest && CurrentViewModel is ProgressViewModel) {
                
                return true;
            }

            return await base.EvaluateCanExecuteWorkflowCommand(args).ConfigureAwait(false);
        }

        /// <summary>
        /// Without a target the base traversal is used. Otherwise the loop advances until the
        /// reference-equal target step is current.
        /// </summary>
        protected override async Task TraverseResumeSteps() {

            if(TargetResumeStep== null) {

                await base.TraverseResumeSteps().ConfigureAwait(true);
                return;
            }

            while (CurrentStep != TargetResumeStep) {

                // The progress screen is moved past whatever its validity, and the result of
                // MoveNext is not checked there.
                if (CurrentViewModel is ProgressViewModel)
                    await NavigationAutomation.MoveNext().ConfigureAwait(true);
                else {

                    // An invalid or missing view model is recorded so that later navigation is
                    // blocked. Every conditions screen is exempt, because all three share this
                    // model name.
                    if (CurrentViewModel?.IsValid != true && CurrentStep.ModelName != "CONDITIONS-SCREEN") {

                        AddValidationCheckToInitializationState();
                    }

                    // A refused move ends the replay short of the target, leaving the workflow on
                    // the screen that refused.
                    if (!await NavigationAutomation.MoveNext().ConfigureAwait(true)) {

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// While resuming, the stored stage is read because the stage switches send nothing during
        /// replay. In a normal run the stage that follows is asked for instead.
        /// </summary>
        private async Task<bool> IsNextStepFinal(CancellationToken cancellationToken) {

            var stageName = RunMode == WorkflowRunMode.Resume
                ? await GetCurrentStage(cancellationToken).ConfigureAwait(false)
                : await GetNextStage(cancellationToken).ConfigureAwait(false);

            return stageName == CertificateStage.Final.Name;
        }

        /// <summary>
        /// Each call while the cycle has entries consumes one and answers true, so the replay
        /// passes the as-left switch that many times before stage names are compared.
        /// </summary>
        private async Task<bool> IsNextStepAsLeft(CancellationToken cancellationToken) {

            if (RunMode == WorkflowRunMode.Resume && _cycle.AnyCycleLeft) {

                _cycle.RemovedCycleAsIsPerformed();

                return true;
            }

            var stageName = RunMode == WorkflowRunMode.Resume 
                ? await GetCurrentStage(cancellationToken).ConfigureAwait(false)
                : await GetNextStage(cancellationToken).ConfigureAwait(false);

            return stageName == CertificateStage.AsLeft.Name;
        }

        /// <summary>
        /// The success flag of TryGetValue is discarded, so callers see only the out value.
        /// </summary>
        private async Task<string> GetNextStage(CancellationToken cancellationToken) {

            var ret = await _mediator.Send(new PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetNextStage.GetNextStageQuery(), cancellationToken)
                .ConfigureAwait(false);

            ret.TryGetValue(out string s);

            return s;
        }

        /// <summary>
        /// Sends the same query as GetCertificateStage but unwraps it with TryGetValue instead of
        /// Match.
        /// </summary>
        private async Task<string> GetCurrentStage(CancellationToken cancellationToken) {

            var ret = await _mediator.Send(new PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetCertificateStage.GetCertificateStageQuery(), cancellationToken)
                .ConfigureAwait(false);

            ret.TryGetValue(out string s);

            return s;
        }

        /// <summary>
        /// Both queries start together and are awaited with WhenAll, so the later awaits only read
        /// finished results. The result is true only when maintenance is selected and as-found is
        /// skipped.
        /// </summary>
        private async Task<bool> PreventativeMaitenanceAsLeft(CancellationToken cancellationToken) {

            var pmTask = PreventativeMaintenanceSelected(cancellationToken);
            var skAFound = IsSkipAsFound(cancellationToken);

            await Task.WhenAll(new[] { pmTask, skAFound }).ConfigureAwait(false);

            var ret = await pmTask.ConfigureAwait(false);

            if (ret) {
                
                ret = await skAFound.ConfigureAwait(false);
            }

            return ret;
        }

        /// <summary>
        /// True only when maintenance is selected, as-found is not skipped, and the certificate is
        /// in the as-found stage. Example: selected, no skip, stage AsFound gives true; the same
        /// with stage AsLeft gives false.
        /// </summary>
        private async Task<bool> PreventativeMaitenanceAsFound(CancellationToken cancellationToken) {

            var pmTask = PreventativeMaintenanceSelected(cancellationToken);
            var skAFound = IsSkipAsFound(cancellationToken);
            var certStageTask = GetCertificateStage(cancellationToken);
            
            await Task.WhenAll(pmTask, skAFound, certStageTask).ConfigureAwait(false);

            var ret = await pmTask.ConfigureAwait(false);

            if (ret) {

                ret = !(await skAFound.ConfigureAwait(false));
            }

            if (ret) {

                ret = await certStageTask.ConfigureAwait(false) == CertificateStage.AsFound.Name;
            }

            return ret;
        }

        /// <summary>
        /// Same pattern as the maintenance check: true only when verification is selected and
        /// as-found is skipped.
        /// </summary>
        private async Task<bool> PerformanceVerificationAsLeft(CancellationToken cancellationToken) {

            var pmTask = PerformanceVerificationSelected(cancellationToken);
            var skAFoundTask = IsSkipAsFound(cancellationToken);

            await Task.WhenAll(new[] { pmTask, skAFoundTask }).ConfigureAwait(false);

            var ret = await pmTask.ConfigureAwait(false);

            if (ret) {

                ret = await skAFoundTask.ConfigureAwait(false);
            }

            return ret;
        }

        /// <summary>
        /// Mirrors PreventativeMaitenanceAsFound for verification: selected, not skipped, and the
        /// stage equals AsFound.
        /// </summary>
        private async Task<bool> PerformanceVerificationAsFound(CancellationToken cancellationToken) {

            var pmTask = PerformanceVerificationSelected(cancellationToken);
            var skAFound = IsSkipAsFound(cancellationToken);
            var certStageTask = GetCertificateStage(cancellationToken);

            await Task.WhenAll(pmTask, skAFound, certStageTask).ConfigureAwait(false);

            var ret = await pmTask.ConfigureAwait(false);

            if (ret) {

                ret = !(await skAFound.ConfigureAwait(false));
            }

            if (ret) {

                ret = await certStageTask.ConfigureAwait(false) == CertificateStage.AsFound.Name;
            }

            return ret;
        }

        /// <summary>
        /// Map takes the verification flag from the services result. A failed query gives false,
        /// and on success the flag's Value is returned.
        /// </summary>
        private async Task<bool> PerformanceVerificationSelected(CancellationToken cancellationToken) {

            var getServicesToPerformQuery = new PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetServicesToPerform.GetServicesToPerformQuery();

            var servicesResult = await _mediator
                .Send(getServicesToPerformQuery, cancellationToken).Map(x => x.AdditionalServices.PerformanceVerification)
                .ConfigureAwait(true);

            return servicesResult.IsSuccess && servicesResult.Value.Value;
        }

        private async Task<bool> PreventativeMaintenanceSelected(CancellationToken cancellationToken) {

            var getServicesToPerformQuery = new PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetServicesToPerform.GetServicesToPerformQuery();

            var servicesResult = await _mediator
                .Send(getServicesToPerformQuery, cancellationToken).Map(x => x.AdditionalServices.PreventiveMaintenance)
                .ConfigureAwait(true);

            return servicesResult.IsSuccess && servicesResult.Value.Value;
        }

        /// <summary>
        /// The success of TryGetValue is ignored, so the answer is whatever it leaves in ret.
        /// </summary>
        private async Task<bool> IsSkipAsFound(CancellationToken cancellationToken) {

            var result = await _mediator
                .Send(new PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetSkipAsFound.GetSkipAsFoundQuery(), cancellationToken).ConfigureAwait(false);

            result.TryGetValue(out bool ret);

            return ret;
        }

        private async Task<bool> AsLeftAllowed(CancellationToken cancellationToken) {

            // During a resume without a skipped as-found stage, as-left is allowed without
            // querying the advance options.
            if (RunMode == WorkflowRunMode.Resume && !(await IsSkipAsFound(cancellationToken).ConfigureAwait(false))) return true;

            // The handler answers no as-left when the certificate cannot be read, and the flow then
            // falls through to the final screen.
            return (await _mediator.SendCommand<PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetAdvanceOptions.GetAdvanceOptionsQuery, PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetAdvanceOptions.AdvanceOptionsResult>(
                new PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetAdvanceOptions.GetAdvanceOptionsQuery(), cancellationToken).ConfigureAwait(false)).ToAsLeft;
        }

        /// <summary>
        /// The state parameter is not read; it is there so the method fits the transition predicate
        /// signature used by When.
        /// </summary>
        private async Task<bool> UseNAWICI(CertificateWorkflowState state, CancellationToken cancellationToken) {

            var result = await _mediator
                .Send(new PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestMethods.GetTestMethodsQuery(), cancellationToken)
                .ConfigureAwait(true);

            return result.IsSuccess && result.Value.UseNonAWIControlInstrument.Value;
        }

        /// <summary>
        /// Like UseNAWICI, the state parameter only matches the predicate signature. A failed
        /// services query answers false.
        /// </summary>
        private async Task<bool> UseMID(CertificateWorkflowState state, CancellationToken cancellationToken) {

            var getServicesToPerformQuery = new PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetServicesToPerform.GetServicesToPerformQuery();

            var result = await _mediator
                .Send(getServicesToPerformQuery, cancellationToken)
                .ConfigureAwait(true);

            return result.IsSuccess && result.Value.MID;
        }

        /// <summary>
        /// Match turns a failed query into default, a null string, so every stage-name comparison
        /// against it is false.
        /// </summary>
        private async Task<string> GetCertificateStage(CancellationToken cancellationToken) {

            return await _mediator.Send(new PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetCertificateStage.GetCertificateStageQuery(), cancellationToken)
                .Match(stage => stage, _ => default)
                .ConfigureAwait(false);
        }
             
        /// <summary>
        /// The commands run one after the other, and the printout adjustment is sent only after the
        /// completion command's task has finished.
        /// </summary>
        protected override async Task OnFinish(CancellationToken cancellationToken) {

            await _mediator.Send(new PRIRONOR.Certificates.AWICC.Application.Context.CertificationCompletion.Commands.CompleteCertificateCommand(), cancellationToken)
                .ConfigureAwait(false);
            await _mediator.Send(new PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Commands.AdjustPrintoutDataFile.AdjustPrintoutDataFileCommand(), cancellationToken)
                .ConfigureAwait(false);
        }

        protected override async Task OnSuspend(CancellationToken cancellationToken) {

            await _mediator.Send(new PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate.SuspendCertificateCommand(), cancellationToken)
                .ConfigureAwait(false);
        }

        protected override async Task OnCancel(CancellationToken cancellationToken) {

            await _mediator.Send(new CancelCertificateCommand(), cancellationToken)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Subscriptions are removed only on an explicit dispose, since the event handler holds
        /// this instance. The base dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing) {

            if (!_disposed) {

                if (disposing) {

                    _eventSubscriptionManager.UnsubscribeAllSubscriptions(this);
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        #region Validation Helper Methods

        /// <summary>
        /// Merges the current screen into a single "ResumeScreensInvalid" error and keeps all other
        /// errors. Example: the state holds error A and a resume error listing screen S1. Passing
        /// an invalid screen S2 leaves A plus one resume error listing S1 and S2. The state is then
        /// marked false.
        /// </summary>
        private void AddValidationCheckToInitializationState() {

            // The step title and view model identify the invalid screen inside the combined error.
            var errorTarget = (CurrentStep.Title, CurrentViewModel);

            var previousErrors = WorkflowState.InitializationState.Item1?.ToErrors().ToList();
            var ignoredErrors = (previousErrors ?? Enumerable.Empty<ValidationError>()).Where(x => x.ErrorCode == "ResumeScreensInvalid").ToList();

            var filteredErrors = Enumerable.Append((previousErrors ?? Enumerable.Empty<ValidationError>()).Except(ignoredErrors), 
                AcknowledgeableErrors.ResumeScreensInvalid(ignoredErrors.AsResumeInvalidScreens().Concat(Enumerable.Repeat(errorTarget, 1)).ToArray()))
                .ToList();

            // The validation state is rebuilt from an empty one with the merged errors, and Item2
            // is set to false, which CurrentViewModelWorkflowAccessible uses to block the target
            // step.
            WorkflowState.InitializationState = (ValidationStateBuilder.WithErrors(ValidationStateBuilder.Zero().Error, filteredErrors), false);
        }

        #endregion
    }
}
