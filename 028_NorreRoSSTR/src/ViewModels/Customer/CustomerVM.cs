/*
 * Backs the customer-details screen of an SSTR certificate and holds a child system-definition
 * view model that a factory creates in the constructor. InitializeViewModel initializes that
 * child, then fills the bindable customer properties from the certificate's customer record. If
 * the certificate's specification is in use, its customer data is mapped in afterwards. Save maps
 * the properties back, resets the option fields and creates a certificate ID once. The child's
 * validity counts toward IsValid, and its messages are exposed through GetChildMessages.
 * IsModelValid records whether the device is permitted, and the validator applies the field-length
 * and email rules only while it is true.
 */
using ISFS.WPF.Core;
using PRIRONOR.Certificates.Common.Utils;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Linq.Expressions;
using NorreRo.SSTR.ViewModels.Factories;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.IoC;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.SSTR.Models;
using NorreRo.Core.Models;
using FluentValidation;
using PRIRONOR.Certificates.SSTR.Models.Specification;
using PRIRONOR.TypeMapping;
using NorreRo.Core;
using NorreRo.SSTR.LookupFiles;

namespace NorreRo.SSTR.ViewModels.Customer
{
    /// <summary>
    /// Each string property follows the same pattern: the setter stores the value and raises a
    /// change notification only when the new value differs, so assigning the same text again
    /// notifies nobody.
    /// </summary>
    public class CustomerVM : SSTRBaseVM
    {
        #region Fields
        private readonly ISSTRScreenChildFactory _screenChildFactory;
        private readonly ICertificateCounterAccess _certificateCounterAccess;
        private readonly IDsmUtilitiesWrapper _dsmUtilities;

        /// <summary>
        /// Child view model for the system definition. It is set once in the constructor, but the
        /// code treats it as possibly null everywhere it is used.
        /// </summary>
        private SSTRBaseVM _systemDefinitionVM;

        private string _customerName;
        private string _address1;
        private string _address2;
        private string _address3;
        private string _address4;
        private string _city;
        private string _state;
        private string _postalCode;
        private string _customerContactName;
        private string _customerTitle;
        private string _customerPhone;
        private string _customerEmail;
        private string _serviceOrderNumber;
        private string _procedure;

        /// <summary>
        /// True only when the device's model, model type and manufacturer all pass the checks made
        /// in InitializeViewModel; the field rules in CustomerVMValidator depend on it.
        /// </summary>
        private bool _isModelValid;
        #endregion
        #region Constructors
        public CustomerVM(ISSTRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName, IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper, ISSTRScreenChildFactory screenChildFactory,
            ICertificateCounterAccess certificateCounterAccess, IDsmUtilitiesWrapper dsmUtilities)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider, mapper)
        {
            _screenChildFactory = screenChildFactory;
            _certificateCounterAccess = certificateCounterAccess;
            _dsmUtilities = dsmUtilities;
            // The child exists before InitializeViewModel runs, so it can be initialized in the
            // same pass as this view model.
            SystemDefinitionVM = _screenChildFactory.CreateSystemDefinition(this);
        }
        #endregion

        #region Properties

        public override bool IsValid
        {
            get
            {
                // A missing child counts as valid, so only this view model's own state decides the
                // result in that case.
                return base.IsValid && (SystemDefinitionVM?.IsValid ?? true);
            }
        }
        public SSTRBaseVM SystemDefinitionVM
        {
            get
            {
                return _systemDefinitionVM;
            }
            set
            {
                if (_systemDefinitionVM != value)
                {
                    _systemDefinitionVM = value;
                    RaisePropertyChanged(() => SystemDefinitionVM);
                }
            }
        }

        public string CustomerName
        {
            get
            {
                return _customerName;
            }
            set
            {
                if (_customerName != value)
                {
                    _customerName = value;
                    RaisePropertyChanged(() => CustomerName);
                }
            }
        }
        public string Address1
        {
            get
            {
                return _address1;
            }
            set
            {
                if (_address1 != value)
                {
                    _address1 = value;
                    RaisePropertyChanged(() => Address1);
                }
            }
        }
        public string Address2
        {
            get
            {
                return _address2;
            }
            set
            {
                if (_address2 != value)
                {
                    _address2 = value;
                    RaisePropertyChanged(() => Address2);
                }
            }
        }

