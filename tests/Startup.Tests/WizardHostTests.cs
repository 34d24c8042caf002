using System;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.Engine.Installers;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation;
using Xunit;

namespace Startup.Tests
{
    public class WizardHostTests
    {
        private sealed class TestFooter : INavigationFooterModel
        {
            public void SetWizardContentModel(IWizardViewModel wizardViewModel) { }
            public void SetWorkflowCommands(WorkflowCommands workflowCommands) { }
            public void Dispose() { }
        }

        [Fact]
        public void AStepsFooterIsMadeByTheNameTheStepGivesOrIsTheEnginesDefault()
        {
            var container = new WindsorContainer();
            container.AddFacility<Castle.Facilities.TypedFactory.TypedFactoryFacility>();
            container.Install(new EngineInstaller());
            container.Register(Component.For<INavigationFooterModel>().ImplementedBy<TestFooter>().Named("TEST-NAVIGATION").LifestyleTransient());
            var footers = container.Resolve<INavigationModelFactory>();

            Assert.IsType<TestFooter>(footers.CreateNavigationModel("TEST-NAVIGATION", WorkflowCommands.Next));
            Assert.IsType<DefaultNavigationFooterModel>(footers.CreateNavigationModel(null, WorkflowCommands.Next));
        }
    }
}
