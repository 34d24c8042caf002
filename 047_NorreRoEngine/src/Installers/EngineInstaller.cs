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

namespace NorreRo.Engine.Installers
{
    /// <summary>
    /// Registers the engine's module discovery and loading: manifest readers (picked by XML
    /// namespace), the enumerator and resolver of module manifests, the module installer proxy, the
    /// workflow runtime with its per-workflow state hook, the dialog contexts, and the wizard's navigation hub with the
    /// navigation commands its modules create.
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
                Component.For<IWorkflowScopeFactory>().ImplementedBy<WorkflowScopeFactory>().LifestyleSingleton(),
                Component.For<IWorkflowResolver>().ImplementedBy<CastleWindsorBasedWorkflowResolver>().LifestyleSingleton(),
                Component.For<IWorkflowRuntime>().ImplementedBy<WindsorBasedWorkflowRuntime>().LifestyleTransient(),
                Component.For<IDialogContextFactory>().ImplementedBy<DialogContextFactory>().LifestyleSingleton(),
                Component.For<IDialogContextResolver>().AsFactory(),
                Component.For(typeof(IDialogContext<>)).ImplementedBy(typeof(DialogContext<>)).LifestyleTransient(),
                Component.For<IWizardNavigationHub>().ImplementedBy<WizardNavigationHub>().LifestyleSingleton(),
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
