/*
 * Shared base for test screens that read their state from CurrentCertificate. The constructor
 * subscribes to ScreenEventManager.TranslationsChanged, so each translation change raises a
 * property change for Translations. The tolerance and option flags and the unit of measure are
 * computed from the certificate on every read rather than stored. Focus is reset through whatever
 * command the view assigns to ResetFocusCommand. Message changes made through this class are
 * followed by a call to UpdateParentMessages.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Input;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ALROLIA.Models;
using PRIRONOR.Certificates.ALROLIA.Models.Specification;

namespace NorreRo.AlroLia.ViewModels
{
    /// <summary>
    /// Base for ALROLIA test screens; exposes tolerance-type flags, unit of measure and focus handling
    /// to the bound view.
    /// </summary>
    public abstract class AlroLiaBaseTestViewModel : BaseTestViewModel<IOVscCertificate>

    {
        private bool _isFocusValid;
        private ICommand _resetFocusCommand;

        protected AlroLiaBaseTestViewModel(BaseTestRunViewModel<IOVscCertificate> baseViewModel,
            int position) : base(baseViewModel, position)
        {
            ScreenEventManager.TranslationsChanged += ScreenEventManagerOnTranslationsChanged;
        }


        protected virtual void ScreenEventManagerOnTranslationsChanged(ObservableDictionary<string, string> translations)
        {
            RaisePropertyChanged(() => Translations);
        }

        public bool IsInitialized { get; set; }

        /// <summary>
        /// True when the customer specification tolerance type applies.
        /// </summary>
        public bool IsCustomerSpecification
        {
            get
            {
                return
                    CurrentCertificate.VehicleScaleApplicableOimlToleranceType ==
                    VehicleScaleApplicableOIMLToleranceTypes.CustomerSpecification;
            }

        }
        /// <summary>
        /// True only for a customer-specification tolerance while the current option is not
        /// AsFound; for example, CustomerSpecification with the AsFound option gives false.
        /// </summary>
        public bool IsToleranceEditable
        {
            get
            {
                return IsCustomerSpecification && CurrentCertificate.CurrentOption != Options.AsFound;
            }
        }

        public bool AsFoundPerformed
        {
            get { return CurrentCertificate.CurrentOption == Options.AsFound; }
        }

        /// <summary>
        /// Unit of measure that should be used in certificate.
        /// </summary>
        public string UnitOfMeasure
        {
            get { return CurrentCertificate.Device.UnitOfMeasure; }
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
        /// Does nothing until a command is assigned; once one is, it is executed with a null
        /// parameter.
        /// </summary>
        protected void ResetFocus()
        {
            if (ResetFocusCommand != null)
                ResetFocusCommand.Execute(null);
        }

        /// <summary>
        /// A new empty list is built on each read, so this screen reports no child view models.
        /// </summary>
        public override List<BaseValidatingViewModel> Children
        {
            get { return new List<BaseValidatingViewModel>(); }
        }

        /// <summary>
        /// Calls the base removal first and then UpdateParentMessages, so the parent is updated
        /// after the change.
        /// </summary>
        public void RemoveMessage(string messageKey)
        {
            base.RemoveMessage(messageKey);
            UpdateParentMessages();
        }

        /// <summary>
        /// Same order as RemoveMessage: the info is added through the base class before
        /// UpdateParentMessages runs.
        /// </summary>
        public void AddInfo(string messageKey)
        {
            base.AddInfo(messageKey);
            UpdateParentMessages();
        }


        public virtual bool MPEStatementDisplayed { get; set; }
    }
}
