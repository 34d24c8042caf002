/*
 * Runs a test load lookup workspace as a dialog tied to one test load at a time; a non-null
 * _currentWorkspace is what marks the dialog as open. OpenDialog activates the test load and
 * awaits the visualization service. It applies the selected weights when the workspace reports a
 * positive result, and its finally block undoes all of this. While the dialog is open, any
 * executed wizard navigation other than None closes it. PinDialog and UnpinDialog move the same
 * workspace between the overlay dock area and the normal visualization service.
 */
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Navigation;
using NorreRo.Engine.Services;

namespace NorreRo.CommonUi.Screens.TestLoadLookup
{
    internal class TestLoadLookupDialogService : ITestLoadLookupDialogService
    {
        public TestLoadLookupDialogService(IVisualizationService visualizationService, IOverlayVisualizationService overlayVisualizationService, IWizardNavigationHub wizardNavigationHub)
        {
            _visualizationService = visualizationService ?? throw new System.ArgumentNullException(nameof(visualizationService));
            _overlayVisualizationService = overlayVisualizationService ?? throw new System.ArgumentNullException(nameof(overlayVisualizationService));
            _wizardNavigationHub = wizardNavigationHub ?? throw new System.ArgumentNullException(nameof(wizardNavigationHub));
        }

        public bool IsDialogOpen => _currentWorkspace != null;

        public bool CanPinDialog => _overlayVisualizationService.CanPutOverlay;

        public async Task OpenDialog(ITestLoadLookupWorkspace workspace, ITestLoad assosiatedTestLoad)
        {
            // A second call while a dialog is open returns at once and leaves the first dialog's
            // state untouched.
            if (IsDialogOpen)
                return;
            try
            {
                // Subscribing first means the Unsubscribe in the finally block pairs with it even
                // if a later step throws.
                _wizardNavigationHub.NavigationCommandExecuted.Subscribe(CloseCommandExecuted);

                _assosiatedTestLoad = assosiatedTestLoad;
                _assosiatedTestLoad.OnLookupActivated();

                _currentWorkspace = workspace;
                // ConfigureAwait(true) resumes on the captured context, so the test load and field
                // updates that follow run where the call started.
                await _visualizationService.ShowWorkspace(workspace, false).ConfigureAwait(true);

                if (workspace.Result && !_assosiatedTestLoad.IsReadonly)
                {
                    // Runs only when Result is true and the load is not read-only. It passes the
                    // load's current OriginalValue together with workspace.SelectedWeights.
                    await _assosiatedTestLoad.UpdateLoad(_assosiatedTestLoad.TestLoad.TestLoad.OriginalValue, workspace.SelectedWeights, CancellationToken.None).ConfigureAwait(true);
                }
            }
            finally
            {
                _wizardNavigationHub.NavigationCommandExecuted.Unsubscribe(CloseCommandExecuted);

                // Null-conditional because CloseDialog may already have deactivated and cleared
                // the test load, which avoids a second OnLookupDeactivated call.
                _assosiatedTestLoad?.OnLookupDeactivated();
                _assosiatedTestLoad = null;
                _currentWorkspace = null;
                _overlayVisualizationService.ClearWorkspace();
            }
        }

        public void CloseDialog()
        {
            // Executes the workspace's own close command first, then clears the same state that
            // OpenDialog's finally block clears.
            _currentWorkspace?.CloseCommand?.Execute(null);

            _assosiatedTestLoad?.OnLookupDeactivated();
            _assosiatedTestLoad = null;
            _currentWorkspace = null;
            _overlayVisualizationService.ClearWorkspace();
        }

        public void PinDialog()
        {
            if (!IsDialogOpen)
                return;

            _overlayVisualizationService.ShowWorkspace(_currentWorkspace);
            _visualizationService.HideWorkspace(_currentWorkspace);
        }

        public void UnpinDialog()
        {
            if (!IsDialogOpen)
                return;

            _overlayVisualizationService.ClearWorkspace();
            _visualizationService.UnhideWorkspace(_currentWorkspace);
        }

        public void SwitchTestLoad(ITestLoad testLoad)
        {
            if (!IsDialogOpen)
                return;

            // The old test load is deactivated before the new one is activated, so this service
            // never leaves both of them activated.
            _assosiatedTestLoad.OnLookupDeactivated();
            _assosiatedTestLoad = testLoad;
            testLoad.OnLookupActivated();
            _currentWorkspace?.SwitchTestLoad(testLoad);
        }

        private Task CloseCommandExecuted(object sender, WorkflowCommandExecutedEventArgs eventArgs)
        {
            // None means navigation was attempted but did not happen, so the dialog stays
            // open.
            if (eventArgs.ExecutedCommand != WorkflowCommand.None)
            {
                CloseDialog();
            }
            return Task.CompletedTask;
        }


        private readonly IVisualizationService _visualizationService;

        private readonly IOverlayVisualizationService _overlayVisualizationService;

        private readonly IWizardNavigationHub _wizardNavigationHub;

        private ITestLoadLookupWorkspace _currentWorkspace;

        private ITestLoad _assosiatedTestLoad;
    }
}
