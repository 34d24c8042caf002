using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using FluentValidation;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.XrPv.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.XrPv.XrPvModels;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;

namespace NorreRo.XrPv.ViewModels
{
    /// <summary>
    /// PreTestViewModel Class
    /// </summary>
    public class PreTestViewModel : XrPvBaseViewModel, IXrPvDevice, IXrPvCustomer
    {
        private IDsmUtilitiesWrapper _utilitiesWrapper;

        #region Properties

        private IDsmUtilitiesWrapper UtilitiesWrapper
        {
            get
            {
                // The wrapper is fetched from the proxy on first use and reused after that.
                return _utilitiesWrapper ?? (_utilitiesWrapper = Proxy.Current.Get<IDsmUtilitiesWrapper>());
            }
        }

        private string _contactPerson;
        private string _contactEmail;
        private string _contactPhone;
        private int? _numberOfBeams;
        private string _softwareVersion;
        private string _pcpodSerialNumber;
        private int? _numberOfXRaySets;
        private string _xRaySetASerialNumber;
        private string _xRaySetBSerialNumber;
        private string _detectorASerialNumber;
        private string _detectorBSerialNumber;
        private string _detectorCSerialNumber;
        private string _detectorDSerialNumber;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
		/// <param name="certificate">The certificate. Cannot be null</param>
        /// <param name="screenName">The screen name. Cannot be null or empty</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public PreTestViewModel(IXrPvCertificate certificate, string screenName)
            : base(certificate, screenName)
		{
		    Header = new XrPvCertificateHeaderViewModel(this, screenName);
		    Footer = new XrPvGenericFooterViewModel(this);
		}

        #region IXrPvDevice Implementation

        /// <summary>
        /// Gets or sets the Serial Number
        /// </summary>
        public string SerialNumber { get; set; }
        
        /// <summary>
        /// Gets or sets the Manufacturer Name
        /// </summary>
        public string ManufacturerName { get; set; }

        /// <summary>
        /// Gets or sets the Model
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// Gets or sets the Asset Number
        /// </summary>
        public string AssetNumber { get; set; }

        #endregion

        #region IXrPvCustomer Implementation

        /// <summary>
        /// Gets or sets the Customer Id
        /// </summary>
        public string CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the name of the customer
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        /// Gets or sets the ContactPerson
        /// </summary>
        public string ContactPerson
        {
            get { return _contactPerson; }
            set
            {
                _contactPerson = value;
                RaisePropertyChanged(() => ContactPerson);
            }
        }

        /// <summary>
        /// Gets or sets the ContactEmail
        /// </summary>
        public string ContactEmail
        {
            get { return _contactEmail; }
            set
            {
                _contactEmail = value;
                RaisePropertyChanged(() => ContactEmail);
            }
        }

        /// <summary>
        /// Gets or sets the ContactPhone
        /// </summary>
        public string ContactPhone
        {
            get { return _contactPhone; }
            set
            {
                _contactPhone = value;
                RaisePropertyChanged(() => ContactPhone);
            }
        }

        #endregion

        #region IXrPvSpecification Implementation

        /// <summary>
        /// Gets or sets the _numberOfBeams
        /// </summary>
        public int? NumberOfBeams
        {
            get { return _numberOfBeams; }
            set
            {
                _numberOfBeams = value;
                RaisePropertyChanged(() => NumberOfBeams);
            }
        }

        /// <summary>
        /// Returns the various device beam options
        /// </summary>
        public List<int> NumberOfBeamsOptions
        {
            get
            {
                // A new list is built on each read.
                return new List<int>{1,2,3,4};
            }
        }

        /// <summary>
        /// Gets or sets the _softwareVersion
        /// </summary>
        public string SoftwareVersion
        {
            get { return _softwareVersion; }
            set
            {
                _softwareVersion = value;
                RaisePropertyChanged(() => SoftwareVersion);
            }
        }

        /// <summary>
        /// Gets or sets the _pcpodSerialNumber
        /// </summary>
        public string PCPODSerialNumber
        {
            get { return _pcpodSerialNumber; }
            set
            {
                _pcpodSerialNumber = value;
                RaisePropertyChanged(() => PCPODSerialNumber);
            }
        }

