/*
 * Adds DKD-specific focus and reading state to the shared test view model. IsFocusValid feeds the
 * validator's focus rule. Restore resets that flag before the base restore runs, and ResetFocus
 * hands the focus reset to a command that the view assigns.
 */
using System.Windows.Input;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.Utils;

// ReSharper disable CheckNamespace

namespace NorreRo.Dkd.ViewModels
{
    /// <summary>View Model class for the Readings datagrid view controller. </summary>
    public abstract class DkdBaseTestViewModel : BaseTestViewModel<IDkdCertificate>
    {
        #region Constructors

        protected DkdBaseTestViewModel(BaseTestRunViewModel<IDkdCertificate> baseViewModel, int position) : base(baseViewModel, position)
        {
        }

        #endregion Constructors

        #region Core

        /// <summary>
        /// Readings can never be edited on a worksheet, whatever the editing state says.
        /// </summary>
        public bool IsReadingEnabled => !CurrentCertificate.IsWorksheet && IsEditingEnabled;

        private bool _isFocusValid;

        public bool IsFocusValid
        {
            get => _isFocusValid;
            // A change notification is raised on every set, but validation reruns only when the
            // value actually changes.
            set
            {
                var oldValue = _isFocusValid;
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);
                if (oldValue != value)
                    ValidateProperty(() => IsFocusValid);
            }
        }

        private ICommand _resetFocusCommand;

        public ICommand ResetFocusCommand
        {
            get => _resetFocusCommand;
            set
            {
                _resetFocusCommand = value;
                RaisePropertyChanged(() => ResetFocusCommand);
            }
        }
        /// <summary>
        /// This does nothing until a command has been assigned.
        /// </summary>
        protected void ResetFocus()
        {
            ResetFocusCommand?.Execute(null);
        }

        public override void Restore()
        {
            // Focus counts as valid only when editing is allowed and the certificate is not a
            // resumed worksheet. Otherwise the focus rule fails until the flag is set again.
            IsFocusValid = IsEditingEnabled && !CurrentCertificate.IsResumedWorksheet;
            base.Restore();
        }

        #endregion
    }
}
