using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Master;
using NorreRo.AWICC.Master.ViewModel;
using NorreRo.AWICC.Screens.Progress;
using NorreRo.AWICC.Screens.Progress.Services;
using NorreRo.AWICC.Screens.Progress.ViewModel;
using NorreRo.AWICC.Workflow;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetCertificateStage;
using PRIRONOR.Certificates.AWICC.Application.Context.Progress.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Progress.Queries;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using Xunit;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The progress screen's own rules: which tests may be started for the selection, the sub-workflow it opens
    /// (through the module's sub-workflow service), and when the screen lets the technician go on. The
    /// certificate's stage and progress come from the test (the application layer's progress query is not the
    /// point here).
    /// </summary>
    public sealed class ProgressViewModelTests
    {
        /// <summary> The application layer as the screen sees it: the stage, and the progress the test sets. </summary>
        private sealed class Certificate : IRequestCourier
        {
            public ProgressDataDto Progress { get; set; }
            public List<string> Stages { get; } = new List<string>();

            public Task Publish<TNotification>(TNotification notification, CancellationToken cancellationToken = default) where TNotification : INotification
                => Task.CompletedTask;

            public Task<Result<TResponse, IValidationState>> Send<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default)
            {
                if (request is GetProgressDataQuery query)
                {
                    Stages.Add(query.Stage);
                    return Task.FromResult(Result.Success<TResponse, IValidationState>((TResponse)(object)Progress));
                }
                return Task.FromResult(Result.Failure<TResponse, IValidationState>(ValidationStateBuilder.Zero().Error));
            }

            public Task<Result<TResponse, IValidationState>> Send<TResponse>(IRequest<Result<TResponse, IValidationState>> request, CancellationToken cancellationToken = default)
                => Task.FromResult(request is GetCertificateStageQuery
                    ? Result.Success<TResponse, IValidationState>((TResponse)(object)"AsFound")
                    : Result.Failure<TResponse, IValidationState>(ValidationStateBuilder.Zero().Error));
        }

        /// <summary> The progress items as the module's typed factory makes them. </summary>
        private sealed class Items : IProgressScreenViewModelFactory
        {
            private readonly ProgressTranslations _translations = new ProgressTranslations();
            public ArticleProgressViewModel CreateArticleProgressViewModel(ArticleProgressDto dto) => new ArticleProgressViewModel(NullLogger.Instance, dto, this, _translations);
            public ConveyorProgressViewModel CreateConveyorProgressViewModel(ConveyorProgressDto dto) => new ConveyorProgressViewModel(NullLogger.Instance, dto, _translations);
            public LaneProgressViewModel CreateLaneProgressViewModel(LaneProgressDto dto) => new LaneProgressViewModel(NullLogger.Instance, dto, this, _translations);
            public void Release(ArticleProgressViewModel model) => model.Dispose();
            public void Release(ConveyorProgressViewModel model) => model.Dispose();
            public void Release(LaneProgressViewModel model) => model.Dispose();
        }

        /// <summary> The host's workflow runtime: records the sub-workflows the screen opens. </summary>
        private sealed class Runtime : IWorkflowRuntime
        {
            public List<(string Name, ProgressScreenSubWorkflowState State)> Runs { get; } = new();

            public Task<WorkflowResult> RunWorkflow<TState>(TState state, string name, CancellationToken cancellationToken) where TState : CertificateWorkflowState
            {
                Runs.Add((name, state as ProgressScreenSubWorkflowState));
                return Task.FromResult(WorkflowResult.Finished);
            }

            public Task<WorkflowResult> ResumeWorkflow<TState>(TState state, string name, CancellationToken cancellationToken) where TState : CertificateWorkflowState
                => throw new NotSupportedException();

            public Task<WorkflowResult> RunDialog<TState>(TState state, string name, CancellationToken cancellationToken) where TState : CertificateWorkflowState
                => throw new NotSupportedException();
        }

        /// <summary> The master wizard window: only its header is used by the screen. </summary>
        private sealed class Master : IMasterWizardViewModel
        {
            public IHeaderModel HeaderModel { get; } = new AwiccHeaderModel();
            public IHeaderModel DefaultHeaderModel => HeaderModel;
            public IChangeableString Title => ChangeableString.Create(string.Empty);
            public event EventHandler<ClosingEventArgs> Closing { add { } remove { } }
            public bool WasClosed => false;
            public System.Windows.Input.ICommand CloseCommand => null;
            public System.Windows.Input.ICommand CloseXCommand => null;
            public Task Initialize(CancellationToken cancellationToken) => Task.CompletedTask;
            public Task SetWizardScreen(WizardScreen wizardScreen, CancellationToken cancellationToken) => Task.CompletedTask;
            public void SetHeaderContent(IInitializable headerContent) { }
            public void SetFooterContent(IInitializable footerContent) { }
        }

        private readonly Certificate _certificate = new Certificate();
        private readonly Runtime _runtime = new Runtime();

        private ProgressViewModel NewScreen()
        {
            var hook = new WorkflowStateHook();
            hook.SetState(new AwiccWorkflowState("C-42"));
            var master = new Master();
            return new ProgressViewModel(NullLogger.Instance, _certificate, new Items(), new ProgressTranslations(), new MasterTranslations(),
                new SubWorkflowService(_runtime, hook), master.HeaderModel, master, hook);
        }

        private static ConveyorProgressDto Conveyor(int number, bool staticTests = true, bool dynamicTests = true) => new ConveyorProgressDto
        {
            ConveyorNumber = number, LengthUnitOfMeasure = "mm", Length = 1200, IsStaticTestsEnabled = staticTests, IsDynamicTestEnabled = dynamicTests
        };

        private static ProgressDataDto Progress(bool allCompleted, params LaneProgressDto[] lanes) => new ProgressDataDto
        {
            AllTestsCompleted = allCompleted,
            ArticleItems = new[]
            {
                new ArticleProgressDto { ArticleId = "A-1", ArticleName = "Cheese 200 g", ArticleDynamicTestStatus = new ArticleTestStatusDto { IsCompleted = true }, LaneItems = lanes }
            }
        };

        private static LaneProgressDto Lane(int number, params ConveyorProgressDto[] conveyors) => new LaneProgressDto
        {
            LaneNumber = number, StaticTestingCompleted = Maybe<bool>.From(false), ConveyorItems = conveyors
        };

        [Fact]
        public async Task The_static_tests_of_the_lone_conveyor_run_for_its_lane_and_the_screen_lets_go_once_all_tests_are_completed()
        {
            _certificate.Progress = Progress(false, Lane(1, Conveyor(1)));
            var screen = NewScreen();
            await screen.Initialize(CancellationToken.None);
            await screen.RefreshData(CancellationToken.None);
            Assert.False(screen.IsValid);

            screen.PerformStaticTestCommand.Execute(null);
            var run = Assert.Single(_runtime.Runs);
            Assert.Equal("STATIC-TESTS", run.Name);
            Assert.Equal(("C-42", "AsFound", "A-1", 1, 1), (run.State.CertificateId, run.State.TestId.Stage, run.State.TestId.ArticleId, run.State.TestId.LaneNumber, run.State.TestId.ConveyorNumber));
            Assert.False(screen.PerformStaticTestCommand.CanExecute(null));

            _certificate.Progress = Progress(true, Lane(1, Conveyor(1)));
            await screen.RefreshData(CancellationToken.None);
            Assert.True(screen.IsValid);
            Assert.True(screen.PerformStaticTestCommand.CanExecute(null));
            Assert.Equal(new[] { "AsFound", "AsFound" }, _certificate.Stages);
        }

        [Fact]
        public async Task A_chosen_conveyor_stays_chosen_across_a_reload_and_enables_only_the_tests_it_allows()
        {
            _certificate.Progress = Progress(false, Lane(1, Conveyor(1)), Lane(2, Conveyor(2, dynamicTests: false)));
            var screen = NewScreen();
            await screen.Initialize(CancellationToken.None);
            await screen.RefreshData(CancellationToken.None);
            Assert.Null(screen.SelectedConveyor.Value);
            Assert.False(screen.PerformStaticTestCommand.CanExecute(null));

            screen.ChangeSelectionCommand.Execute(screen.SelectedArticle.Value.LaneItems[1].ConveyorItems[0]);
            await screen.RefreshData(CancellationToken.None);

            Assert.Equal((2, 2), (screen.SelectedLane.Value.LaneNumber, screen.SelectedConveyor.Value.ConveyorNumber));
            Assert.Same(screen.SelectedArticle.Value.LaneItems[1], screen.SelectedLane.Value);
            Assert.True(screen.PerformStaticTestCommand.CanExecute(null));
            Assert.False(screen.PerformDynamicTestCommand.CanExecute(null));
        }
    }
}
