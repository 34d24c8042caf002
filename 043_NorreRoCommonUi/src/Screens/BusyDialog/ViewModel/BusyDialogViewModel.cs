/*
 * View model for a busy dialog that can end in two ways: the user's CancelCommand closes it with
 * false, and the caller's Stop closes it with true once the work is done.
 */
using System;
using System.Windows.Input;
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Screens.BusyDialog.ViewModel
{
    public class BusyDialogViewModel : WorkspaceModel
    {
        public BusyDialogTranslations Translations { get; }

        /// <summary>
        /// Virtual so that a subclass can expose a different cancel command.
        /// </summary>
        public virtual ICommand CancelCommand { get; }

        public BusyDialogViewModel(BusyDialogTranslations translations)
        {
            CancelCommand = new RelayCommand(Cancel);

            Translations = translations ?? throw new ArgumentNullException(nameof(translations));
            Title = ChangeableString.Create(Translations, x => x.Header);
        }

        private void Cancel()
        {
            Close(false);
        }

        /// <summary>
        /// Called by the code that owns the busy work, not by the view.
        /// </summary>
        public void Stop()
        {
            Close(true);
        }
    }
}