        public string Address3
        {
            get
            {
                return _address3;
            }
            set
            {
                if (_address3 != value)
                {
                    _address3 = value;
                    RaisePropertyChanged(() => Address3);
                }
            }
        }
        public string Address4
        {
            get
            {
                return _address4;
            }
            set
            {
                if (_address4 != value)
                {
                    _address4 = value;
                    RaisePropertyChanged(() => Address4);
                }
            }
        }
        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                if (_city != value)
                {
                    _city = value;
                    RaisePropertyChanged(() => City);
                }
            }
        }
        public string State
        {
            get
            {
                return _state;
            }
            set
            {
                if (_state != value)
                {
                    _state = value;
                    RaisePropertyChanged(() => State);
                }
            }
        }
        public string PostalCode
        {
            get
            {
                return _postalCode;
            }
            set
            {
                if (_postalCode != value)
                {
                    _postalCode = value;
                    RaisePropertyChanged(() => PostalCode);
                }
            }
        }
        public string CustomerContactName
        {
            get
            {
                return _customerContactName;
            }
            set
            {
                if (_customerContactName != value)
                {
                    _customerContactName = value;
                    RaisePropertyChanged(() => CustomerContactName);
                }
            }
        }
        public string CustomerTitle
        {
            get
            {
                return _customerTitle;
            }
            set
            {
                if (_customerTitle != value)
                {
                    _customerTitle = value;
                    RaisePropertyChanged(() => CustomerTitle);
                }
            }
        }
        public string CustomerPhone
        {
            get
            {
                return _customerPhone;
            }
            set
            {
                if (_customerPhone != value)
                {
                    _customerPhone = value;
                    RaisePropertyChanged(() => CustomerPhone);
                }
            }
        }
        public string CustomerEmail
        {
            get
            {
                return _customerEmail;
            }
            set
            {
                if (_customerEmail != value)
                {
                    _customerEmail = value;
                    RaisePropertyChanged(() => CustomerEmail);
                }
            }
        }

        public string ServiceOrderNumber
        {
            get
            {
                return _serviceOrderNumber;
            }
            set
            {
                if (_serviceOrderNumber != value)
                {
                    _serviceOrderNumber = value;
                    RaisePropertyChanged(() => ServiceOrderNumber);
                }
            }
        }

        public string Procedure
        {
            get
            {
                return _procedure;
            }
            set
            {
                if (_procedure != value)
                {
                    _procedure = value;
                    RaisePropertyChanged(() => Procedure);
                }
            }
        }

        public bool IsModelValid
        {
            get
            {
                return _isModelValid;
            }
            set
            {
                if (_isModelValid != value)
                {
                    _isModelValid = value;
                    RaisePropertyChanged(() => IsModelValid);
                }
            }
        }
        #endregion

        #region Public Methods
        public override void InitializeViewModel()
        {
            // The base class and the child are initialized first; customer values are mapped in
            // after them.
            base.InitializeViewModel();
            SystemDefinitionVM?.InitializeViewModel();
            // Copies the certificate's customer record into this view model's properties.
            _mapper.Map<PRIRONOR.Certificates.SSTR.Models.SSTRCustomer, CustomerVM>(CurrentCertificate.Customer, this);
            // The customer's own order number wins, and the certificate-level number is only a
            // fallback. For example, if Customer.OrderNumber is empty and
            // CurrentCertificate.ServiceOrderNumber is "A1", the screen shows "A1".
            ServiceOrderNumber = string.IsNullOrEmpty(CurrentCertificate.Customer.OrderNumber) ? CurrentCertificate.ServiceOrderNumber : CurrentCertificate.Customer.OrderNumber;
            if (CurrentCertificate.Specification.ShouldUse)
                if (CurrentCertificate.Specification?.CustomerData != null)
                {
                    // This runs after the customer map, so any property it writes replaces the
                    // value set from the customer record.
                    _mapper.Map<SSTRSpecDataCustomer, CustomerVM>(CurrentCertificate.Specification?.CustomerData, this);
                }

            // All three conditions must hold. A model that matches an allowable name but whose
            // manufacturer is not enabled still gives false, which turns off the field rules in
            // the validator.
            IsModelValid = CurrentCertificate.CertificateSettings.SpecificCertificateAllowableModels.Any(x => x.IsModelNameMatch(CurrentCertificate.Device.Model)) && SSTRSettings.IsModelTypeEnabled(CurrentCertificate.Device.ModelType) && SSTRSettings.IsManufacturerEnabled(CurrentCertificate.Device.Manufacturer);
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Only the child's messages are returned; with no child the result is an empty
            // sequence rather than null.
            return SystemDefinitionVM?.Messages ?? Enumerable.Empty<Message>();
        }

        protected override void Save()
        {
            // The base save runs before the customer properties are written back to the
            // certificate.
            base.Save();
            _mapper.Map<CustomerVM, PRIRONOR.Certificates.SSTR.Models.SSTRCustomer>(this, CurrentCertificate.Customer);
            // Every save resets the option state to no performed options and the OnePlusOneTwo
            // option.
            CurrentCertificate.OptionsPerformed = PRIRONOR.Certificates.Common.Models.UniqueOption.None;
            CurrentCertificate.CurrentOption = PRIRONOR.Certificates.Common.Models.Options.OnePlusOneTwo;
            // Both the certificate and its customer record receive the edited order number, so the
            // fallback in InitializeViewModel finds the customer's value next time.
            CurrentCertificate.ServiceOrderNumber = CurrentCertificate.Customer.OrderNumber = ServiceOrderNumber;
            // An ID is only generated when none exists, so saving again keeps the first ID and
            // does not consume another counter value.
            if (CurrentCertificate.CertificateId == null)
            {
                var dsmUserName = _dsmUtilities.GetDsmUserName();
                var counter = _certificateCounterAccess.GetCertificateCounter();
                // The parts are joined with hyphens: the GetDsmUserName value, the counter padded
                // to at least three digits, today's date as MMddyy, and the certificate code. A
                // counter of 7 appears as "007", while 1234 appears unpadded as "1234".
                CurrentCertificate.CertificateId = String.Format("{0}-{1:000}-{2:MMddyy}-{3}", dsmUserName, counter, DateTime.Now, CurrentCertificate.Code);
                // The counter is incremented after it is read, so the next certificate uses the
                // following number.
                _certificateCounterAccess.IncrementCertificateCounter();
            }
        }
        #endregion
    }
    /// <summary>
    /// FluentValidation rules for the customer screen; each WithMessage passes a key string rather
    /// than literal text.
    /// </summary>
    public class CustomerVMValidator : MiraCalBaseValidator<CustomerVM>
    {
        public CustomerVMValidator()
        {
            // The three device rules have no When condition, so they report errors even when
            // IsModelValid is false. They repeat the checks InitializeViewModel uses to set that
            // flag.
            RuleFor(x => x.CurrentCertificate.Device.ModelType).Must((vm, p) => SSTRSettings.IsModelTypeEnabled(p)).WithMessage("RuleValid_ModelType");
            RuleFor(x => x.CurrentCertificate.Device.Model).Must((vm, p) => vm.CurrentCertificate.CertificateSettings.SpecificCertificateAllowableModels.Any(x => x.IsModelNameMatch(p))).WithMessage("RuleValid_Model");
            // The manufacturer rule reuses the "RuleValid_Model" key, so it reports the same
            // message as the model rule.
            RuleFor(x => x.CurrentCertificate.Device.Manufacturer).Must((vm, p) => SSTRSettings.IsManufacturerEnabled(p)).WithMessage("RuleValid_Model");
            // The length limits apply only while IsModelValid is true; a length range starting at
            // 0 lets an empty contact name pass.
            RuleFor(x => x.CustomerContactName).Length(0, 40).When(vm => vm.IsModelValid).WithMessage("RuleMaxLen_CustomerContactName");
            RuleFor(x => x.CustomerTitle).Length(0, 25).When(vm => vm.IsModelValid).WithMessage("RuleMaxLen_CustomerTitle");
            RuleFor(x => x.CustomerPhone).Length(0, 20).When(vm => vm.IsModelValid).WithMessage("RuleMaxLen_CustomerPhone");
            // The email format check is skipped for an empty value, so a blank email is accepted.
            // The 50-character limit is a separate rule with its own When condition and message.
            RuleFor(x => x.CustomerEmail).EmailAddress().When(vm => vm.IsModelValid && !string.IsNullOrEmpty(vm.CustomerEmail)).WithMessage("RuleRegex_CustomerEmail").Length(0, 50).When(vm => vm.IsModelValid).WithMessage("RuleMaxLen_CustomerEmail");
            // The 20-character limit checks the value that Save copies into both the certificate
            // and the customer order number.
            RuleFor(x => x.ServiceOrderNumber).Length(0, 20).When(vm => vm.IsModelValid).WithMessage("RuleMaxLen_ServiceOrderNumber");
        }
    }
}
