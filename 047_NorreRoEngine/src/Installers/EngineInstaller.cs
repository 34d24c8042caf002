using System.Reflection;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.Engine.Extensions;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Modules;
using NorreRo.Engine.Modules.Manifest.Readers;
using NorreRo.Engine.Modules.Manifest.Readers.V1;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Navigation.Navigator;
using NorreRo.Engine.Services;
using NorreRo.Engine.Services.Impl;
using NorreRo.Engine.ViewModels.Wizard.Navigation.Commands;
using NorreRo.Engine.Workflow;
using NorreRo.Engine.Workflow.Impl.Runtime;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.ViewModels.Wizard.Navigation;
using PRIRONOR.CastleWindsor.Extensions;

namespace NorreRo.Engine.Installers
{
    /// <summary>
    /// Registers the engine's module discovery and loading: manifest readers (picked by XML
    /// namespace), the enumerator and resolver of module manifests, the module installer proxy, the
    /// workflow runtime with its per-workflow state hook and the file store of workflow states, the
    /// dialog contexts, the wizard's navigation hub (one per workflow scope, so a nested test
    /// workflow's commands reach only that workflow) with the navigation commands its modules create,
    /// and the wizard host with the factories (by name) of steps, headers, footers and screen
    /// elements that the modules' workflows use.
    /// </summary>
    public class EngineInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(
                Component.For<IModuleManifestReader>().ImplementedBy<V1ModuleManifestReader>()
                    .Named(V1ModuleManifestReader.Ns).LifestyleTransient(),
                Component.For<IModuleManifestReaderFactory>()
                    .AsFactory(f => f.SelectedWith(new ManifestReaderByNamespaceSelector())),
                Component.For<IModuleEnumerator>().ImplementedBy<ModuleEnumerator>().LifestyleSingleton(),
                Component.For<IModuleResolver>().ImplementedBy<ModuleResolver>().LifestyleSingleton(),
                Component.For<IModuleInstallerProxy>().ImplementedBy<CastleWindsorModuleInstallerProxy>().LifestyleSingleton(),
                Component.For<IWorkflowStateHook>().ImplementedBy<WorkflowStateHook>().LifestylePerWorkflow(),
                Component.For<IWorkflowStateHookResolver>().AsFactory(),
                Component.For(typeof(IWorkflowStateStorageResolver<>)).ImplementedBy(typeof(FileWorkflowStateStorageResolver<>)).LifestyleTransient(),
                Component.For<IWorkflowScopeFactory>().ImplementedBy<WorkflowScopeFactory>().LifestyleSingleton(),
                Component.For<IWorkflowResolver>().ImplementedBy<CastleWindsorBasedWorkflowResolver>().LifestyleSingleton(),
                Component.For<IWorkflowRuntime>().ImplementedBy<WindsorBasedWorkflowRuntime>().LifestyleTransient(),
                Component.For<IDialogContextFactory>().ImplementedBy<DialogContextFactory>().LifestyleSingleton(),
                Component.For<IDialogContextResolver>().AsFactory(),
                Component.For(typeof(IDialogContext<>)).ImplementedBy(typeof(DialogContext<>)).LifestyleTransient(),
                Component.For<IWizardModelInteractionBroker>().ImplementedBy<WizardModelInteractionBroker>().LifestyleSingleton(),
                Component.For<IWizardViewModelFactory>().AsFactory(new ByNameTypedFactoryComponentSelector()),
                Component.For<IHeaderModelFactory>().AsFactory(new ByNameTypedFactoryComponentSelector()),
                Component.For<INavigationModelFactory>().AsFactory(new ByNameTypedFactoryComponentSelector()),
                Component.For<IScreenElementFactory>().AsFactory(new ByNameTypedFactoryComponentSelector()),
                Component.For<INavigationFooterModel>().ImplementedBy<DefaultNavigationFooterModel>().LifestyleTransient(),
                Component.For(typeof(IScreenMonitorService<>)).ImplementedBy(typeof(ScreenMonitorService<>)).LifestyleTransient(),
                Component.For<IScreenMonitorService>().ImplementedBy<ScreenMonitorService>().LifestyleTransient(),
                Component.For<IWizardNavigationHub>().ImplementedBy<WizardNavigationHub>().LifestylePerWorkflow(),
                Component.For<ICommandsFactory>().AsFactory(),
                Component.For<CancelWorkflowCommand>().LifestyleTransient(),
                Component.For<FinishWorkflowCommand>().LifestyleTransient(),
                Component.For<NextStepCommand>().LifestyleTransient(),
                Component.For<PrevStepCommand>().LifestyleTransient(),
                Component.For<SuspendWorkflowCommand>().LifestyleTransient()
            );
        }

        /// <summary>
        /// CreateByNamespace resolves the reader registered under the namespace it is given.
        /// </summary>
        private sealed class ManifestReaderByNamespaceSelector : DefaultTypedFactoryComponentSelector
        {
            protected override string GetComponentName(MethodInfo method, object[] arguments)
            {
                return method.Name == nameof(IModuleManifestReaderFactory.CreateByNamespace)
                    ? (string) arguments[0]
                    : base.GetComponentName(method, arguments);
            }
        }
    }
}
