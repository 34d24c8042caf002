/*
 * View model for the abandon-test dialog: it takes its title from CancelTestDialogTranslations and
 * offers two commands that close the dialog with opposite results.
 */
using System;
using System.Windows.Input;
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Screens.CancelTestDialog.ViewModel
{
    public class AbandonTestDialogViewModel : WorkspaceModel
    {
        private readonly CancelTestDialogTranslations _translations;

        public ICommand AbandonCommand { get; }
        public ICommand ContinueCommand { get; }
        
        public AbandonTestDialogViewModel(CancelTestDialogTranslations translations)
        {
            this._translations = translations ?? throw new ArgumentNullException(nameof(translations));

            this.Title = ChangeableString.Create(_translations, t => t.AbandoningTitle);

            this.AbandonCommand = new RelayCommand(this.AbandonTest);
            this.ContinueCommand = new RelayCommand(this.ContinueTest);
        }

        /// <summary>
        /// Abandoning closes with true and continuing closes with false, the same
        /// true-means-proceed mapping that the restart dialog uses.
        /// </summary>
        private void AbandonTest() => this.Close(true);

        private void ContinueTest() => this.Close(false);
    }
}
