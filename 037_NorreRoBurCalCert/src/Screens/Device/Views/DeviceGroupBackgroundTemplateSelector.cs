/*
 * Chooses an item template by where a device is rendered. Outside a combo box it always uses the
 * editable template; inside one, the empty placeholder and items that are not devices get the
 * white-background template.
 */
using System.Windows;
using System.Windows.Controls;
using NorreRo.BurCalCert.Screens.Device.ViewModels.Details;
using Xceed.Wpf.Toolkit.Core.Utilities;

namespace NorreRo.BurCalCert.Screens.Device.Views
{
    public class DeviceGroupBackgroundTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EditableTemplate { get; set; }
        public DataTemplate WhiteBackgroundTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var inComboBox = VisualTreeHelperEx.FindAncestorByType<ComboBox>(container) != null;
            var deviceEntityOptions = item as AvailableDevice;

            if (!inComboBox)
            {
                return this.EditableTemplate;
            }

            // True when the item is not an AvailableDevice, which makes the cast null, or when it
            // is the empty entry.
            if (deviceEntityOptions?.IsEmpty != false)
            {
                return this.WhiteBackgroundTemplate;
            }

            return this.EditableTemplate;
        }
    }
}
