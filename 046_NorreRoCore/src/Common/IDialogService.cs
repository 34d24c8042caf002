/*
 * Shows a message dialog and returns the WPF MessageBoxResult that was chosen.
 */
using System.Windows;

namespace NorreRo.Core.Common
{
    public interface IDialogService
    {
        MessageBoxResult Show(string messageText, string caption, MessageBoxButton button);
    }
}
