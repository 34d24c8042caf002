using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using NorreRo.ViewModels;

namespace NorreRo.UI.Windows
{
    /// <summary>
    /// Modal error dialog: the view model's title and message with one button bound to its close
    /// command; the dialog closes once the view model sets DialogCloseResult.
    /// </summary>
    public class ErrorPopupWindow : Window
    {
        private ErrorPopupWindow(ErrorPopupViewModel model)
        {
            DataContext = model;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ResizeMode = ResizeMode.NoResize;
            SetBinding(TitleProperty, new Binding(nameof(ErrorPopupViewModel.Title)));

            var message = new TextBlock { Margin = new Thickness(16), TextWrapping = TextWrapping.Wrap, MaxWidth = 480 };
            message.SetBinding(TextBlock.TextProperty, new Binding(nameof(ErrorPopupViewModel.ErrorMessage)));
            var close = new Button { Content = "OK", IsDefault = true, MinWidth = 80, Margin = new Thickness(16, 0, 16, 16), HorizontalAlignment = HorizontalAlignment.Right };
            close.SetBinding(Button.CommandProperty, new Binding(nameof(ErrorPopupViewModel.CloseCommand)));
            var panel = new StackPanel();
            panel.Children.Add(message);
            panel.Children.Add(close);
            Content = panel;

            model.PropertyChanged += OnModelPropertyChanged;
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ErrorPopupViewModel.DialogCloseResult))
                DialogResult = ((ErrorPopupViewModel) sender).DialogCloseResult;
        }

        public static bool? ShowDialog(ErrorPopupViewModel model) => new ErrorPopupWindow(model).ShowDialog();
    }
}
