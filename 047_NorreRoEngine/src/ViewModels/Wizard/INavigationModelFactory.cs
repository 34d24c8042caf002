/*
 * Creates a navigation footer by name for a WorkflowCommands flag set and releases it later.
 */
using NorreRo.Engine.Integration;

namespace NorreRo.Engine.ViewModels.Wizard
{
	public interface INavigationModelFactory
	{
		INavigationFooterModel CreateNavigationModel(string modelName, WorkflowCommands commands);
		void ReleaseNavigationModel(INavigationFooterModel footerModel);
	}
}
