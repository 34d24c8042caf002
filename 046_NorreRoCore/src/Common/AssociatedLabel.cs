/*
 * When the label loads, it copies the enabled state of its Label.Target element and also disables
 * itself if that target is a read-only TextBox. A label without a UIElement target is left
 * unchanged.
 */
namespace NorreRo.Core.Common
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public class AssociatedLabel : Label
    {
        public AssociatedLabel()
        {
            this.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, EventArgs eventArgs)
        {
            var target = this.GetValue(TargetProperty) as UIElement;
            if (target != null)
            {
                this.IsEnabled = target.IsEnabled;
                if (target is TextBox)
                {
                    var tBox = target as TextBox;
                    this.IsEnabled = this.IsEnabled && !tBox.IsReadOnly;
                }
            }
        }
    }
}