        /// <summary>
        /// Gets or sets the NumberOfXRaySets
        /// </summary>
        public int? NumberOfXRaySets
        {
            get { return _numberOfXRaySets; }
            set
            {
                _numberOfXRaySets = value;
                RaisePropertyChanged(() => NumberOfXRaySets);
                // Raised as well so the set B field refreshes when the set count changes, since
                // its check depends on that count.
                RaisePropertyChanged(() => XRaySetBSerialNumber);
            }
        }

        /// <summary>
        /// Returns the various number of X-Ray options
        /// </summary>
        public List<int> NumberOfXRaySetsOptions
        {
            get
            {
                return new List<int> { 1, 2 };
            }
        }

        /// <summary>
        /// Gets or sets the XRaySetASerialNumber
        /// </summary>
        public string XRaySetASerialNumber
        {
            get { return _xRaySetASerialNumber; }
            set
            {
                _xRaySetASerialNumber = value;
                RaisePropertyChanged(() => XRaySetASerialNumber);
            }
        }

        /// <summary>
        /// Gets or sets the XRaySetBSerialNumber
        /// </summary>
        public string XRaySetBSerialNumber
        {
            get { return _xRaySetBSerialNumber; }
            set
            {
                _xRaySetBSerialNumber = value;
                RaisePropertyChanged(() => XRaySetBSerialNumber);
            }
        }

        /// <summary>
        /// Gets or sets the DetectorASerialNumber
        /// </summary>
        public string DetectorASerialNumber
        {
            get { return _detectorASerialNumber; }
            set
            {
                _detectorASerialNumber = value;
                RaisePropertyChanged(() => DetectorASerialNumber);
            }
        }

        /// <summary>
        /// Gets or sets the DetectorBSerialNumber
        /// </summary>
        public string DetectorBSerialNumber
        {
            get { return _detectorBSerialNumber; }
            set
            {
                _detectorBSerialNumber = value;
                RaisePropertyChanged(() => DetectorBSerialNumber);
            }
        }

        /// <summary>
        /// Gets or sets the DetectorCSerialNumber
        /// </summary>
        public string DetectorCSerialNumber
        {
            get { return _detectorCSerialNumber; }
            set
            {
                _detectorCSerialNumber = value;
                RaisePropertyChanged(() => DetectorCSerialNumber);
            }
        }

        /// <summary>
        /// Gets or sets the DetectorDSerialNumber
        /// </summary>
        public string DetectorDSerialNumber
        {
            get { return _detectorDSerialNumber; }
            set
            {
                _detectorDSerialNumber = value;
                RaisePropertyChanged(() => DetectorDSerialNumber);
            }
        }


        #endregion

        #region Overrides of BaseViewModel

        /// <summary>
        /// Initializes the view model with the IXrPvCertificate backing.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // With no certificate nothing is loaded and the fields stay empty.
            if(CurrentCertificate == null)
            {
                return;
            }

            SerialNumber = CurrentCertificate.Device.SerialNumber;
            CustomerId = CurrentCertificate.Customer.LocationNumber;
            CustomerName = CurrentCertificate.Customer.Name;
            ManufacturerName = CurrentCertificate.Device.Manufacturer;
            ModelName = CurrentCertificate.Device.Model;
            AssetNumber = CurrentCertificate.Device.AssetNumber;

            // The translation copies the stored device and customer details onto this view model,
            // so it must run before the defaults below, which fill only values still null.
            XrPvDevice.TranslateDeviceData(CurrentCertificate.Device, this);
            XrPvCustomer.TranslateCustomerData(CurrentCertificate.Customer, this);

            // A beam count already taken from the stored device data is kept; the count is looked
            // up from the model name only when none was stored.
            NumberOfBeams = NumberOfBeams ?? Proxy.Current.Factory.CreateProxy<IModelBeamsProcess>().Call(x=>x.GetNumberOfBeams(ModelName));

            // One X-ray set is the default when the stored data gives none.
            NumberOfXRaySets = NumberOfXRaySets ?? 1;
        }

