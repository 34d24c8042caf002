/*
 * View model for a certificate's customer screen: it fills bindable customer fields from the
 * certificate, decides whether the device may be used, and writes the edited values back when
 * saving. InitializeViewModel first maps the certificate's customer record, then picks the order
 * number, then overlays specification customer data when the specification is in use. It then
 * computes IsModelValid from the allowed models and the enabled model types and manufacturers. On
 * the first visit to a certificate that has no id, it builds one from the user name, a counter,
 * today's date and the certificate code. Save copies the fields back and snapshots a clone as the
 * previous copy. Moving to the next screen hands this view model to the specification to verify
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PCC.LookupFiles;
using NorreRo.PCC.ViewModels.Factories;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.TypeMapping;

namespace NorreRo.PCC.ViewModels.Customer
{
    public class CustomerVM : BaseVM<IPCCCertificate>
    {
        private readonly ICertificateCounterAccess _certificateCounterAccess;
        private readonly IDsmUtilitiesWrapper _dsmUtilities;
        private readonly ITypeMapper _mapper;
        private readonly IScreenChildFactory _screenChildFactory;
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
        /// Set during initialization. The validator checks field lengths and email format only
        /// while it is true.
        /// </summary>
        private bool _isModelValid;

        protected CustomerVM()
        {
        }

        public CustomerVM(IPCCCertificate certificate,
            IProxy proxy,
            ICertificateNavigation navigation,
            ILanguageInstance language,
            string screenName,
            IDateTimeFormatProvider dateTimeFormatProvider,
            ITypeMapper mapper,
            IScreenChildFactory screenChildFactory,
            ICertificateCounterAccess certificateCounterAccess,
            IDsmUtilitiesWrapper dsmUtilities) : base(certificate, proxy, navigation, language, screenName,
            dateTimeFormatProvider)
        {
            _mapper = mapper;
            _screenChildFactory = screenChildFactory;
            _certificateCounterAccess = certificateCounterAccess;
            _dsmUtilities = dsmUtilities;

            // Runs whenever the user moves forward, so the specification checks this screen's
            // current values before the next screen opens.
            OnMovingNext += () =>
            {
                CurrentCertificate.Specification.VerifyChanges(this);
            };

            // The header is created with its option control hidden, and the footer is built from
            // this view model.
            Header = new HeaderVM(this, ScreenName) { IsOptionVisible = false };
            Footer = new FooterVM(this);
        }

        /// <summary>
        /// Each property setter returns early when the value is unchanged, so a change notification
        /// is raised only when the value really differs.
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

        public string Procedure
        {
            get { return _procedure; }
            set
            {
                if (_procedure == value)
                    return;

                _procedure = value;
                RaisePropertyChanged();
            }
        }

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

        public override bool HaveChangesBeenMade<T>(T copy)
        {
            var result = base.HaveChangesBeenMade(copy);
            if (copy is CustomerVM == false)
                return result;

            return result;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // The certificate's customer record is mapped first, so later steps can override
            // individual values.
            _mapper.Map(CurrentCertificate.Customer, this);

            // Prefers the customer's own order number and falls back to the certificate's service
            // order number. For example, an empty customer value and a certificate value of
            // "SO-12" give "SO-12".
            ServiceOrderNumber = string.IsNullOrEmpty(CurrentCertificate.Customer.OrderNumber)
                ? CurrentCertificate.ServiceOrderNumber
                : CurrentCertificate.Customer.OrderNumber;

            // Specification customer data is mapped after the customer record, so any member this
            // mapping sets overwrites the value loaded above.
            if (CurrentCertificate.Specification.ShouldUse)
            {
                if (CurrentCertificate.Specification?.CustomerData != null)
                    _mapper.Map(CurrentCertificate.Specification?.CustomerData, this);
            }

            // If the Model Number is not one of our accepted Models, Do not allow
            // to move forward
            IsModelValid = CurrentCertificate.CertificateSettings.SpecificCertificateAllowableModels.Any(x => x.IsModelNameMatch(CurrentCertificate.Device.Model)) &&
                           PCCSettings.IsModelTypeEnabled(CurrentCertificate.Device.ModelType) &&
                           PCCSettings.IsManufacturerEnabled(CurrentCertificate.Device.Manufacturer);

            // A certificate that already has an id keeps it, so the counter is read and advanced
            // only once per certificate.
            if (CurrentCertificate.CertificateId != null)
                return;

            var dsmUser = _dsmUtilities.GetDsmUserName();
            var counter = _certificateCounterAccess.GetCertificateCounter();
            // The counter is formatted with at least three digits, so 7 becomes "007" while 1234
            // stays "1234". The date is written as six digits: two each for month, day and year.
            CurrentCertificate.CertificateId = $"{dsmUser}-{counter:000}-{DateTime.Now:MMddyy}-{CurrentCertificate.Code}";
            // The counter is advanced after the id is built, so the next new certificate gets the
            // next number.
            _certificateCounterAccess.IncrementCertificateCounter();
        }

        /// <summary>
        /// This screen adds no child messages.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        protected override void Save()
        {
            // The base save runs before the customer values are mapped back onto the certificate.
            base.Save();

            _mapper.Map(this, CurrentCertificate.Customer);
            // The certificate's service order number and the customer order number both get the
            // edited value, so the two always agree after a save.
            CurrentCertificate.ServiceOrderNumber = CurrentCertificate.Customer.OrderNumber = ServiceOrderNumber;

            // The clone records the state just saved, for later comparison as the previous copy.
            PreviousCopy = (CustomerVM)Clone();
        }
    }
}
