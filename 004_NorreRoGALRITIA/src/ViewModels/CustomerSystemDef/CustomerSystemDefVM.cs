/*
 * Backs the customer and system definition screen of a certificate. On initialization it copies
 * the certificate's customer data into its own editable properties through the injected type
 * mapper, and lets specification customer data overwrite that when the specification is in use. It
 * then decides whether the device model is acceptable and, if the certificate has no ID yet,
 * issues one from a persistent counter. On save it maps the properties back to the certificate's
 * customer and keeps a clone as PreviousCopy. The companion validator reads IsModelValid to decide
 * whether the customer fields are checked.
 */
using System;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.GALRITIA.LookupFiles;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.GALRITIA.Contracts;
using PRIRONOR.TypeMapping;

namespace NorreRo.GALRITIA.ViewModels.CustomerSystemDef
{
    public class CustomerSystemDefVM : BaseVM<IPHIRCertificate>
    {
        /// <summary>
        /// Counter access and DSM utilities are used only when a new certificate ID has to be
        /// generated.
        /// </summary>
        private readonly ICertificateCounterAccess _certificateCounterAccess;
        private readonly IDsmUtilitiesWrapper _dsmUtilities;
        /// <summary>
        /// Copies data between the certificate's customer or specification objects and this view
        /// model, in both directions.
        /// </summary>
        private readonly ITypeMapper _mapper;

        /// <summary>
        /// Editable copies of the customer fields, filled from the certificate in
        /// InitializeViewModel and written back in Save.
        /// </summary>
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
        private string _partNumber;
        private string _tagId;
        private string _building;
        private string _floor;
        private string _room;
        private bool _isModelValid;

        /// <summary>
        /// This constructor leaves the mapper and other services unset, while InitializeViewModel
        /// and Save use them, so a working screen needs the full constructor.
        /// </summary>
        public CustomerSystemDefVM()
        {

        }

        public CustomerSystemDefVM(IPHIRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider, ICertificateCounterAccess certificateCounterAccess, IDsmUtilitiesWrapper dsmUtilities, ITypeMapper mapper) : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            _certificateCounterAccess = certificateCounterAccess;
            _dsmUtilities = dsmUtilities;
            _mapper = mapper;
            // Whenever OnMovingNext fires, the certificate's specification is asked to verify the
            // changes made on this view model.
            OnMovingNext += () => CurrentCertificate.Specification.VerifyChanges(this);
            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Each initialization marks the certificate as being in certification edit with the
            // mandatory option current.
            CurrentCertificate.OptionsPerformed = UniqueOption.CertificationEdit;
            CurrentCertificate.CurrentOption = Options.Mandatory;
            // Customer data is mapped first so that the order number choice and specification data
            // below can override it.
            _mapper.Map(CurrentCertificate.Customer, this);
            // An empty customer order number falls back to the certificate's own service order
            // number; for example, a null customer value and a certificate value "A1" give "A1".
            ServiceOrderNumber = string.IsNullOrEmpty(CurrentCertificate.Customer.OrderNumber)
                ? CurrentCertificate.ServiceOrderNumber
                : CurrentCertificate.Customer.OrderNumber;

            // Specification customer data, when the specification is in use and has any,
            // overwrites whatever fields the mapper copies from it.
            if (CurrentCertificate.Specification.ShouldUse)
            {
                if (CurrentCertificate.Specification?.CustomerData != null)
                {
                    _mapper.Map(CurrentCertificate.Specification?.CustomerData, this);
                }
            }

            // A model counts as valid only when the device model matches one of the certificate's
            // allowable models and the lookup settings accept both its model type and
            // manufacturer.
            IsModelValid = CurrentCertificate.CertificateSettings.SpecificCertificateAllowableModels.Any(x => x.IsModelNameMatch(CurrentCertificate.Device.Model)) &&
                           LookupFilesDeserilizer<GALRITIASettings>.Instance.ModelTypeCorrect(CurrentCertificate.Device.ModelType) &&
                           LookupFilesDeserilizer<GALRITIASettings>.Instance.ManufacturerCorrect(CurrentCertificate.Device.Manufacturer);
            // An existing ID is kept, so the counter is consumed at most once per certificate
            // across repeated initializations.
            if (CurrentCertificate.CertificateId != null) return;
            var userName = _dsmUtilities.GetDsmUserName();
            var counter = _certificateCounterAccess.GetCertificateCounter();
            // The ID joins the DSM user name, the counter padded to at least three digits, today's
            // date as MMddyy and the certificate code with dashes. For example, user U, counter 7
            // and code C give "U-007-<date>-C", while counter 1234 stays "1234".
            CurrentCertificate.CertificateId =$"{userName}-{counter:000}-{DateTime.Now:MMddyy}-{CurrentCertificate.Code}";
            // The counter advances only after its current value has gone into the ID, so the next
            // new certificate gets the next number.
            _certificateCounterAccess.IncrementCertificateCounter();
        }

