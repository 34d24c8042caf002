/*
 * Busy dialog whose CancelCommand override returns a no-op RelayCommand built with false, so the
 * view sees it instead of the base command that closes the dialog; Stop still closes it.
 */
using System.Windows.Input;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Screens.BusyDialog.ViewModel
{
    public class NonCancellableBusyDialogViewModel : BusyDialogViewModel
    {
        public override ICommand CancelCommand { get; }

        public NonCancellableBusyDialogViewModel(BusyDialogTranslations translations):base(translations)
        {
            CancelCommand = new RelayCommand(()=> {}, false);
        }
    }
}
