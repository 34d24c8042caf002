/*
 * Side effects of error handling: showing a modal error popup with a title and message, and ending
 * the process with exit code 1.
 */
using System;
using NorreRo.UI.Windows;
using NorreRo.ViewModels;

namespace NorreRo.Exceptions.Handling
{
    public class ExceptionActions : IExceptionActions
    {
        public void Show(string message, string title)
        {
            ErrorPopupWindow.ShowDialog(new ErrorPopupViewModel(title, message));
        }

        public void CloseProcess()
        {
            Environment.Exit(1);
        }
    }
}
