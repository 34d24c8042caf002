/*
 * Base for vehicle scale test screens. It derives the tolerance, as-found and unit display values
 * from the current certificate. It holds a focus flag and an optional command that hands focus
 * back to the hosting WinForms control. After each message add or remove it pushes the change up
 * to the parent view model. It reports no child view models, so anything walking children for
 * validation finds none here.
 */
using System.Windows.Input;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.VSC.Models;
using NorreRo.Core.ViewModels;

namespace NorreRo.Vsc.ViewModels
{
    public abstract class VsBaseTestViewModel : BaseTestViewModel<IVsCertificate>
    {
        private bool _isFocusValid;

        private ICommand _resetFocusCommand;

        protected VsBaseTestViewModel(BaseTestRunViewModel<IVsCertificate> baseViewModel, int position)
            : base(baseViewModel, position)
        {
        }

        public bool IsCustomerSpecification
        {
            get
            {
                return CurrentCertificate.VehicleScaleApplicableToleranceType == VehicleScaleApplicableToleranceTypes.CustomerSpecification;
            }
        }

        public bool IsToleranceEditable
        {
            get
            {
                // Even with a customer specification, editing is off while the certificate's
                // current option is AsFound.
                return IsCustomerSpecification && CurrentCertificate.CurrentOption != Options.AsFound;
            }
        }

        public bool AsFoundPerformed
        {
            get
            {
                return CurrentCertificate.CurrentOption == Options.AsFound;
            }
        }
        
        public string UnitOfMeasure
        {
            get
            {
                return CurrentCertificate.Device.UnitOfMeasure;
            }
        }
        
        /// <summary>
        /// Gets or sets the flag to indicate whether winform has valid focus.
        /// </summary>
        public bool IsFocusValid
        {
            get
            {
                return _isFocusValid;
            }
            set
            {
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);
            }
        }

        /// <summary>
        /// Gets or sets the command that resets winform focus.
        /// </summary>
        public ICommand ResetFocusCommand
        {
            get
            {
                return _resetFocusCommand;
            }

            set
            {
                _resetFocusCommand = value;
                RaisePropertyChanged(() => ResetFocusCommand);
            }
        }

        /// <summary>
        /// Called to reset focus back to winform.
        /// </summary>
        protected void ResetFocus()
        {
            // The command is optional, so with none assigned resetting focus does nothing.
            if (ResetFocusCommand != null)
            {
                ResetFocusCommand.Execute(null);
            }
        }

        public override System.Collections.Generic.List<BaseValidatingViewModel> Children
        {
            get
            {
                // A new empty list is built on each get, so anything added to the returned list is
                // lost.
                return new System.Collections.Generic.List<BaseValidatingViewModel>() { };
            }
        }

        /// <summary>
        /// Declared with new rather than override, so the parent refresh only happens when the call
        /// is made through this type or a subclass reference, not through a base-typed reference.
        /// </summary>
        public new void RemoveMessage(string messageKey)
        {
            base.RemoveMessage(messageKey);
            this.UpdateParentMessages();
        }

        /// <summary>
        /// Same hiding rule as RemoveMessage: a call through a base-typed reference adds the info
        /// without updating the parent's messages.
        /// </summary>
        public new void AddInfo(string messageKey)
        {
            base.AddInfo(messageKey);
            this.UpdateParentMessages();
        }
    }
}
