/*
 * Locates the wizard's dock area control once and uses it to host a workspace model as an overlay.
 * The first access to DockArea walks the visual tree of every open application window depth-first
 * and returns the first ContentControl whose name equals _dockAreaName. ClearWorkspace and
 * ShowWorkspace then set that control's Content and Visibility together, and do nothing when no
 * control was found.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NorreRo.Engine.ViewModels;

namespace NorreRo.CommonUi.Screens.TestLoadLookup
{
    internal class OverlayVisualizationService : IOverlayVisualizationService
    {
        private const string _dockAreaName = "WizardContentDockArea";

        public OverlayVisualizationService()
        {
            
        }

        private ContentControl DockArea => _dockArea.Value;

        /// <summary>
        /// False when no matching control was found. The Lazy keeps a null result too, so a dock
        /// area created after the first lookup is never picked up by this instance.
        /// </summary>
        public bool CanPutOverlay => DockArea != null;

        public void ClearWorkspace()
        {
            if (DockArea == null)
                return;

            DockArea.Content = null;
            DockArea.Visibility = Visibility.Collapsed;
        }

        public void ShowWorkspace(IWorkspaceModel workspaceModel)
        {
            if (DockArea == null)
                return;

            DockArea.Content = workspaceModel;
            DockArea.Visibility = Visibility.Visible;
        }

        private static ContentControl FindDockArea()
        {
            foreach (Window window in Application.Current.Windows)
            {
                ContentControl dockArea = FindDockArea(window);
                if (dockArea != null)
                    return dockArea;
            }

            return null;
        }

        private static ContentControl FindDockArea(DependencyObject parent)
        {
            if (parent == null)
                return null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                // The name test runs before descending, so the descendants of a matching control
                // are never searched, and a match earlier in child order wins over later siblings.
                if (child is ContentControl contentControl && contentControl.Name == _dockAreaName)
                {
                    return contentControl;
                }

                child = FindDockArea(child);
                if (child != null)
                    return child as ContentControl;
            }

            return null;
        }

        private Lazy<ContentControl> _dockArea = new Lazy<ContentControl>(FindDockArea);
    }
}
