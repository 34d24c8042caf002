using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine.Integration
{
    /// <summary>
    /// The wizard host of the module flow: puts each step, with the header and footer it names
    /// (made by their factories, the master's default header when none is named), into the
    /// module's master wizard, and shows the master through the visualization service. ShowWizard
    /// ends when the master's window closes; a dialog step shows the master modally. A run started
    /// while the master is shown (a test's sub-workflow) is nested: its Close puts the step of the run
    /// around it, with the header content it was shown with, back into the master and ends the nested
    /// ShowWizard, and the window stays open.
    /// </summary>
    public class WizardModelInteractionBroker : IWizardModelInteractionBroker
    {
        private readonly IMasterWizardViewModel _master;
        private readonly IHeaderModelFactory _headerModelFactory;
        private readonly INavigationModelFactory _navigationModelFactory;
        private readonly IVisualizationService _visualizationService;
        private bool _shown;
        private Screen _current;
        private Screen _previous;
        private IInitializable _headerContent;
        private readonly Stack<(Screen Outer, TaskCompletionSource<object> Run)> _nested = new Stack<(Screen, TaskCompletionSource<object>)>();

        private sealed record Screen(IWizardViewModel Model, IChangeableString Title, WorkflowCommands Commands, string NavigationModelName, string HeaderModelName, IInitializable HeaderContent);

        public WizardModelInteractionBroker(IMasterWizardViewModel master, IHeaderModelFactory headerModelFactory,
            INavigationModelFactory navigationModelFactory, IVisualizationService visualizationService)
        {
            _master = master ?? throw new ArgumentNullException(nameof(master));
            _headerModelFactory = headerModelFactory ?? throw new ArgumentNullException(nameof(headerModelFactory));
            _navigationModelFactory = navigationModelFactory ?? throw new ArgumentNullException(nameof(navigationModelFactory));
            _visualizationService = visualizationService ?? throw new ArgumentNullException(nameof(visualizationService));
        }

        public void Close()
        {
            if (_nested.Count > 0)
            {
                var (outer, run) = _nested.Pop();
                _ = GiveBack(outer, run);
                return;
            }
            if (!_master.WasClosed)
                _master.CloseCommand.Execute(null);
        }

        private async Task GiveBack(Screen outer, TaskCompletionSource<object> run)
        {
            try
            {
                if (outer != null)
                {
                    if (outer.HeaderContent != _headerContent)
                        SetHeaderContent(outer.HeaderContent);
                    await ShowScreen(outer, default).ConfigureAwait(true);
                }
                run.TrySetResult(null);
            }
            catch (Exception e)
            {
                run.TrySetException(e);
            }
        }

        public void SetHeaderContent(IInitializable headerContent)
        {
            _master.SetHeaderContent(_headerContent = headerContent);
        }

        public Task SetHeaderContent(IInitializable headerContent, CancellationToken cancellationToken)
        {
            _master.SetHeaderContent(_headerContent = headerContent);
            return _master.HeaderModel?.InitializeContent(cancellationToken) ?? Task.CompletedTask;
        }

        public void SetFooterContent(IInitializable footerContent)
        {
            _master.SetFooterContent(footerContent);
        }

        public async Task SetWizardStep(IWizardViewModel model, IChangeableString title, WorkflowCommands commands,
            WizardStepMode stepMode = WizardStepMode.Regular, string navigationModelName = null, string headerModelName = null,
            CancellationToken cancellationToken = default)
        {
            // A dialog run started on the shown master is nested as a run is in ShowWizard.
            if (stepMode == WizardStepMode.Dialog && _shown && !_master.WasClosed)
                _nested.Push((_current, new TaskCompletionSource<object>()));
            _previous = _current;
            _current = new Screen(model, title, commands, navigationModelName, headerModelName, _headerContent);
            await ShowScreen(_current, cancellationToken).ConfigureAwait(true);

            if (stepMode == WizardStepMode.Dialog && !_shown)
            {
                _shown = true;
                _visualizationService.ShowModalWorkspace(_master);
            }
        }

        private Task ShowScreen(Screen screen, CancellationToken cancellationToken)
        {
            var header = screen.HeaderModelName == null ? _master.DefaultHeaderModel : _headerModelFactory.CreateHeaderModel(screen.HeaderModelName);
            var navigation = _navigationModelFactory.CreateNavigationModel(screen.NavigationModelName, screen.Commands);
            navigation.SetWorkflowCommands(screen.Commands);
            navigation.SetWizardContentModel(screen.Model);
            _current = screen;
            return _master.SetWizardScreen(new WizardScreen(screen.Model, screen.Title, header, navigation), cancellationToken);
        }

        public Task ShowWizard()
        {
            if (_master.WasClosed)
                return Task.CompletedTask;
            if (_shown)
            {
                // The run's first step already replaced the step of the run around it.
                var run = new TaskCompletionSource<object>();
                _nested.Push((_previous, run));
                return run.Task;
            }
            _shown = true;
            return _visualizationService.ShowWorkspace(_master);
        }
    }
}
