using System;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels.Wizard;

namespace NorreRo.BTR.Screens.ProgressSummary.NavigationPanels.ViewModel
{
    /// <summary>
    /// Footer of the progress summary; its view is not in the tree, so it holds no commands of its own.
    /// </summary>
    public class ProgressSummaryNaviModel : INavigationFooterModel, IDisposable
    {
        public void SetWorkflowCommands(WorkflowCommands workflowCommands)
        {
        }

        public void SetWizardContentModel(IWizardViewModel wizardViewModel)
        {
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
