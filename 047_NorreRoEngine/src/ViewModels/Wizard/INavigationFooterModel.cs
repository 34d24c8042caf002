/*
 * A disposable navigation footer bound to a wizard screen model and to a WorkflowCommands flag
 * set.
 */
using NorreRo.Engine.Integration;
using System;

namespace NorreRo.Engine.ViewModels.Wizard
{
	public interface INavigationFooterModel : IDisposable
	{
		void SetWizardContentModel(IWizardViewModel wizardViewModel);
		void SetWorkflowCommands(WorkflowCommands workflowCommands);
	}
}
