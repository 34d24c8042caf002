/*
 * View model for the restart-test dialog: it loads the reason options once from an
 * IRestartTestReasonsProvider, lets the view set SelectedReason, and closes with true to restart
 * or false to continue. Restarting needs a selected reason, and continuing is allowed only when
 * the dialog was built as dismissable.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using NorreRo.CommonUi.Screens.CancelTestDialog.Providers;
using NorreRo.Engine;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.Screens.CancelTestDialog.ViewModel
{
    public class RestartTestDialogViewModel : WorkspaceModel
    {
        /// <summary>
        /// Fixed at construction; when it is false, ContinueCommand cannot execute, so the user
        /// must pick a reason and restart.
        /// </summary>
        private readonly bool _dismissable;
        private readonly CancelTestDialogTranslations _translations;

        public IReadOnlyCollection<ChangeableOptionItem<ValueChangeReason>> Reasons { get;  private set; }
        public ChangeableOptionItem<ValueChangeReason> SelectedReason { get; set; }

        public ICommand RestartCommand { get; }
        public ICommand ContinueCommand { get; }

        public RestartTestDialogViewModel(
            bool dismissable,
            IRestartTestReasonsProvider reasonsProvider,
            CancelTestDialogTranslations translations)
        {
            this._dismissable = dismissable;
            this._translations = translations ?? throw new ArgumentNullException(nameof(translations));

            this.Title = ChangeableString.Create(this._translations, t => t.RestartingTitle);

            this.RestartCommand = new RelayCommand(this.RestartTest, this.CanRestartTest);
            this.ContinueCommand = new RelayCommand(this.ContinueTest, this.CanContinueTest);

            // The provider is checked after the title and commands are set, but the throw still
            // ends construction before Reasons is read.
            if (reasonsProvider == null)
            {
                throw new ArgumentNullException(nameof(reasonsProvider));
            }
            
            this.Reasons = reasonsProvider.GetReasons();
        }

        /// <summary>
        /// Convenience constructor that makes the dialog dismissable.
        /// </summary>
        public RestartTestDialogViewModel(
            IRestartTestReasonsProvider reasonsProvider,
            CancelTestDialogTranslations translations) : this(true, reasonsProvider, translations)
        {
        }
        
        private bool CanContinueTest() => this._dismissable;

        private void ContinueTest() => this.Close(false);

        /// <summary>
        /// Restart is allowed only while SelectedReason is non-null; nothing here checks that the
        /// selection is one of the Reasons.
        /// </summary>
        private bool CanRestartTest() => this.SelectedReason != null;

        private void RestartTest() => this.Close(true);
    }
}
