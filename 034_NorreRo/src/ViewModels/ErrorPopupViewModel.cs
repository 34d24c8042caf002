/*
 * Holds the title and message of an error popup and exposes a close command; running the command
 * sets DialogCloseResult to true and raises a change notification, which a bound view can use to
 * close the dialog with that result.
 */
using System.Windows.Input;
using ISFS.WPF.Core.DataModels;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.ViewModels
{
    public class ErrorPopupViewModel : NotifyPropertyBase
    {
        private ICommand _closeCommand;
        private string _title;
        private string _errorMessage;
        private bool? _dialogCloseResult;

        public ErrorPopupViewModel(string title, string errorMessage)
        {
            _title = title;
            _errorMessage = errorMessage;
        }

        public ICommand CloseCommand
        {
            // The command is created on first access and reused afterwards.
            get { return _closeCommand ?? (_closeCommand = new RelayCommand(ExecuteClose)); }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(nameof(ErrorMessage));
            }
        }

        public bool? DialogCloseResult
        {
            get { return _dialogCloseResult; }
            set
            {
                _dialogCloseResult = value;
                RaisePropertyChanged(nameof(DialogCloseResult));
            }
        }

        
        /// <summary>
        /// Only ever sets true; DialogCloseResult stays null until the command runs.
        /// </summary>
        private void ExecuteClose()
        {
            DialogCloseResult = true;
        }

    }
}
