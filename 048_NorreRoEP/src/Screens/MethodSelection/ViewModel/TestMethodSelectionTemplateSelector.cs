/*
 * Chooses the item template for a test method entry: a repeatability test gets the resource named
 * RepeatabilitySelectionTemplate, and every other test type gets AccuracySelectionTemplate.
 */
using PRIRONOR.Certificates.Shared.Enums;
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.EP.Screens.MethodSelection.ViewModel
{
    public class TestMethodSelectionTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Returns null for a null item, a container that is not a FrameworkElement, or an item
            // that is not a TestMethodViewModel.
            if (container is FrameworkElement element && item != null)
            {
                if (item is not TestMethodViewModel test)
                    return null;

                // FindResource searches up from the container and throws if the key is not found;
                // the "as" cast gives null if the resource is not a DataTemplate.
                if (test.TestType != TestType.Repeatability)
                    return element.FindResource("AccuracySelectionTemplate") as DataTemplate;
                else
                    return element.FindResource("RepeatabilitySelectionTemplate") as DataTemplate;
            }

            return null;
        }
    }
}
