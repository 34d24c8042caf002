/*
 * Removes an Enter-key shortcut from an open popup window after loading the view's markup. The
 * constructor searches the application's open windows in order and checks each PopupWindow's input
 * bindings. It removes the first KeyBinding for Return that it finds, from the popup that holds
 * it.
 */
using System.Windows;
using System.Windows.Input;
using NorreRo.Core;

namespace NorreRo.Dimensioning.View
{
    public partial class DeviceSelectionView
    {
        public DeviceSelectionView()
        {
            InitializeComponent();

            var windowsCollection = Application.Current.Windows;
            object window = null;
            KeyBinding result = null;
            foreach (var temp in windowsCollection)
            {
                if (!(temp is PopupWindow currentWindow))
                    continue;

                // Because the search stops as soon as a match is found, window always points to
                // the popup that owns that binding.
                window = temp;
                foreach (var inputBinding in currentWindow.InputBindings)
                {
                    var binding = inputBinding as KeyBinding;

                    // A binding that is not a KeyBinding becomes null, so the key comparison fails
                    // and the binding is skipped.
                    if (binding?.Key != Key.Return)
                        continue;

                    result = binding;
                    break;
                }

                if (result != null)
                    break;
            }

            // No popup with a Return binding means nothing changes.
            if (result == null)
                return;

            ((PopupWindow) window).InputBindings.Remove(result);
        }
    }
}