        /// <summary>
        /// Saves the current test run
        /// </summary>
        protected override void Save()
        {
            base.Save();

            // A number is given only once, on the first save; later saves keep the existing number
            // and do not advance the counter.
            if (CurrentCertificate.CertificateId == null)
            {
                string userName = UtilitiesWrapper.GetDsmUserName();
                int counter = CertificateCounterAccess.GetCounter();
                // The number joins the user name, the counter padded to at least three digits, the
                // date as MMddyy and the document type code; for example user "jdoe", counter 7 on
                // 3 March 2016 with code "PV" gives "jdoe-007-030316-PV". Counters above 999 keep
                // all their digits.
                CurrentCertificate.CertificateId = string.Format("{0}-{1:000}-{2:MMddyy}-{3}", userName, counter, DateTime.Now, CurrentCertificate.DocumentTypeCode);
                // The counter is raised only after its current value is used, so the next new
                // certificate gets the following number.
                CertificateCounterAccess.IncrementCounter();
            }

            // The screen values are copied back to the certificate after the number is set, so
            // every save writes the latest entries.
            XrPvDevice.TranslateDeviceData(this, CurrentCertificate.Device);
            XrPvCustomer.TranslateCustomerData(this, CurrentCertificate.Customer);
        }

        /// <summary>
        /// Position 0 does not have parent to update
        /// </summary>
        public override void UpdateParentErrors()
        { }

        /// <summary>
        /// Position 0 does not have parent to update
        /// </summary>
        public override void UpdateParentMessages()
        { }

        /// <summary>
        /// Requests any messages from any of the tests.
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }
        #endregion //Overrides of BaseViewModel
    }

    /// <summary>
    /// PreTestViewModelValidator Class
    /// </summary>
    public class PreTestViewModelValidator : MiraCalBaseValidator<PreTestViewModel>
    {
        public PreTestViewModelValidator()
        {
            // Contact fields may be left empty but have upper length limits.
            RuleFor(x => x.ContactPerson).Length(0, 25).WithMessage(LocalizedMessage("ContactPersonValidation"));

            RuleFor(x => x.ContactEmail).Length(0, 50).WithMessage(LocalizedMessage("ContactEmailValidation"));

            RuleFor(x => x.ContactPhone).Length(0, 20).WithMessage(LocalizedMessage("ContactPhoneValidation"));

            // A beam count must be chosen; the save numbering does not check it.
            RuleFor(x => x.NumberOfBeams).NotNull().WithMessage(LocalizedMessage("NumberOfBeamsValidation"));

            // Software version and PCPOD serial number must hold 1 to 8 and 1 to 25 characters.
            RuleFor(x => x.SoftwareVersion).Length(1, 8).WithMessage(LocalizedMessage("SoftwareVersionValidation"));

            RuleFor(x => x.PCPODSerialNumber).Length(1, 25).WithMessage(LocalizedMessage("PCPODSerialNumberValidation"));

            // Set A and detector A need at least one character, while detectors B to D allow an
            // empty entry, limited to 25 characters.
            RuleFor(x => x.XRaySetASerialNumber).Must(x => x.ContainsNonSpacesAndHasLength(1, 25)).WithMessage(LocalizedMessage("XRaySetASerialNumberValidation"));

            // Set B is checked only when two X-ray sets are chosen; with one set or none its value
            // is not checked.
            RuleFor(x => x.XRaySetBSerialNumber).Must(x => x.ContainsNonSpacesAndHasLength(1, 25)).When(x => x.NumberOfXRaySets.GetValueOrDefault() == 2).WithMessage(LocalizedMessage("XRaySetBSerialNumberValidation"));

            RuleFor(x => x.DetectorASerialNumber).Must(x => x.ContainsNonSpacesAndHasLength(1, 25)).WithMessage(LocalizedMessage("DetectorSerialNumberValidation"));

            RuleFor(x => x.DetectorBSerialNumber).Must(x => x.ContainsNonSpacesAndHasLength(0, 25)).WithMessage(LocalizedMessage("DetectorSerialNumberValidation"));

            RuleFor(x => x.DetectorCSerialNumber).Must(x => x.ContainsNonSpacesAndHasLength(0, 25)).WithMessage(LocalizedMessage("DetectorSerialNumberValidation"));

            RuleFor(x => x.DetectorDSerialNumber).Must(x => x.ContainsNonSpacesAndHasLength(0, 25)).WithMessage(LocalizedMessage("DetectorSerialNumberValidation"));
        }
    }
}
