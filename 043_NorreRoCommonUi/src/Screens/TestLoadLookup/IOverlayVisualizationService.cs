/*
 * Shows or clears an overlay workspace; CanPutOverlay tells whether one can be shown.
 */
using System;
using NorreRo.Engine.ViewModels;

namespace NorreRo.CommonUi.Screens.TestLoadLookup
{
	public interface IOverlayVisualizationService
	{
		void ShowWorkspace(IWorkspaceModel workspaceModel);

		void ClearWorkspace();

		Boolean CanPutOverlay { get; }
	}
}
