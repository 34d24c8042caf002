/*
 * View model for the dialog shown when the update limit is reached; the title comes from the
 * translations.
 */
using System.Windows.Input;
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Screens.AttemptLimitationDialogs.ViewModel
{
    public sealed class UpdateLimitReachedDialogViewModel : WorkspaceModel
    {
        public ICommand OkCommand { get; }

        public UpdateLimitReachedDialogViewModel(AttemptLimitationDialogsTranslations translations)
        {
            Title = ChangeableString.Create(translations, t => t.UpdateLimitReachedTitle);
            
            // Its one command closes the dialog with true.
            OkCommand = new RelayCommand(()=> Close(true));
        }
    }
}
