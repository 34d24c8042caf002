// Stand-in for the Extended WPF Toolkit's message box (namespace Microsoft.Windows.Controls), not
// served by any registry: only the call the program makes, shown through WPF's own message box.
using System.Windows;

namespace Microsoft.Windows.Controls
{
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button)
        {
            return System.Windows.MessageBox.Show(messageText, caption, button);
        }
    }
}
