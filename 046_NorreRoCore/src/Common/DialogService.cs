using System.Windows;

namespace NorreRo.Core.Common
{
    /// <summary>Shows messages in a message box.</summary>
    public class DialogService : IDialogService
    {
        public MessageBoxResult Show(string messageText, string caption, MessageBoxButton button)
        {
            return MessageBox.Show(messageText, caption, button);
        }
    }
}
