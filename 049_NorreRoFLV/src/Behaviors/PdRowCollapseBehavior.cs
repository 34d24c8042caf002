/*
 * Hides the padding row above a PaddedGrid row once every element in that row is collapsed, and
 * sets it back to RowPadding when one reappears. IsVisibleChanged and Unloaded of each
 * FrameworkElement child are hooked on Initialized and again on Loaded. Each hook is removed
 * before it is added, so repeated passes never subscribe twice. A child's own Unloaded removes
 * both of its hooks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Common;

namespace NorreRo.FLV.Behaviors
{
    public class PdRowCollapseBehavior
        : Behavior<PaddedGrid>
    {
        /// <summary>
        /// Children are hooked at Initialized and Loaded, so elements added while loaded are not tracked.
        /// </summary>
        protected override void OnAttached()
        {
            this.AssociatedObject.Initialized += this.AssociatedObject_Initialized;
            this.AssociatedObject.Unloaded += this.AssociatedObject_Unloaded;
            this.AssociatedObject.Loaded += this.AssociatedObject_Loaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps a single Unloaded subscription. The Unloaded handler
            // drops itself, and a later Loaded must add it back.
            this.AssociatedObject.Unloaded -= this.AssociatedObject_Unloaded;
            this.AssociatedObject.Unloaded += this.AssociatedObject_Unloaded;
            this.AssociatedObject_Initialized(sender, e);
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            this.AssociatedObject.Initialized -= this.AssociatedObject_Initialized;
            this.AssociatedObject.Unloaded -= this.AssociatedObject_Unloaded;
        }

        private void UiChild_Unloaded(object sender, RoutedEventArgs e)
        {
            var s = sender as FrameworkElement;

            s.IsVisibleChanged -= this.Child_IsVisibleChanged;
            s.Unloaded -= this.UiChild_Unloaded;
        }

        private void AssociatedObject_Initialized(object sender, System.EventArgs e)
        {
            foreach (var child in this.AssociatedObject.Children)
            {
                if (child is FrameworkElement uiChild)
                {
                    uiChild.IsVisibleChanged -= this.Child_IsVisibleChanged;
                    uiChild.Unloaded -= this.UiChild_Unloaded;
                    uiChild.IsVisibleChanged += this.Child_IsVisibleChanged;
                    uiChild.Unloaded += this.UiChild_Unloaded;
                }
            }
        }

        private void Child_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The check reads each element's Visibility property, so an element that is Hidden, or
            // invisible only through its parent, does not count as collapsed.
            var row = Grid.GetRow(sender as UIElement);
            if (this.CheckAllCollapsed(row))
            {
                // Example: when every element in row 4 is collapsed, the row definition at index 3
                // gets height 0.
                this.HidePadding(row - 1);
            }
            else
            {
                if (row > 0)
                {
                    // Only a row above that already has near-zero height is restored, so rows with
                    // any other height are left as they are.
                    var rw = this.AssociatedObject.RowDefinitions.ElementAt(row - 1);
                    if (rw.Height.Value.AlmostEqual(0))
                    {
                        this.RestorePadding(rw);
                    }
                }
            }
        }

        private bool CheckAllCollapsed(int row)
        {
            var coll = this.GetElementsInARow(row);
            if (coll.Any() == true)
            {
                // A row with no elements returns false, so an empty row never hides padding.
                return coll.All(x => x.Visibility == Visibility.Collapsed);
            }

            return false;
        }

        private IEnumerable<UIElement> GetElementsInARow(int row)
        {
            foreach (var child in this.AssociatedObject.Children)
            {
                var c = child as UIElement;
                if (Grid.GetRow(c) == row)
                {
                    yield return c;
                }
            }
        }

        private void HidePadding(int row)
        {
            // Because row must be above 0, collapsing rows 0 or 1 hides nothing. Collapsing row 2
            // zeroes index 1.
            if (row > 0)
            {
                this.AssociatedObject.RowDefinitions.ElementAt(row).Height = new GridLength(0);
            }
        }

        private void RestorePadding(RowDefinition def)
        {
            def.Height = new GridLength(this.AssociatedObject.RowPadding);
        }
    }
}
