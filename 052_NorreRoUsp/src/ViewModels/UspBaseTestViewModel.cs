using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.USP.Models;
using System.Linq.Expressions;
using System.Windows.Input;

namespace NorreRo.Usp.ViewModels
{
    /// <summary>
    /// A base test view model for Usp
    /// </summary>
    public abstract class UspBaseTestViewModel : BaseTestViewModel<IUspCertificate>
    {
        private bool _isFocusValid;
        private ICommand _resetFocusCommand;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="baseViewModel">View model this is shown on</param>
        /// <param name="position">Testrun position</param>
        protected UspBaseTestViewModel(BaseTestRunViewModel<IUspCertificate> baseViewModel, int position) : base(baseViewModel, position)
        {
        }

        /// <summary>
        /// Tells if reading portion is enable (could be edited)
        /// </summary>
        public bool IsReadingEnabled
        {
            // Follows IsEditingEnabled directly, so reading fields lock whenever editing is
            // locked.
            get { return IsEditingEnabled; }
        }

        /// <summary>
        /// This is the current focus valid
        /// </summary>
        public bool IsFocusValid
        {
            get { return _isFocusValid; }
            set { _isFocusValid = value; RaisePropertyChanged(() => IsFocusValid); }
        }

        /// <summary>
        /// This is a command use to refocus that has been initialised by the inherited view model.
        /// </summary>
        public ICommand ResetFocusCommand
        {
            get { return _resetFocusCommand; }
            set { _resetFocusCommand = value; RaisePropertyChanged(() => ResetFocusCommand); }
        }


        /// <summary>
        /// This intialiases the setting of focus
        /// </summary>
        protected void ResetFocus()
        {
            // Does nothing until the derived view model has set ResetFocusCommand.
            if (ResetFocusCommand != null)
            {
                ResetFocusCommand.Execute(null);
            }
        }

        /// <summary>
        /// Hides the base method so the parent's messages are refreshed after each warning. A call
        /// made through a base-type reference skips this refresh.
        /// </summary>
        public new void AddWarning(string messageKey)
        {
            base.AddWarning(messageKey);
            UpdateParentMessages();
        }

        /// <summary>
        /// Hides the base method so the parent's messages are refreshed after a removal. A call
        /// made through a base-type reference skips this refresh.
        /// </summary>
        public new void RemoveMessage(string messageKey)
        {
            base.RemoveMessage(messageKey);
            UpdateParentMessages();
        }
    }
}
