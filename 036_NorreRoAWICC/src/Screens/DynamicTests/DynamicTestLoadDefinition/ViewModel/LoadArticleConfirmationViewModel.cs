/*
 * A confirmation dialog model for loading an article that offers two commands. Continue closes it
 * with true and Cancel closes it with false.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition.ViewModel
{
    public class LoadArticleConfirmationViewModel : WorkspaceModel
    {
        private readonly LoadArticleConfirmationTranslations _translations;

        public ICommand ContinueCommand { get; }
        public ICommand CancelCommand { get; }

        public LoadArticleConfirmationViewModel(LoadArticleConfirmationTranslations translations)
        {
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            // The title is fetched with the string key "LoadArticleTitle" instead of a typed
            // property, so a typo in the key is not caught when compiling.
            Title = ChangeableString.Create<LoadArticleConfirmationTranslations>(_translations, t => t.GetByKey("LoadArticleTitle"));

            ContinueCommand = new RelayCommand(Save);
            CancelCommand = new RelayCommand(Cancel);
        }

        private void Save()
        {
            // The value true passed to Close marks the dialog as confirmed. Cancel passes false.
            Close(true);
        }


        private void Cancel()
        {
            Close(false);
        }
    }

}
