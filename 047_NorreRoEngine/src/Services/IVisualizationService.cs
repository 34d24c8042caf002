/*
 * Displays workspace models either modally, with a bool result, an onLoaded callback, close-button
 * visibility and an owner, or as tasks that show, hide and unhide them.
 */
using System.Threading.Tasks;
using System.Windows;
using NorreRo.Engine.ViewModels;
using System;

namespace NorreRo.Engine.Services
{
	public interface IVisualizationService
    {
        bool ShowModalWorkspace(IWorkspaceModel workspaceModel, Func<IWorkspaceModel, Task> onLoaded = null, bool closeButtonVisible = true, Window owner = null);
		Task ShowWorkspace(IWorkspaceModel workspaceModel, bool useSingleWindow = true);
		Task HideWorkspace(IWorkspaceModel workspaceModel);
		Task UnhideWorkspace(IWorkspaceModel workspaceModel);
	}
}
