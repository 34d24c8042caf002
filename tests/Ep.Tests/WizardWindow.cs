using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation.Automation;
using NorreRo.Engine.Navigation.Navigator;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;

namespace EngineWalk
{
    /// <summary>
    /// The module's wizard window as the engine's broker (047 WizardModelInteractionBroker) drives it: the master
    /// records the screen it holds with the commands its footer offers, and the window (the visualization service)
    /// stays open until the master closes, as the WPF window does. Each step's screen is a placeholder that is
    /// valid, saves and may be suspended (the screens' own view models need WPF); a test sends the requests a screen
    /// would send. (Ep.Tests holds this file; the other modules' test projects compile it too.)
    /// </summary>
    internal sealed class WizardWindow : WorkspaceModel, IMasterWizardViewModel, IVisualizationService, INavigationModelFactory,
        IHeaderModelFactory, IWizardViewModelFactory
    {
        internal sealed class Screen : IStagedWizardViewModel, IWizardCanSuspend
        {
            public bool CanSuspend => true;
            public Screen(string name) => Name = name;
            public string Name { get; }
            public CertificateStage Stage { get; private set; }
            public void SetStage(CertificateStage stage) => Stage = stage;
            public IEnumerable<Notification> Notifications => Enumerable.Empty<Notification>();
            public int NotificationCount => 0;
            public NotificationSeverity NotificationHighestSeverity => default;
            public bool IsValid => true;
            public Task<bool> Save(CancellationToken cancellationToken) => Task.FromResult(true);
            public Task Initialize(CancellationToken cancellationToken) => Task.CompletedTask;
            public void Dispose() { }
        }

        private sealed class Footer : INavigationFooterModel
        {
            public void SetWizardContentModel(IWizardViewModel wizardViewModel) { }
            public void SetWorkflowCommands(WorkflowCommands workflowCommands) { }
            public void Dispose() { }
        }

        private TaskCompletionSource<object> _window;
        private readonly Func<string, IWizardViewModel> _screens;

        /// <summary> screens: a step's own view model by its name, where a test takes it (else a placeholder). </summary>
        public WizardWindow(Func<string, IWizardViewModel> screens = null)
        {
            _screens = screens;
            Broker = new WizardModelInteractionBroker(this, this, this, this);
        }

        public WizardModelInteractionBroker Broker { get; }

        /// <summary> The screen on show (its step's model name), its footer's name and the commands it offers. </summary>
        public string Current { get; private set; }
        public string FooterName { get; private set; }
        public WorkflowCommands Commands { get; private set; }
        public bool Open => _window != null && !_window.Task.IsCompleted;

        public IHeaderModel HeaderModel => null;
        public IHeaderModel DefaultHeaderModel => null;

        /// <summary> The screen is initialized each time it is shown, as the modules' masters do. </summary>
        public Task SetWizardScreen(WizardScreen wizardScreen, CancellationToken cancellationToken)
        {
            Current = (wizardScreen.Model as Screen)?.Name ?? wizardScreen.Model.GetType().Name;
            return wizardScreen.Model.Initialize(cancellationToken);
        }

        public void SetHeaderContent(IInitializable headerContent) { }
        public void SetFooterContent(IInitializable footerContent) { }

        public INavigationFooterModel CreateNavigationModel(string modelName, WorkflowCommands commands)
        {
            FooterName = modelName;
            Commands = commands;
            return new Footer();
        }

        public void ReleaseNavigationModel(INavigationFooterModel footerModel) { }
        public IHeaderModel CreateHeaderModel(string modelName) => null;
        public void Release(object model) { }

        public TModel CreateModel<TModel>(string name) where TModel : IWizardViewModel => (TModel)(_screens?.Invoke(name) ?? new Screen(name));
        public TModel CreateModel<TModel>() where TModel : IWizardViewModel => CreateModel<TModel>(typeof(TModel).Name);
        public void ReleaseModel(IWizardViewModel model) { }

        public Task ShowWorkspace(IWorkspaceModel workspaceModel, bool useSingleWindow = true)
        {
            _window = new TaskCompletionSource<object>();
            workspaceModel.Closing += (_, _) => _window.TrySetResult(null);
            return _window.Task;
        }

        public bool ShowModalWorkspace(IWorkspaceModel workspaceModel, Func<IWorkspaceModel, Task> onLoaded = null, bool closeButtonVisible = true,
            System.Windows.Window owner = null) => throw new NotSupportedException();
        public Task HideWorkspace(IWorkspaceModel workspaceModel) => Task.CompletedTask;
        public Task UnhideWorkspace(IWorkspaceModel workspaceModel) => Task.CompletedTask;
    }

    /// <summary>
    /// WPF does not run here: the engine's visualization service names WPF's Window in its modal form, so the test
    /// run answers that assembly with an empty Window type, which lets the window stand-in implement the service.
    /// </summary>
    internal static class NoWpf
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Answer()
        {
            // One answer for every thread that asks (test classes run side by side): two would give two Window types.
            var wpf = new Lazy<System.Reflection.Assembly>(() =>
            {
                var answer = System.Reflection.Emit.AssemblyBuilder.DefineDynamicAssembly(new System.Reflection.AssemblyName("PresentationFramework"),
                    System.Reflection.Emit.AssemblyBuilderAccess.Run);
                answer.DefineDynamicModule("PresentationFramework").DefineType("System.Windows.Window", System.Reflection.TypeAttributes.Public).CreateType();
                return answer;
            });
            AppDomain.CurrentDomain.AssemblyResolve += (_, args) =>
            {
                // Only the engine's service (and the tests) are answered: the modules' types keep failing to load as
                // before, which the container's type scans pass over.
                if (new System.Reflection.AssemblyName(args.Name).Name != "PresentationFramework"
                    || args.RequestingAssembly != null && args.RequestingAssembly != typeof(NoWpf).Assembly && args.RequestingAssembly != typeof(IVisualizationService).Assembly)
                    return null;
                return wpf.Value;
            };
        }
    }

    /// <summary> One workflow's navigation, as the engine gives each workflow scope its own hub. </summary>
    internal sealed class Navigation
    {
        public WizardNavigationHub Hub { get; } = new WizardNavigationHub();
        public NavigationAutomation Automation { get; }
        public Navigation() => Automation = new NavigationAutomation(Hub);

        /// <summary> The workflow's container scope (nothing of it is resolved here). </summary>
        public sealed class Scope : IDisposable
        {
            public void Dispose() { }
        }

        public async Task Next(int times = 1)
        {
            for (var i = 0; i < times; i++)
                await Automation.MoveNext();
        }
    }

    /// <summary> Where the engine keeps a suspended workflow's state. </summary>
    internal sealed class StateFolder : IWorkflowStateStoragePathProvider
    {
        private readonly string _path = System.IO.Directory.CreateTempSubdirectory("workflow-state").FullName;
        public Task<string> GetStoragePath(CancellationToken cancellationToken) => Task.FromResult(_path);
    }
}
