/*
 * View model for the dialog shown when the update limit is exceeded; the title comes from the
 * translations.
 */
using System.Windows.Input;
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Screens.AttemptLimitationDialogs.ViewModel
{
    public sealed class UpdateLimitExceededDialogViewModel : WorkspaceModel
    {
        public ICommand RestartCommand { get; }

        public UpdateLimitExceededDialogViewModel(AttemptLimitationDialogsTranslations translations)
        {
            Title = ChangeableString.Create(translations, t => t.UpdateLimitExceededTitle);

            // Its one command closes the dialog with true.
            RestartCommand = new RelayCommand(() => Close(true));
        }
    }
}