        protected override void Save()
        {
            base.Save();
            // Values go back to the certificate only after base.Save has run.
            _mapper.Map(this, CurrentCertificate.Customer);
            // One service order number is written to both the certificate and its customer, so the
            // two are equal after every save.
            CurrentCertificate.ServiceOrderNumber = CurrentCertificate.Customer.OrderNumber = ServiceOrderNumber;
            // The snapshot is taken after the copy back, so it holds the values just saved.
            PreviousCopy = (CustomerSystemDefVM)Clone();
        }

        /// <summary>
        /// Each setter below returns early when the value is unchanged, so no notification fires.
        /// Otherwise it stores the value and calls RaisePropertyChanged with no argument.
        /// </summary>
        public string CustomerName
        {
            get { return _customerName; }
            set
            {
                if (_customerName == value)
                    return;
                _customerName = value;
                RaisePropertyChanged();
            }
        }
        public string Address1
        {
            get { return _address1; }
            set
            {
                if (_address1 == value)
                    return;
                _address1 = value;
                RaisePropertyChanged();
            }
        }
        public string Address2
        {
            get { return _address2; }
            set
            {
                if (_address2 == value)
                    return;
                _address2 = value;
                RaisePropertyChanged();
            }
        }
        public string Address3
        {
            get { return _address3; }
            set
            {
                if (_address3 == value)
                    return;
                _address3 = value;
                RaisePropertyChanged();
            }
        }
        public string Address4
        {
            get { return _address4; }
            set
            {
                if (_address4 == value)
                    return;
                _address4 = value;
                RaisePropertyChanged();
            }
        }
        public string City
        {
            get { return _city; }
            set
            {
                if (_city == value)
                    return;
                _city = value;
                RaisePropertyChanged();
            }
        }
        public string State
        {
            get { return _state; }
            set
            {
                if (_state == value)
                    return;
                _state = value;
                RaisePropertyChanged();
            }
        }
        public string PostalCode
        {
            get { return _postalCode; }
            set
            {
                if (_postalCode == value)
                    return;
                _postalCode = value;
                RaisePropertyChanged();
            }
        }
        public string CustomerContactName
        {
            get { return _customerContactName; }
            set
            {
                if (_customerContactName == value)
                    return;
                _customerContactName = value;
                RaisePropertyChanged();
            }
        }
        public string CustomerTitle
        {
            get { return _customerTitle; }
            set
            {
                if (_customerTitle == value)
                    return;
                _customerTitle = value;
                RaisePropertyChanged();
            }
        }
        public string CustomerPhone
        {
            get { return _customerPhone; }
            set
            {
                if (_customerPhone == value)
                    return;
                _customerPhone = value;
                RaisePropertyChanged();
            }
        }
        public string CustomerEmail
        {
            get { return _customerEmail; }
            set
            {
                if (_customerEmail == value)
                    return;
                _customerEmail = value;
                RaisePropertyChanged();
            }
        }
        public string ServiceOrderNumber
        {
            get { return _serviceOrderNumber; }
            set
            {
                if (_serviceOrderNumber == value)
                    return;

                _serviceOrderNumber = value;
                
                RaisePropertyChanged();
            }
        }
        public string PartNumber
        {
            get { return _partNumber; }
            set
            {
                if (_partNumber == value)
                    return;
                _partNumber = value;
                RaisePropertyChanged();
            }
        }
        public string TagId
        {
            get { return _tagId; }
            set
            {
                if (_tagId == value)
                    return;
                _tagId = value;
                RaisePropertyChanged();
            }
        }
        public string Building
        {
            get { return _building; }
            set
            {
                if (_building == value)
                    return;
                _building = value;
                RaisePropertyChanged();
            }
        }
        public string Floor
        {
            get { return _floor; }
            set
            {
                if (_floor == value)
                    return;
                _floor = value;
                RaisePropertyChanged();
            }
        }
        public string Room
        {
            get { return _room; }
            set
            {
                if (_room == value)
                    return;
                _room = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// This flag is set in InitializeViewModel, and the validator checks email, part number and
        /// tag ID only while it is true.
        /// </summary>
        public bool IsModelValid
        {
            get { return _isModelValid; }
            set
            {
                if (_isModelValid == value)
                    return;
                _isModelValid = value;
                RaisePropertyChanged();
            }
        }
    }
}
