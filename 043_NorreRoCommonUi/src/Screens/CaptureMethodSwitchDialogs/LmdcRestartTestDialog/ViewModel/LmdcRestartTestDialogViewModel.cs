/*
 * View model for an LMDC restart-test dialog: it exposes its translations for direct binding and
 * closes with false to reattempt LMDC or true to revert to manual input.
 */
using System;
using System.Windows.Input;
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcRestartTestDialog.ViewModel
{
    public class LmdcRestartTestDialogViewModel : WorkspaceModel
    {
        public ICommand ReattemptLmdcCommand { get; }
        public ICommand RevertToManualCommand { get; }
        /// <summary>
        /// Public, unlike the private translation fields of the sibling dialogs, so bindings can
        /// reach every text and not only the title.
        /// </summary>
        public LmdcRestartTestDialogTranslations Translations { get; }

        public LmdcRestartTestDialogViewModel(LmdcRestartTestDialogTranslations translations)
        {
            this.Translations = translations ?? throw new ArgumentNullException(nameof(translations));

            this.Title = ChangeableString.Create(this.Translations, t => t.Title);

            this.ReattemptLmdcCommand = new RelayCommand(this.ReattemptLmdc);
            this.RevertToManualCommand = new RelayCommand(this.RevertToManual);
        }

        private void ReattemptLmdc() => this.Close(false);
        private void RevertToManual() => this.Close(true);
    }
}
