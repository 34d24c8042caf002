/*
 * Shared base for individual CwPv tests. It adds a bindable focus flag and a settable reset-focus
 * command, and wraps message changes so the parent is refreshed after each one.
 */
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.CwPv.Models;
using System.Windows.Input;

namespace NorreRo.CwPv.ViewModels
{
    public abstract class CwPvBaseTestViewModel : BaseTestViewModel<ICwPvCertificate>
    {
        protected CwPvBaseTestViewModel(BaseTestRunViewModel<ICwPvCertificate> baseViewModel, int position)
            : base(baseViewModel, position) { }
   
        public bool IsReadingEnabled
        {
            // Mirrors IsEditingEnabled but raises no change notification of its own.
            get { return IsEditingEnabled; }
        }
        public bool IsFocusValid
        {
            get { return _isFocusValid; }
            set
            {
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);
            }
        }

        public ICommand ResetFocusCommand
        {
            get { return _resetFocusCommand; }
            set
            {
                _resetFocusCommand = value;
                RaisePropertyChanged(() => ResetFocusCommand);
            }
        }

       /// <summary>
       /// Each of these three methods applies the message change in the base class first, then
       /// calls UpdateParentMessages, so the parent refresh always follows the change.
       /// </summary>
       public void AddWarning(string messageKey)
        {
            base.AddWarning(messageKey);
            UpdateParentMessages();
        }

        public void RemoveMessage(string messageKey)
        {
            base.RemoveMessage(messageKey);
            UpdateParentMessages();
        }

        public void AddInfo(string messageKey)
        {
            base.AddInfo(messageKey);
            UpdateParentMessages();
        }

        #region Properties


        private bool _isFocusValid;
        private ICommand _resetFocusCommand;

        #endregion
    }
}
