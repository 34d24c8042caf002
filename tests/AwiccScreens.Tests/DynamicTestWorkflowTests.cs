using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.Windsor;
using MediatR;
using NorreRo.AWICC.Workflow.ProgressScreenWorkflows;
using NorreRo.Engine.Installers;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.Navigation.Navigator;
using NorreRo.Engine.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetDynamicWorkflowConfiguration;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Translations;
using PRIRONOR.Translations.Windsor;
using Xunit;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The dynamic tests sub-workflow the progress screen opens: the screens follow the conveyor's test
    /// configuration (here from the test), the first cannot go back and the last finishes.
    /// </summary>
    public sealed class DynamicTestWorkflowTests : IDisposable
    {
        /// <summary> The application layer as the workflow sees it: the configuration the test sets. </summary>
        private sealed class Configuration : IMediator
        {
            public DynamicTestWorkflowConfigurationDto Dto { get; set; }
            public GetDynamicTestWorkflowConfigurationQuery Asked { get; private set; }

            public Task<TResponse> Send<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default)
            {
                Asked = (GetDynamicTestWorkflowConfigurationQuery)request;
                return Task.FromResult((TResponse)(object)Dto);
            }

            public Task Send(IRequest request, CancellationToken cancellationToken = default) => throw new NotSupportedException();

            public Task Publish<TNotification>(TNotification notification, CancellationToken cancellationToken = default) where TNotification : INotification
                => Task.CompletedTask;
        }

        private readonly WindsorContainer _container = new WindsorContainer();
        private readonly Configuration _configuration = new Configuration();
        private readonly Wizard _wizard = new Wizard();
        private readonly NavigationAutomation _navigation;
        private readonly DynamicTestWorkflow _workflow;

        public DynamicTestWorkflowTests()
        {
            _container.AddFacility<TypedFactoryFacility>();
            _container.Install(new TranslationsInstaller(), new EngineInstaller());
            var hub = new WizardNavigationHub();
            _navigation = new NavigationAutomation(hub);
            _workflow = new DynamicTestWorkflow(_wizard, _wizard, _wizard, _navigation, _container.Resolve<IDialogContextFactory>(), hub,
                _container.Resolve<ITranslationFactory>(), new ScreenMonitorService<CertificateTestIdDto>(_configuration), _configuration,
                new MiracalVersion(System.Diagnostics.FileVersionInfo.GetVersionInfo(typeof(DynamicTestWorkflowTests).Assembly.Location)), new TechnicianRecord("T-1", "Tech"));
        }

        public void Dispose()
        {
            _workflow.Dispose();
            _container.Dispose();
        }

        [Fact]
        public async Task All_three_dynamic_tests_run_in_order_from_one_that_cannot_go_back_to_one_that_finishes()
        {
            _configuration.Dto = new DynamicTestWorkflowConfigurationDto { ShowDynamicReproducibility = true, ShowDynamicRepeatability = true, ShowDynamicEccentricity = true };

            await _workflow.Run(new ProgressScreenSubWorkflowState("C-42", "AsFound", "A-1", 2, 1), CancellationToken.None);
            Assert.Equal((1, 2, "A-1"), (_configuration.Asked.ConveyorNumber, _configuration.Asked.LaneNumber, _configuration.Asked.ArticleId));
            Assert.Equal(WorkflowCommands.Next, _wizard.Commands);
            await _navigation.MoveNext();
            Assert.Equal(WorkflowCommands.Prev | WorkflowCommands.Cancel | WorkflowCommands.Next, _wizard.Commands);
            await _navigation.MoveNext();
            Assert.Equal(WorkflowCommands.Prev | WorkflowCommands.Cancel | WorkflowCommands.Finish, _wizard.Commands);
            await _navigation.Finish();

            Assert.Equal(new[] { "DYNAMIC-REPRODUCIBILITY", "DYNAMIC-REPEATABILITY", "DYNAMIC-ECCENTRICITY" }, _wizard.Shown);
            Assert.True(_wizard.Closed);
        }

        [Fact]
        public async Task A_single_dynamic_test_may_only_be_cancelled_or_finished()
        {
            _configuration.Dto = new DynamicTestWorkflowConfigurationDto { ShowDynamicRepeatability = true };

            await _workflow.Run(new ProgressScreenSubWorkflowState("C-42", "AsFound", "A-1", 1, 1), CancellationToken.None);

            Assert.Equal("DYNAMIC-REPEATABILITY", Assert.Single(_wizard.Shown));
            Assert.Equal(WorkflowCommands.Cancel | WorkflowCommands.Finish, _wizard.Commands);
        }
    }
}
