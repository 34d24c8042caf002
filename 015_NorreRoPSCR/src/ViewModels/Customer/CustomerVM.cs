/*
 * Backs the customer screen of a PSCR certificate. InitializeViewModel copies the certificate's
 * customer data into bindable string properties, overlaid by the specification's customer data
 * when that is in use, and computes IsModelValid from the device. Save writes the properties back,
 * resets the option state and, only on the first save, builds a certificate id from the user name,
 * a counter and the date. A child system-definition view model from the factory is initialized
 * with this one and adds its messages and validity to this screen's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.TypeMapping;
using NorreRo.PSCR.ViewModels.Factories;
using NorreRo.PSCR.LookupFiles;

namespace NorreRo.PSCR.ViewModels.Customer
{
    public class CustomerVM : BaseVM<IPSCRCertificate>
    {
        /// <summary>
        /// Copies values in both directions between the certificate's customer object and this view
        /// model.
        /// </summary>
        private readonly ITypeMapper _mapper;
        private readonly IScreenChildFactory _screenChildFactory;
        /// <summary>
        /// Supplies and advances the running number embedded in new certificate ids.
        /// </summary>
        private readonly ICertificateCounterAccess _certificateCounterAccess;
        private readonly IDsmUtilitiesWrapper _dsmUtilities;
        /// <summary>
        /// The code treats this child as possibly null, so every use goes through a null check.
        /// </summary>
        private BaseVM<IPSCRCertificate> _systemDefinitionVM;
        private string _customerName,
                       _address1,
                       _address2,
                       _address3,
                       _address4,
                       _city,
                       _state,
                       _postalCode,
                       _customerContactName,
                       _customerTitle,
                       _customerPhone,
                       _customerEmail,
                       _serviceOrderNumber,
                       _procedure;
        /// <summary>
        /// Drives the When conditions of the field rules in CustomerVMValidator, so the length and
        /// email rules apply only while this is true.
        /// </summary>
        bool _isModelValid;

        public CustomerVM(IPSCRCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, 
            String screenName, IDateTimeFormatProvider dateTimeFormatProvider, ITypeMapper mapper, 
            IScreenChildFactory screenChildFactory, ICertificateCounterAccess certificateCounterAccess, IDsmUtilitiesWrapper dsmUtilities)
            : base(certificate, proxy, navigation, language, screenName, dateTimeFormatProvider)
        {
            _mapper = mapper;
            _screenChildFactory = screenChildFactory;
            _certificateCounterAccess = certificateCounterAccess;
            _dsmUtilities = dsmUtilities;

            // Each time the base raises OnMovingNext, the specification's VerifyChanges runs
            // against this view model.
            OnMovingNext += () =>
            {
                CurrentCertificate.Specification.VerifyChanges(this);
            };

            Header = new HeaderVM(this, ScreenName);
            Footer = new FooterVM(this);
            // The child is created last and receives this view model as its parent.
            SystemDefinitionVM = _screenChildFactory.CreateSystemDefinition(this);
        }

        public override void InitializeViewModel()
        {
            // Base setup runs first, then the child, then the field values are loaded.
            base.InitializeViewModel();

            SystemDefinitionVM?.InitializeViewModel();
            _mapper.Map(CurrentCertificate.Customer, this);
            // An empty customer order number falls back to the certificate-level one; for example,
            // "" and "SO1" give "SO1", while "A5" and "SO1" give "A5".
            ServiceOrderNumber = string.IsNullOrEmpty(CurrentCertificate.Customer.OrderNumber) ? CurrentCertificate.ServiceOrderNumber : CurrentCertificate.Customer.OrderNumber;
            if (CurrentCertificate.Specification.ShouldUse)
            {
                // This map runs after the customer map, so any property it sets overrides the
                // value just loaded.
                if (CurrentCertificate.Specification?.CustomerData != null)
                {
                    _mapper.Map(CurrentCertificate.Specification?.CustomerData, this);
                }
            }

            // All three checks must pass: the model name must match an entry in the certificate
            // settings' allowable list (an empty list yields false), and the model type and
            // manufacturer must be enabled in PSCRSettings.
            IsModelValid = CurrentCertificate.CertificateSettings.SpecificCertificateAllowableModels.Any(x => x.IsModelNameMatch(CurrentCertificate.Device.Model))
                && PSCRSettings.IsModelTypeEnabled(CurrentCertificate.Device.ModelType)
                && PSCRSettings.IsManufacturerEnabled(CurrentCertificate.Device.Manufacturer);
        }


        /// <summary>
        /// Only the child's messages are passed on; with no child, the result is an empty sequence.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return SystemDefinitionVM?.Messages ?? Enumerable.Empty<Message>(); 
        }

        protected override void Save()
        {
            base.Save();

            // Properties are copied back before the order number is set below, so the final order
            // number comes from ServiceOrderNumber.
            _mapper.Map(this, CurrentCertificate.Customer);
            // Every save restarts the option state: nothing is recorded as performed, and the
            // current option is PSCR.
            CurrentCertificate.OptionsPerformed = UniqueOption.None;
            CurrentCertificate.CurrentOption = Options.PSCR;
            // The chained assignment stores the same value on both the certificate and its
            // customer object.
            CurrentCertificate.ServiceOrderNumber = CurrentCertificate.Customer.OrderNumber = ServiceOrderNumber;
            // An existing id is kept unchanged and the counter is not advanced, so only the first
            // save creates an id.
            if (CurrentCertificate.CertificateId != null)
            {
                return;
            }

            var certificateId = _dsmUtilities.GetDsmUserName();
            var certificateCounter = _certificateCounterAccess.GetCertificateCounter();

            // The counter is padded to at least three digits, and the date is formatted as
            // two-digit month, day and year; user "tech1" with counter 7 gives
            // "tech1-007-<MMddyy>-<Code>", while counter 1234 stays "1234".
            CurrentCertificate.CertificateId = string.Format("{0}-{1:000}-{2:MMddyy}-{3}", certificateId, certificateCounter, DateTime.Now, CurrentCertificate.Code);
            // The counter advances only after its value has been used in the new id.
            _certificateCounterAccess.IncrementCertificateCounter();
        }

        public override bool IsValid
        {
            // Both parts must be valid; a missing child counts as valid.
            get { return base.IsValid && (SystemDefinitionVM?.IsValid ?? true); }
        }


        /// <summary>
        /// Each property below sets its field and raises PropertyChanged only when the new value
        /// differs; strings compare by value, so assigning equal text raises nothing.
        /// </summary>
        public BaseVM<IPSCRCertificate> SystemDefinitionVM
        {
            get { return _systemDefinitionVM; }
            set
            {
                if (_systemDefinitionVM == value)
                {
                    return;
                }

                _systemDefinitionVM = value;
                RaisePropertyChanged(() => SystemDefinitionVM);
            }
        }

        public string CustomerName
        {
            get { return _customerName; }
            set
            {
                if (_customerName == value)
                {
                    return;
                }

                _customerName = value;
                RaisePropertyChanged(() => CustomerName);
            }
        }

        public string Address1
        {
            get { return _address1; }
            set
            {
                if (_address1 == value)
                {
                    return;
                }

                _address1 = value;
                RaisePropertyChanged(() => Address1);
            }
        }

        public string Address2
        {
            get { return _address2; }
            set
            {
                if (_address2 == value)
                {
                    return;
                }

                _address2 = value;
                RaisePropertyChanged(() => Address2);
            }
        }

        public string Address3
        {
            get { return _address3; }
            set
            {
                if (_address3 == value)
                {
                    return;
                }

                _address3 = value;
                RaisePropertyChanged(() => Address3);
            }
        }

        public string Address4
        {
            get { return _address4; }
            set
            {
                if (_address4 == value)
                {
                    return;
                }

                _address4 = value;
                RaisePropertyChanged(() => Address4);
            }
        }

        public string City
        {
            get { return _city; }
            set
            {
                if (_city == value)
                {
                    return;
                }

                _city = value;
                RaisePropertyChanged(() => City);
            }
        }

        public string State
        {
            get { return _state; }
            set
            {
                if (_state == value)
                {
                    return;
                }

                _state = value;
                RaisePropertyChanged(() => State);
            }
        }

        public string PostalCode
        {
            get { return _postalCode; }
            set
            {
                if (_postalCode == value)
                {
                    return;
                }

                _postalCode = value;
                RaisePropertyChanged(() => PostalCode);
            }
        }

        public string CustomerContactName
        {
            get { return _customerContactName; }
            set
            {
                if (_customerContactName == value)
                {
                    return;
                }

                _customerContactName = value;
                RaisePropertyChanged(() => CustomerContactName);
            }
        }

        public string CustomerTitle
        {
            get { return _customerTitle; }
            set
            {
                if (_customerTitle == value)
                {
                    return;
                }

                _customerTitle = value;
                RaisePropertyChanged(() => CustomerTitle);
            }
        }

        public string CustomerPhone
        {
            get { return _customerPhone; }
            set
            {
                if (_customerPhone == value)
                {
                    return;
                }

                _customerPhone = value;
                RaisePropertyChanged(() => CustomerPhone);
            }
        }

        public string CustomerEmail
        {
            get { return _customerEmail; }
            set
            {
                if (_customerEmail == value)
                {
                    return;
                }

                _customerEmail = value;
                RaisePropertyChanged(() => CustomerEmail);
            }
        }

        /// <summary>
        /// InitializeViewModel seeds this value from the customer or certificate order number, and
        /// Save writes it back to both.
        /// </summary>
        public string ServiceOrderNumber
        {
            get { return _serviceOrderNumber; }
            set
            {
                if (_serviceOrderNumber == value)
                {
                    return;
                }

                _serviceOrderNumber = value;
                RaisePropertyChanged(() => ServiceOrderNumber);
            }
        }

        public string Procedure
        {
            get { return _procedure; }
            set
            {
                if (_procedure == value)
                {
                    return;
                }

                _procedure = value;
                RaisePropertyChanged(() => Procedure);
            }
        }

        /// <summary>
        /// Recomputed on every InitializeViewModel call; it is not re-evaluated when the device
        /// changes afterwards.
        /// </summary>
        public Boolean IsModelValid
        {
            get { return _isModelValid; }
            set
            {
                if (_isModelValid == value)
                {
                    return;
                }

                _isModelValid = value;
                RaisePropertyChanged(() => IsModelValid);
            }
        }
    }

}
