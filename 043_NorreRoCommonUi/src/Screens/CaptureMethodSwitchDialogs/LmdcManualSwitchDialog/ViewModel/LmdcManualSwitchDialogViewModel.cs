/*
 * View model for the dialog shown when LMDC does not respond: it takes its title from
 * LmdcManualSwitchDialogTranslations and closes with false to reattempt LMDC or true to switch to
 * manual input.
 */
using System;
using System.Windows.Input;
using NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcManualSwitchDialog;
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Screens.CaptureMethodSwitchDialogs.LmdcManualSwitchDialog.ViewModel
{
    public class LmdcManualSwitchDialogViewModel : WorkspaceModel
    {
        private readonly LmdcManualSwitchDialogTranslations _translations;

        public ICommand ReattemptLmdcCommand { get; }
        public ICommand RevertToManualCommand { get; }

        public LmdcManualSwitchDialogViewModel(
            LmdcManualSwitchDialogTranslations translations)
        {
            this._translations = translations ?? throw new ArgumentNullException(nameof(translations));

            this.Title = ChangeableString.Create(_translations, t => t.Title);

            this.ReattemptLmdcCommand = new RelayCommand(this.ReattemptLmdc);
            this.RevertToManualCommand = new RelayCommand(this.RevertToManual);
        }

        /// <summary>
        /// Reattempting closes with false and reverting closes with true, matching
        /// LmdcRestartTestDialogViewModel, so in both dialogs true means manual input was chosen.
        /// </summary>
        private void ReattemptLmdc() => this.Close(false);
        private void RevertToManual() => this.Close(true);
    }
}
