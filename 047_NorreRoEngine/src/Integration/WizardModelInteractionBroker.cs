using System;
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
    /// ends when the master's window closes; a dialog step shows the master modally.
    /// </summary>
    public class WizardModelInteractionBroker : IWizardModelInteractionBroker
    {
        private readonly IMasterWizardViewModel _master;
        private readonly IHeaderModelFactory _headerModelFactory;
        private readonly INavigationModelFactory _navigationModelFactory;
        private readonly IVisualizationService _visualizationService;
        private bool _shown;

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
            if (!_master.WasClosed)
                _master.CloseCommand.Execute(null);
        }

        public void SetHeaderContent(IInitializable headerContent)
        {
            _master.SetHeaderContent(headerContent);
        }

        public Task SetHeaderContent(IInitializable headerContent, CancellationToken cancellationToken)
        {
            _master.SetHeaderContent(headerContent);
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
            var header = headerModelName == null ? _master.DefaultHeaderModel : _headerModelFactory.CreateHeaderModel(headerModelName);
            var navigation = _navigationModelFactory.CreateNavigationModel(navigationModelName, commands);
            navigation.SetWorkflowCommands(commands);
            navigation.SetWizardContentModel(model);

            await _master.SetWizardScreen(new WizardScreen(model, title, header, navigation), cancellationToken).ConfigureAwait(true);

            if (stepMode == WizardStepMode.Dialog && !_shown)
            {
                _shown = true;
                _visualizationService.ShowModalWorkspace(_master);
            }
        }

        public Task ShowWizard()
        {
            if (_master.WasClosed)
                return Task.CompletedTask;
            _shown = true;
            return _visualizationService.ShowWorkspace(_master);
        }
    }
}
