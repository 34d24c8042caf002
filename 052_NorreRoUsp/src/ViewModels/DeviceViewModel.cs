/*
 * Binds one weighing device's certificate data to a screen: device identity, terminal details, up
 * to four ranges and the customer's building, floor and room. InitializeViewModel copies these
 * from CurrentCertificate into properties and then runs the base initialization. Save writes back
 * the editable values: the single-calibration choice, alternate model name, terminal details, each
 * present range's verification value and the place of calibration. On the first save it also
 * builds the certificate ID. It then stores a clone in PreviousCopy, which HaveChangesBeenMade
 * compares against, while Restore reloads a few fields from the certificate. NumberOfRanges
 * decides which Ranges entries are read or written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.USP.Models;
using System.Linq.Expressions;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using NorreRo.Core.Models;
using PRIRONOR.CastleWindsor.Extensions;
using NorreRo.Core.Common;

namespace NorreRo.Usp.ViewModels
{
    /// <summary>
    /// Screen view model for the device page of a USP certificate; its validation rules are in
    /// DeviceViewModelValidator.
    /// </summary>
    public sealed class DeviceViewModel : UspBaseViewModel
    {
        #region Fields

        /// <summary>
        /// Filled on the first read of UtilitiesWrapper and reused after that.
        /// </summary>
        private IDsmUtilitiesWrapper _utilitiesWrapper;

        private string _assetNumber;
        private string _alternateAssetID;
        private string _terminalAssetNumber;
        private string _terminalModel;
        private string _terminalSerialNumber;
        private bool _range2Enabled;
        private bool _range3Enabled;
        private bool _range4Enabled;
        private int _numberOfRanges;
        private bool _isSingleCalibration;
        private string _building;
        private string _room;
        private string _floor;
        private bool _placeOfCalibrationValid;
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves Header, Footer and the certificate unset; only the other constructor wires them.
        /// </summary>
        public DeviceViewModel()
        {
            
        }

        public DeviceViewModel(IUspCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            // Header and Footer both get this instance; the header also gets the screen name.
            this.Header = new UspGenericHeaderViewModel(this, screenName);
            this.Footer = new UspGenericFooterViewModel(this);
        }

        #endregion

        #region Properties

        #region IDsmUtilitiesWrapper

        public IDsmUtilitiesWrapper UtilitiesWrapper
        {
            get
            {
                // Resolves the wrapper through ProxyAccess on first access only, caching it in the
                // field.
                return _utilitiesWrapper ?? (_utilitiesWrapper = ProxyAccess.Get<IDsmUtilitiesWrapper>());
            }
        }
        #endregion


        /// <summary>
        /// Every device read casts CurrentCertificate.Device to CertificateDevice or
        /// CertificateWeighingDevice, so the certificate must hold a weighing device;
        /// base.InitializeViewModel runs only after all properties are filled.
        /// </summary>
        public override void InitializeViewModel()
        {
            // Drives every range read below: for example 2 loads Ranges[0] and Ranges[1] and
            // leaves the slots for ranges 3 and 4 untouched.
            NumberOfRanges = (int)((CertificateWeighingDevice)CurrentCertificate.Device).NumberOfRanges;
            if (NumberOfRanges == 1)
            {
                IsSingleRange = true;
            }
            // The three flags each compare InstrumentType with one RangeType, so at most one of
            // them is true.
            IsSingleRange = ((CertificateWeighingDevice)CurrentCertificate.Device).InstrumentType == RangeType.SingleRange;
            IsMultipleRange = ((CertificateWeighingDevice)CurrentCertificate.Device).InstrumentType == RangeType.MultiRange;
            IsMultipleInterval = ((CertificateWeighingDevice)CurrentCertificate.Device).InstrumentType == RangeType.MultiInterval;
            // With 3 ranges, Range2Enabled and Range3Enabled are stored as true and Range4Enabled
            // as false.
            Range2Enabled = (NumberOfRanges > 1);
            Range3Enabled = (NumberOfRanges > 2);
            Range4Enabled = (NumberOfRanges > 3);
            SerialNumber = ((CertificateDevice)CurrentCertificate.Device).SerialNumber;
            Manufacturer = ((CertificateDevice)CurrentCertificate.Device).Manufacturer;
            Model = ((CertificateDevice)CurrentCertificate.Device).Model;
            AlternateModelName = ((CertificateDevice)CurrentCertificate.Device).AlternateModelName;
            AssetNumber = ((CertificateDevice)CurrentCertificate.Device).AssetNumber;
            // The specification's terminal value wins when it is non-empty; otherwise the device's
            // own value is used. The next two lines follow the same rule.
            TerminalModel = string.IsNullOrEmpty(CurrentCertificate.Specification.TerminalSpecData.TerminalModel) ? ((CertificateDevice)CurrentCertificate.Device).TerminalModel : CurrentCertificate.Specification.TerminalSpecData.TerminalModel;
            TerminalAssetNumber = string.IsNullOrEmpty(CurrentCertificate.Specification.TerminalSpecData.TerminalAssetNumber) ? ((CertificateDevice)CurrentCertificate.Device).TerminalAssetNumber : CurrentCertificate.Specification.TerminalSpecData.TerminalAssetNumber;
            TerminalSerialNumber = string.IsNullOrEmpty(CurrentCertificate.Specification.TerminalSpecData.TerminalSerialNumber) ? ((CertificateDevice)CurrentCertificate.Device).TerminalSerialNumber : CurrentCertificate.Specification.TerminalSpecData.TerminalSerialNumber;
            Class = ((CertificateWeighingDevice)CurrentCertificate.Device).Class;
            UnitOfMeasure = ((CertificateWeighingDevice)CurrentCertificate.Device).UnitOfMeasure;
            AlternateAssetID = ((CertificateDevice)CurrentCertificate.Device).AlternateAssetID;

            // The first range is read without a check, so the device must have at least one entry
            // in Ranges.
            Range range = ((CertificateWeighingDevice)CurrentCertificate.Device).Ranges[0];
            Capacity1 = (double)range.MaxCapacity;
            D1 = (double)range.Readability;
            E1 = range.Verification;

            // Later entries are indexed only when NumberOfRanges covers them, so Ranges can be
            // shorter for fewer ranges; unread slots keep their current values.
            range = NumberOfRanges > 1 ? ((CertificateWeighingDevice)CurrentCertificate.Device).Ranges[1] : null;
            if (range != null)
            {
                Capacity2 = range.MaxCapacity;
                D2 = range.Readability;
                E2 = range.Verification;
            }

            range = NumberOfRanges > 2 ? ((CertificateWeighingDevice)CurrentCertificate.Device).Ranges[2] : null;
            if (range != null)
            {
                Capacity3 = range.MaxCapacity;
                D3 = range.Readability;
                E3 = range.Verification;
            }
            range = NumberOfRanges > 3 ? ((CertificateWeighingDevice)CurrentCertificate.Device).Ranges[3] : null;
            if (range != null)
            {
                Capacity4 = range.MaxCapacity;
                D4 = range.Readability;
                E4 = range.Verification;
            }



            Building = ((CertificateCustomer)CurrentCertificate.Customer).Building;
            Floor = ((CertificateCustomer)CurrentCertificate.Customer).Floor;
            Room = ((CertificateCustomer)CurrentCertificate.Customer).Room;

            // True when any of building, floor or room is non-empty; DeviceViewModelValidator
            // rejects the screen when it is false. It is computed only here, so the three setters
            // do not update it.
            PlaceOfCalibrationValid = (!string.IsNullOrEmpty(Building) || !string.IsNullOrEmpty(Floor) || !string.IsNullOrEmpty(Room));

            base.InitializeViewModel();
        }

        public string SerialNumber { get; set; }
        
        public string Manufacturer { get; set; }
        
        public string Model { get; set; }
       
        public string AlternateModelName { get; set; }
        
        /// <summary>
        /// This setter and the other notifying setters below raise PropertyChanged on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        public string AssetNumber
        {
            get { return _assetNumber; }
            set
            {
                _assetNumber = value;
                RaisePropertyChanged(() => AssetNumber);
            }
        }

        public string AlternateAssetID 
        {
            get { return _alternateAssetID; }
            set
            {
                _alternateAssetID = value;
                RaisePropertyChanged(() => AlternateAssetID);
            }
        }

        public string TerminalAssetNumber
        {
            get { return _terminalAssetNumber; }
            set
            {
                _terminalAssetNumber = value;
                RaisePropertyChanged(() => TerminalAssetNumber);
            }
        }

        public string TerminalModel
        {
            get { return _terminalModel; }
            set
            {
                _terminalModel = value;
                RaisePropertyChanged(() => TerminalModel);
            }
        }

        public string TerminalSerialNumber
        {
            get { return _terminalSerialNumber; }
            set
            {
                _terminalSerialNumber = value;
                RaisePropertyChanged(() => TerminalSerialNumber);
            }
        }


        /// <summary>
        /// Capacity1 and D1 are non-nullable because range 1 is always loaded; slots 2 to 4 are
        /// nullable and stay null when their range is absent.
        /// </summary>
        public double Capacity1 { get; set; }
        
        public double? Capacity2 { get; set; }
        
        public double? Capacity3 { get; set; }
        
        public double? Capacity4 { get; set; }
        
        public double D1 { get; set; }
        
        public double? D2 { get; set; }
        
        public double? D3 { get; set; }
        
        public double? D4 { get; set; }
        
        /// <summary>
        /// E1 is nullable even though range 1 always exists; Save casts it back to NumberDisplay
        /// for Ranges[0].
        /// </summary>
        public double? E1 { get; set; }
        
        public double? E2 { get; set; }
        
        public double? E3 { get; set; }
        
        public double? E4 { get; set; }
        
        public string Class { get; set; }
        
        public string UnitOfMeasure { get; set; }
        
        public bool IsSingleRange { get; set; }
       
        public bool IsMultipleRange { get; set; }
        
        public bool IsMultipleInterval { get; set; }

        /// <summary>
        /// The getter ANDs the stored flag with IsEditingEnabled, so a read-only screen reports
        /// false even when range 2 exists. Range3Enabled and Range4Enabled work the same way.
        /// </summary>
        public bool Range2Enabled
        {
            get { return _range2Enabled && IsEditingEnabled; }
            set { _range2Enabled = value; }
        }

        public bool Range3Enabled
        {
            get { return _range3Enabled && IsEditingEnabled; }
            set { _range3Enabled = value; }
        }

        public bool Range4Enabled
        {
            get { return _range4Enabled && IsEditingEnabled; }
            set { _range4Enabled = value; }
        }


        public int NumberOfRanges
        {
            get { return _numberOfRanges; }
            set
            {
                _numberOfRanges = value;
                RaisePropertyChanged(() => NumberOfRanges);
            }
        }

        /// <summary>
        /// Not set in InitializeViewModel; Restore loads it from the device and Save writes it
        /// back.
        /// </summary>
        public bool IsSingleCalibration
        {
            get { return _isSingleCalibration; }
            set
            {
                _isSingleCalibration = value;
                RaisePropertyChanged(() => IsSingleCalibration);
            }
        }

        public string Building
        {
            get { return _building; }
            set
            {
                _building = value;
                RaisePropertyChanged(() => Building);
            }
        }

        public string Room
        {
            get { return _room; }
            set
            {
                _room = value;
                RaisePropertyChanged(() => Room);
            }
        }

        public string Floor
        {
            get { return _floor; }
            set
            {
                _floor = value;
                RaisePropertyChanged(() => Floor);
            }
        }

        public bool PlaceOfCalibrationValid
        {
            get { return _placeOfCalibrationValid; }
            set
            {
                _placeOfCalibrationValid = value;
                RaisePropertyChanged(() => PlaceOfCalibrationValid);
            }
        }


        #endregion

        /// <summary>
        /// Both option fields follow IsSingleCalibration: true gives LESS_THAN_FULL and LCA, false
        /// gives FULL and FULL.
        /// </summary>
        protected override void Save()
        {
            //Save the selections into the  certificate
            CurrentCertificate.OptionsPerformed = IsSingleCalibration ? UniqueOption.LESS_THAN_FULL : UniqueOption.FULL;

            ((CertificateWeighingDevice)CurrentCertificate.Device).IsSingleCalibration = IsSingleCalibration;
            CurrentCertificate.CurrentOption = IsSingleCalibration ? Options.LCA : Options.FULL;

            //Alternate
            ((CertificateDevice)CurrentCertificate.Device).AlternateModelName = AlternateModelName;

            //Validators
            ((CertificateDevice)CurrentCertificate.Device).TerminalAssetNumber = TerminalAssetNumber;
            ((CertificateDevice)CurrentCertificate.Device).TerminalModel = TerminalModel;
            ((CertificateDevice)CurrentCertificate.Device).TerminalSerialNumber = TerminalSerialNumber;

            // Only the verification value of each range is written back; capacity and readability
            // stay as they were loaded. The same NumberOfRanges guard as in InitializeViewModel
            // limits which entries are touched.
            Range range = ((CertificateWeighingDevice)CurrentCertificate.Device).Ranges[0];
            range.Verification = (NumberDisplay)E1;
            range = NumberOfRanges > 1 ? ((CertificateWeighingDevice)CurrentCertificate.Device).Ranges[1] : null;
            if (range != null)
            {
                range.Verification = (NumberDisplay)E2;
            }

            range = NumberOfRanges > 2 ? ((CertificateWeighingDevice)CurrentCertificate.Device).Ranges[2] : null;
            if (range != null)
            {
                range.Verification = (NumberDisplay)E3;
            }
            range = NumberOfRanges > 3 ? ((CertificateWeighingDevice)CurrentCertificate.Device).Ranges[3] : null;
            if (range != null)
            {
                range.Verification = (NumberDisplay)E4;
            }

            //Customers
            ((CertificateCustomer)CurrentCertificate.Customer).Building = Building;
            ((CertificateCustomer)CurrentCertificate.Customer).Room = Room;
            ((CertificateCustomer)CurrentCertificate.Customer).Floor = Floor;

            // The ID is built only while CertificateId is null, so later saves keep the first one.
            if (CurrentCertificate.CertificateId == null)
            {
                //when we save, set the certificate ID
                string dsmUserName = UtilitiesWrapper.GetDsmUserName();

                // The counter is read before the ID is built and incremented only afterwards, so
                // the next new certificate gets the following number.
                int counter = CertificateCounterAccess.GetCounter();

                var localization = string.Empty;
                // For example, user name "abc", counter 7 and code "X" give "abc-007-" plus the
                // current date as month, day and two-digit year, then "-X"; localization is empty
                // here.
                CurrentCertificate.CertificateId = $"{dsmUserName}-{counter:000}-{DateTime.Now.ToString("MMddyy")}-{CurrentCertificate.Code}{localization}";
                CertificateCounterAccess.IncrementCounter();
            }
            
            //When saved, take a copy of the properties so that navigation can test for changes
            PreviousCopy = (DeviceViewModel)this.Clone();
        }

        /// <summary>
        /// Puts back the single-calibration choice, alternate model name and terminal details from
        /// the certificate after the base restore (the initialization prefers the specification's
        /// terminal details, which are the last completed certificate's, not this one's).
        /// </summary>
        public override void Restore(Options option)
        {
            base.Restore(option);
            IsSingleCalibration = ((CertificateWeighingDevice)CurrentCertificate.Device).IsSingleCalibration;
            AlternateModelName = ((CertificateDevice)CurrentCertificate.Device).AlternateModelName;
            TerminalModel = ((CertificateDevice)CurrentCertificate.Device).TerminalModel;
            TerminalAssetNumber = ((CertificateDevice)CurrentCertificate.Device).TerminalAssetNumber;
            TerminalSerialNumber = ((CertificateDevice)CurrentCertificate.Device).TerminalSerialNumber;
        }

        /// <summary>
        /// Ors the base result with differences in IsSingleCalibration and E1 to E4. For the
        /// nullable values, null against null counts as equal, while null against a number counts
        /// as a change.
        /// </summary>
        public override bool HaveChangesBeenMade<T>(T copy)
        {
            bool changesMade = base.HaveChangesBeenMade<T>(copy);

            var typedCopy = copy as DeviceViewModel;

            if (typedCopy == null)
            {
                return false;
            }

            changesMade = changesMade || !(IsSingleCalibration == typedCopy.IsSingleCalibration);
            changesMade = changesMade || !(E1 == typedCopy.E1);
            changesMade = changesMade || !(E2 == typedCopy.E2);
            changesMade = changesMade || !(E3 == typedCopy.E3);
            changesMade = changesMade || !(E4 == typedCopy.E4);

            return changesMade;
        }

        /// <summary>
        /// Intentionally empty, as is UpdateParentMessages below.
        /// </summary>
        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }

        /// <summary>
        /// The device screen has no child view models, so it contributes no messages.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }
    }
}
