using VALTEMEX.WPF.Core;

namespace NorreRo.Core.ViewModels
{
    /// <summary>
    /// </summary>
    public abstract class FinalFooterViewModel : BaseFooterViewModel
    {
        /// <summary>
        /// </summary>
        /// <param name="viewModel"> </param>
        protected FinalFooterViewModel(MiraCalBaseViewModel viewModel) : base(viewModel)
        {
            ViewModel = viewModel;
            // IsValidChanged re-queries the commands' CanExecute so the navigation buttons enable
            // or disable as validity changes.
            ViewModel.IsValidChanged += IsValidChanged;
        }

        /// <summary>
        /// </summary>
        private void IsValidChanged()
        {
            MovePreviousCommand.RaiseCanExecuteChanged();
            SaveAndCloseCommand.RaiseCanExecuteChanged();
        }

        #region Commands

        private DelegateCommand _movePreviousCommand;
        private DelegateCommand _saveAndCloseCommand;
        private DelegateCommand _cancelCommand;

        /// <summary>
        /// </summary>
        public DelegateCommand MovePreviousCommand
        {
            // The command is built on first access and cached. Later reads return the same
            // instance, so RaiseCanExecuteChanged reaches the one the view is bound to.
            get { return _movePreviousCommand ?? (_movePreviousCommand = new DelegateCommand(ViewModel.MovePrevious, ViewModel.CanMovePrevious)); }
        }

        /// <summary>
        /// </summary>
        public virtual DelegateCommand SaveAndCloseCommand
        {
            // This is virtual so a subclass can supply its own save command. IsValidChanged still
            // calls whatever this property returns.
            get { return _saveAndCloseCommand ?? (_saveAndCloseCommand = new DelegateCommand(ViewModel.SaveAndClose, ViewModel.CanSaveAndClose)); }
        }

        /// <summary>
        /// </summary>
        public DelegateCommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(ViewModel.CancelCertificate, ViewModel.CanCancelCertificate)); }
        }

        #endregion
    }
}
