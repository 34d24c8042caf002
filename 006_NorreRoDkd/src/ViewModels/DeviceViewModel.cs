/*
 * Loads the device section of a calibration certificate into bindable properties, lets the user
 * edit verification intervals, display mode, temperature and calibration settings, and writes them
 * back to the certificate. InitializeViewModel fills the properties from the certificate's Device
 * and Specification, and derives a default temperature coefficient and range from the
 * capacity-to-readability ratio. It also flags whether the device capacity exceeds the largest
 * best measurement capability. Save copies the edited values back, issues the certificate
 * identifier and DKD number from counters on the first save, and keeps a clone in PreviousCopy.
 * Restore reloads the saved values, and HaveChangesBeenMade compares them field by field against a
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using CommonServiceLocator;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TD.Contracts.Counters;

namespace NorreRo.Dkd.ViewModels
{
    /// <summary>
    /// Each verification interval setter (E1 to E4) re-raises the changeover-related notifications,
    /// because changeover availability depends on every range's readability matching its
    /// verification interval.
    /// </summary>
    public sealed class DeviceViewModel : DkdBaseViewModel
    {
        #region Private Members
        private bool _isFocusValid;
        private IMiraCalApp _app;
        private IDsmUtilitiesWrapper _utilities;
        private ITemperatureCoefficientsProcess _temperatureCoefficients;
        private IWeightUnitConversion _unitConversion;
        private ICounterManager _counterManager;
        private bool _isDeviceGreaterThanBestMeasurementCapability;
        private string _assetNumber;
        private string _terminalAssetNumber;
        private string _terminalModel;
        private string _terminalSerialNumber;
        private double? _e1;
        private double? _e2;
        private double? _e3;
        private double? _e4;
        private bool _isNormal;
        private bool _isChangeover;
        private bool _isDryer;
        private string _temperatureUnitOfMeasure;
        private bool _range2Enabled;
        private bool _range3Enabled;
        private bool _range4Enabled;
        private int _numberOfRanges;
        private bool _isSingleCalibration;
        private double _temperatureCoefficient;
        private int _startingTemperature;
        private double _temperatureRange;
        private bool _useHighResolution;
        private double? _highResolutionValue;
        private string _highResolutionStringValue;
        private bool _adjustmentsPerformed;
        private bool _maxNMinusD;
        private ICertificateCounterAccess _certificateAccess;
        /// <summary>
        /// Raises PropertyChanged on every set, but runs validation only when the value actually
        /// changes.
        /// </summary>
        public bool IsFocusValid
        {
            get
            {
                return _isFocusValid;
            }
            set
            {
                bool oldValue = this._isFocusValid;
                this._isFocusValid = value;
                this.RaisePropertyChanged(() => this.IsFocusValid);
                if (oldValue != value)
                {
                    this.ValidateProperty(() => this.IsFocusValid);
                }
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves Header and Footer unset; only the other constructors call InitializeConstructor.
        /// </summary>
        public DeviceViewModel()
        {
        }

        public DeviceViewModel(IDkdCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            this.InitializeConstructor(screenName);
        }

        public DeviceViewModel(IDkdCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
            ILanguageInstance language, string screenName)
            : base(certificate, proxy, navigation, language, screenName)
        {
            this.InitializeConstructor(screenName);
        }
        /// <summary>
        /// Gives the screen a generic header and footer bound to this view model.
        /// </summary>
        private void InitializeConstructor(string screenName)
        {
            this.Header = new DkdGenericHeaderViewModel(this, screenName);
            this.Footer = new DkdGenericFooterViewModel(this);
        }
        #endregion

        #region Service Locator Access
        /// <summary>
        /// Resolved from the service locator on first access and cached in the field, so later
        /// reads reuse the same instance.
        /// </summary>
        public IMiraCalApp App
        {
            get { return this._app ?? (this._app = ServiceLocator.Current.GetInstance<IMiraCalApp>()); }
        }
        public IDsmUtilitiesWrapper Utilities
        {
            get
            {
                // Obtained through ProxyAccess rather than the service locator, lazily and only
                // once.
                return _utilities ?? (_utilities = this.ProxyAccess.Get<IDsmUtilitiesWrapper>());
            }
        }
        private ITemperatureCoefficientsProcess TemperatureCoefficients
        {
            get { return _temperatureCoefficients ?? (_temperatureCoefficients = this.ProxyAccess.Get<ITemperatureCoefficientsProcess>()); }
        }
        private IWeightUnitConversion UnitConversion
        {
            get { return _unitConversion ?? (_unitConversion = this.ProxyAccess.Get<IWeightUnitConversion>()); }
        }
        public ICounterManager CounterManager
        {
            get { return _counterManager ?? (_counterManager = ServiceLocator.Current.GetInstance<ICounterManager>()); }
        }
        public ICertificateCounterAccess CertificateAccess
        {
            get
            {
                return this._certificateAccess ?? (this._certificateAccess = this.ProxyAccess.Get<ICertificateCounterAccess>());
            }
        }
        #endregion
        /// <summary>
        /// Reads the device data into the properties, derives default temperature settings, lets an
        /// active Specification override them, and then calls the base initialization last.
        /// </summary>
        public override void InitializeViewModel()
        {
            this.NumberOfRanges = CurrentCertificate.Device.NumberOfRanges;
            if (this.NumberOfRanges == 1)
            {
                IsSingleRange = true;
            }

            // These three flags come straight from InstrumentType, so the value set from
            // NumberOfRanges just above is replaced here.
            IsSingleRange = CurrentCertificate.Device.InstrumentType == RangeType.SingleRange;
            IsMultipleRange = CurrentCertificate.Device.InstrumentType == RangeType.MultiRange;
            IsMultipleInterval = CurrentCertificate.Device.InstrumentType == RangeType.MultiInterval;
            Range2Enabled = NumberOfRanges > 1;
            Range3Enabled = NumberOfRanges > 2;
            Range4Enabled = NumberOfRanges > 3;
            SerialNumber = CurrentCertificate.Device.SerialNumber;
            Manufacturer = CurrentCertificate.Device.Manufacturer;
            Model = CurrentCertificate.Device.Model;
            AlternateModelName = CurrentCertificate.Device.AlternateModelName;
            AssetNumber = CurrentCertificate.Device.AssetNumber;
            AlternateAssetID = CurrentCertificate.Device.AlternateAssetID;
            TerminalModel = CurrentCertificate.Device.TerminalModel;
            TerminalAssetNumber = CurrentCertificate.Device.TerminalAssetNumber;
            TerminalSerialNumber = CurrentCertificate.Device.TerminalSerialNumber;
            Class = CurrentCertificate.Device.Class;
            UnitOfMeasure = CurrentCertificate.Device.UnitOfMeasure;
            TemperatureUnitOfMeasure = "°C";
            StartingTemperature = 20;

            // Requires Ranges to hold at least one entry, and at least NumberOfRanges entries;
            // ranges beyond the count keep their null capacity, readability and interval.
            var range = CurrentCertificate.Device.Ranges[0];

            this.Capacity1 = (double)range.MaxCapacity;
            this.D1 = (double)range.Readability;
            this.E1 = (double?)range.Verification;

            // Ranges 2 to 4 are read only while their index is below NumberOfRanges; for example,
            // with 2 ranges, Ranges[0] and Ranges[1] are read and Capacity3, D3, E3 and the fourth
            // set stay null.
            if (this.NumberOfRanges > 1)
            {
                range = CurrentCertificate.Device.Ranges[1];

                this.Capacity2 = (double?)range.MaxCapacity;
                this.D2 = (double?)range.Readability;
                this.E2 = (double?)range.Verification;
            }
            if (this.NumberOfRanges > 2)
            {
                range = CurrentCertificate.Device.Ranges[2];

                this.Capacity3 = (double?)range.MaxCapacity;
                this.D3 = (double?)range.Readability;
                this.E3 = (double?)range.Verification;
            }
            if (this.NumberOfRanges > 3)
            {
                range = CurrentCertificate.Device.Ranges[3];

                this.Capacity4 = (double?)range.MaxCapacity;
                this.D4 = (double?)range.Readability;
                this.E4 = (double?)range.Verification;
            }

            // Normal is the default display mode; only an active Specification below can switch to
            // changeover or high resolution.
            IsNormal = true;
            // A device counts as a dryer whenever it carries at least one temperature entry; a
            // null list counts as none.
            IsDryer = CurrentCertificate.Device.Temperatures != null && CurrentCertificate.Device.Temperatures.Count > 0;
            // The coefficient stays 0 unless a device with IsGodot set supplies a sensitivity
            // drift; a 0 here falls back to the looked-up coefficient below.
            double maxRange = CurrentCertificate.Device.GetMaxCapacity(0);
            double readability = CurrentCertificate.Device.GetReadability(maxRange);
            double coeficcient = 0D;

            if (CurrentCertificate.Device.IsGodot)
            {
                //set calculated ppm correctly for custom units of measure
                if (CurrentCertificate.Device.SensitivitySettings != null)
                {
                    string sensitivityUom = CurrentCertificate.Device.SensitivitySettings.SensitivityDriftUnitOfMeasure;
                    // A null unit, or "ppm/°C" in any letter case, takes the drift value as it is,
                    // rounded to the nearest 0.1.
                    if (sensitivityUom == null || sensitivityUom.Equals("ppm/°C", StringComparison.InvariantCultureIgnoreCase))
                    {
                        coeficcient = CurrentCertificate.Device.SensitivitySettings.SensitivityDrift.Actual.GetValueOrDefault().RoundToNearest(0.1);
                    }
                    else
                    {
                        // Any other drift unit is multiplied by 10000 before rounding to the
                        // nearest 0.1.
                        coeficcient = (CurrentCertificate.Device.SensitivitySettings.SensitivityDrift.Actual.GetValueOrDefault() * 10000).RoundToNearest(0.1);
                    }
                }
            }

            // The lookup key is the capacity divided by readability, for example 200 / 0.0001 =
            // 2,000,000; a readability of about zero uses 0 instead of dividing by zero.
            var tc = TemperatureCoefficients.GetMultiplier(readability.AlmostEqual(0) ? 0D : maxRange / readability);
            // A drift of about zero, or none at all, takes the looked-up coefficient, rounded to
            // 0.1; the suggested range is used in every case.
            if (coeficcient.AlmostEqual(0))
            {
                coeficcient = tc.Coefficient.RoundToNearest(0.1);
            }

            this.TemperatureCoefficient = coeficcient;
            this.TemperatureRange = tc.SuggestedRange;

            // When the Specification applies, its display mode, high-resolution value,
            // max-n-minus-d choice and temperature coefficient replace the values derived above.
            if (CurrentCertificate.Specification.ShouldUse)
            {
                MaxNMinusD = CurrentCertificate.Specification.UseMaxNMinusD;
                IsChangeover = CurrentCertificate.Specification.DisplayMode == DisplayMode.Changeover;
                IsNormal = CurrentCertificate.Specification.DisplayMode == DisplayMode.Normal;
                UseHighResolution = CurrentCertificate.Specification.DisplayMode == DisplayMode.HighResolution;
                HighResolutionValue = CurrentCertificate.Specification.HighResolutionValue;
                TemperatureCoefficient = CurrentCertificate.Specification.TemperatureCoefficient;
            }

            // Refreshes the changeover-related bindings now that D and E values and the display
            // mode are set.
            this.CanChangeoverBeUsedCheck();

            this.CheckDeviceGreaterThanMestMeasurementCapability();

            base.InitializeViewModel();
        }


        /// <summary>
        /// Resets the flag first, so it ends up false whenever the service returns no capabilities.
        /// </summary>
        private void CheckDeviceGreaterThanMestMeasurementCapability()
        {
            IsDeviceGreaterThanBestMeasurementCapability = false;

            var arm = ServiceLocator.Current.GetInstance<IArmService>();
            var bmcs = arm.GetAllBestMeasurementCapabilitys();

            // Only the largest Maximum over all capabilities is used; it is treated as milligrams
            // and converted into the device unit before the comparison.
            if (bmcs.Length > 0)
            {
                double largestRange = (double)bmcs.Max(x => x.Maximum);
                double rangeInCurrentUom = this.UnitConversion.Convert(largestRange, WeightUnit.mg, this.UnitOfMeasure);
                // For example, a largest capability of 5,000,000 mg in a gram device gives 5000; a
                // device with a maximum capacity of 6000 then sets the flag to true.
                IsDeviceGreaterThanBestMeasurementCapability = rangeInCurrentUom < CurrentCertificate.Device.GetMaxCapacity(0); 
            } 
        }


        /// <summary>
        /// Bindable flag, set by CheckDeviceGreaterThanMestMeasurementCapability during
        /// initialization.
        /// </summary>
        public bool IsDeviceGreaterThanBestMeasurementCapability
        {
            get { return _isDeviceGreaterThanBestMeasurementCapability; }
            set
            {
                _isDeviceGreaterThanBestMeasurementCapability = value;
                this.RaisePropertyChanged(() => this.IsDeviceGreaterThanBestMeasurementCapability);
            }
        }

        public string SerialNumber { get; set; }

        public string Manufacturer { get; set; }

        public string Model { get; set; }

        public string AlternateModelName { get; set; }

        public string AlternateAssetID { get; set; }

        public string AssetNumber
        {
            get
            {
                return this._assetNumber;
            }
            set
            {
                this._assetNumber = value;
                this.RaisePropertyChanged(() => this.AssetNumber);
            }
        }

        public string TerminalAssetNumber
        {
            get
            {
                return this._terminalAssetNumber;
            }
            set
            {
                this._terminalAssetNumber = value;
                this.RaisePropertyChanged(() => this.TerminalAssetNumber);
            }
        }

        public string TerminalModel
        {
            get
            {
                return this._terminalModel;
            }
            set
            {
                this._terminalModel = value;
                this.RaisePropertyChanged(() => this.TerminalModel);
            }
        }

        public string TerminalSerialNumber
        {
            get
            {
                return this._terminalSerialNumber;
            }
            set
            {
                this._terminalSerialNumber = value;
                this.RaisePropertyChanged(() => this.TerminalSerialNumber);
            }
        }

        public double Capacity1 { get; set; }

        public double? Capacity2 { get; set; }

        public double? Capacity3 { get; set; }

        public double? Capacity4 { get; set; }

        public double D1 { get; set; }

        public double? D2 { get; set; }

        public double? D3 { get; set; }

        public double? D4 { get; set; }

        /// <summary>
        /// Setting any verification interval can make changeover available or unavailable, so each
        /// setter refreshes those bindings through CanChangeoverBeUsedCheck.
        /// </summary>
        public double? E1
        {
            get
            {
                return this._e1;
            }
            set
            {
                this._e1 = value;
                this.RaisePropertyChanged(() => this.E1);
                this.CanChangeoverBeUsedCheck();
            }
        }

        public double? E2
        {
            get
            {
                return this._e2;
            }
            set
            {
                this._e2 = value;
                this.RaisePropertyChanged(() => this.E2);
                this.CanChangeoverBeUsedCheck();
            }
        }

        public double? E3
        {
            get
            {
                return this._e3;
            }
            set
            {
                this._e3 = value;
                this.RaisePropertyChanged(() => this.E3);
                this.CanChangeoverBeUsedCheck();
            }
        }

        public double? E4
        {
            get
            {
                return this._e4;
            }
            set
            {
                this._e4 = value;
                this.RaisePropertyChanged(() => this.E4);
                this.CanChangeoverBeUsedCheck();
            }
        }

        public string Class { get; set; }

        public string UnitOfMeasure { get; set; }

        public bool IsSingleRange { get; set; }

        public bool IsMultipleRange { get; set; }

        public bool IsMultipleInterval { get; set; }

        /// <summary>
        /// The setter also raises UseHighResolution and IsChangeover, so views showing the three
        /// display mode options refresh together.
        /// </summary>
        public bool IsNormal
        {
            get
            {
                return this._isNormal;
            }
            set
            {
                this._isNormal = value;
                this.RaisePropertyChanged(() => this.UseHighResolution);
                this.RaisePropertyChanged(() => this.IsChangeover);
                this.RaisePropertyChanged(() => this.IsNormal);
            }
        }

        /// <summary>
        /// All the Is...Enabled getters below combine IsEditingEnabled with certificate state; most
        /// of them also lock their field on a resumed worksheet.
        /// </summary>
        public bool IsDisplayModeEnabled
        {
            get
            {
                return this.IsEditingEnabled &&
                       !base.CurrentCertificate.IsResumedWorksheet;
            }
        }

        /// <summary>
        /// Only offered for a device with more than one range, and not while high resolution is
        /// selected; UseHighResolution raises this property when it changes.
        /// </summary>
        public bool IsMaxNMinusDEnabled
        {
            get
            {
                return this.IsEditingEnabled &&
                       CurrentCertificate.Device.NumberOfRanges > 1 &&
                       !this.UseHighResolution &&
                       !base.CurrentCertificate.IsResumedWorksheet;
            }
        }

        public bool IsChangeoverEnabled
        {
            get
            {
                return this.CanChangeoverBeUsed &&
                       this.IsEditingEnabled &&
                       !base.CurrentCertificate.IsResumedWorksheet;
            }
        }

        /// <summary>
        /// Raises the four display-mode properties that depend on the D and E values, without
        /// changing any stored value.
        /// </summary>
        public void CanChangeoverBeUsedCheck()
        {
            this.RaisePropertyChanged(() => this.IsChangeoverEnabled);
            this.RaisePropertyChanged(() => this.IsChangeover);
            this.RaisePropertyChanged(() => this.IsNormal);
            this.RaisePropertyChanged(() => this.UseHighResolution);
        }

        /// <summary>
        /// True only when each readability equals its verification interval, with nulls equal to
        /// nulls; for example, a single range with D1 = 0.1 and E1 = 0.1 qualifies, while a null E1
        /// or E1 = 1 does not.
        /// </summary>
        bool CanChangeoverBeUsed
        {
            get
            {
                return (this.D1 == this.E1 &&
                        this.D2 == this.E2 &&
                        this.D3 == this.E3 &&
                        this.D4 == this.E4);
            }
        }

        /// <summary>
        /// The getter also requires CanChangeoverBeUsed, so a stored true reads as false once the D
        /// and E values stop matching.
        /// </summary>
        public bool IsChangeover
        {
            get
            {
                return this._isChangeover &&
                    this.CanChangeoverBeUsed;
            }
            set
            {
                this._isChangeover = value;
                this.RaisePropertyChanged(() => this.UseHighResolution);
                this.RaisePropertyChanged(() => this.IsChangeover);
                this.RaisePropertyChanged(() => this.IsNormal);
            }
        }

        public bool IsDryer
        {
            get
            {
                return _isDryer;
            }
            set
            {
                _isDryer = value;
                this.RaisePropertyChanged(() => this.IsDryer);
            }
        }

        public string TemperatureUnitOfMeasure
        {
            get
            {
                return _temperatureUnitOfMeasure;
            }
            set
            {
                _temperatureUnitOfMeasure = value;
                this.RaisePropertyChanged(() => this.TemperatureUnitOfMeasure);
            }
        }

        /// <summary>
        /// Range 1 always exists, so it depends only on editing state and the resumed-worksheet
        /// check.
        /// </summary>
        public bool Range1Enabled
        {
            get
            {
                return this.IsEditingEnabled &&
                       !base.CurrentCertificate.IsResumedWorksheet;
            }
        }

        /// <summary>
        /// The stored flag comes from NumberOfRanges in InitializeViewModel; the setter raises no
        /// notification.
        /// </summary>
        public bool Range2Enabled
        {
            get
            {
                return this._range2Enabled &&
                       this.IsEditingEnabled &&
                       !base.CurrentCertificate.IsResumedWorksheet;
            }
            set
            {
                this._range2Enabled = value;
            }
        }

        public bool Range3Enabled
        {
            get
            {
                return this._range3Enabled &&
                       this.IsEditingEnabled &&
                       !base.CurrentCertificate.IsResumedWorksheet;
            }
            set
            {
                this._range3Enabled = value;
            }
        }

        public bool Range4Enabled
        {
            get
            {
                return this._range4Enabled &&
                       this.IsEditingEnabled &&
                       !base.CurrentCertificate.IsResumedWorksheet;
            }
            set
            {
                this._range4Enabled = value;
            }
        }

        public int NumberOfRanges
        {
            get
            {
                return _numberOfRanges;
            }
            set
            {
                _numberOfRanges = value;
                this.RaisePropertyChanged(() => this.NumberOfRanges);
            }
        }

        public bool IsSingleCalibration
        {
            get
            {
                return _isSingleCalibration;
            }
            set
            {
                _isSingleCalibration = value;
                this.RaisePropertyChanged(() => this.IsSingleCalibration);
            }
        }

        /// <summary>
        /// The value is stored after RoundTo(1), so both the getter and the comparisons in
        /// HaveChangesBeenMade see the rounded value.
        /// </summary>
        public double TemperatureCoefficient
        {
            get
            {
                return _temperatureCoefficient;
            }
            set
            {
                _temperatureCoefficient = value.RoundTo(1);
                this.RaisePropertyChanged(() => this.TemperatureCoefficient);
            }
        }

        /// <summary>
        /// The coefficient bounds are 0 to 100, starting temperature -50 to 99 and temperature
        /// range 0 to 99; these are constants exposed for binding.
        /// </summary>
        public int MinTemperatureCoefficient
        {
            get
            {
                return 0;
            }
        }

        public int MaxTemperatureCoefficient
        {
            get
            {
                return 100;
            }
        }

        public int StartingTemperature
        {
            get
            {
                return _startingTemperature;
            }
            set
            {
                _startingTemperature = value;
                this.RaisePropertyChanged(() => this.StartingTemperature);
            }
        }

        public int MinTemperature
        {
            get
            {
                return -50;
            }
        }

        public int MaxTemperature
        {
            get
            {
                return 99;
            }
        }

        public double TemperatureRange
        {
            get
            {
                return _temperatureRange;
            }
            set
            {
                _temperatureRange = value;
                this.RaisePropertyChanged(() => this.TemperatureRange);
            }
        }

        public int MinTemperatureRange
        {
            get
            {
                return 0;
            }
        }

        public int MaxTemperatureRange
        {
            get
            {
                return 99;
            }
        }

        /// <summary>
        /// Clearing the flag also clears HighResolutionValue, and every dependent display-mode and
        /// enabled property is refreshed.
        /// </summary>
        public bool UseHighResolution
        {
            get
            {
                return _useHighResolution;
            }
            set
            {
                _useHighResolution = value;
                if (!_useHighResolution)
                {
                    HighResolutionValue = null;
                }

                this.RaisePropertyChanged(() => this.UseHighResolution);
                this.RaisePropertyChanged(() => this.IsChangeover);
                this.RaisePropertyChanged(() => this.IsNormal);
                this.RaisePropertyChanged(() => this.UseHighResolution);
                this.RaisePropertyChanged(() => this.HighResolutionValue);
                this.RaisePropertyChanged(() => this.HighResolutionStringValue);
                this.RaisePropertyChanged(() => this.IsMaxNMinusDEnabled);
                this.RaisePropertyChanged(() => this.IsUseHighResolutionEnabled);
            }
        }

        /// <summary>
        /// Unlike most other enabled getters, this checks IsWorksheet rather than
        /// IsResumedWorksheet.
        /// </summary>
        public bool IsSingleCalibrationEnabled
        {
            get
            {
                return this.IsEditingEnabled && !base.CurrentCertificate.IsWorksheet;
            }
        }

        /// <summary>
        /// Tied to UseHighResolution itself rather than to IsEditingEnabled.
        /// </summary>
        public bool IsUseHighResolutionEnabled
        {
            get
            {
                return this.UseHighResolution && !base.CurrentCertificate.IsResumedWorksheet;
            }
        }

        public bool IsDryerEnabled
        {
            get { return this.IsEditingEnabled && !base.CurrentCertificate.IsResumedWorksheet; }
        }

        public bool IsAdjustmentsPerformedEnabled
        {
            get { return this.IsEditingEnabled; }
        }

        public bool IsTemperatureRangeEnabled
        {
            get { return this.IsEditingEnabled; }
        }

        public bool IsStartingTemperatureEnabled
        {
            get { return this.IsEditingEnabled; }
        }

        public bool IsTemperatureCoefficientEnabled
        {
            get { return this.IsEditingEnabled && !base.CurrentCertificate.IsResumedWorksheet; }
        }

        /// <summary>
        /// Setting the number refreshes the string binding too, but does not write anything into
        /// the string field.
        /// </summary>
        public double? HighResolutionValue
        {
            get
            {
                return _highResolutionValue;
            }
            set
            {
                _highResolutionValue = value;
                this.RaisePropertyChanged(() => this.HighResolutionValue);
                this.RaisePropertyChanged(() => this.HighResolutionStringValue);
            }
        }

        /// <summary>
        /// The raw text is kept as typed, and the numeric value follows it: for example, "0.5"
        /// gives 0.5, while blank or unparsable text such as "abc" gives null.
        /// </summary>
        public string HighResolutionStringValue
        {
            get
            {
                return _highResolutionStringValue;
            }
            set
            {
                _highResolutionStringValue = value;
                double result = 0;
                // double.TryParse uses the current culture's number format.
                if (string.IsNullOrWhiteSpace(value) || !double.TryParse(value, out result))
                {
                    HighResolutionValue = null;
                }
                else
                {
                    HighResolutionValue = result;
                }
            }
        }

        public bool AdjustmentsPerformed
        {
            get
            {
                return _adjustmentsPerformed;
            }
            set
            {
                _adjustmentsPerformed = value;
                this.RaisePropertyChanged(() => this.AdjustmentsPerformed);
            }
        }

        public bool MaxNMinusD
        {
            get
            {
                return _maxNMinusD;
            }
            set
            {
                _maxNMinusD = value;
                this.RaisePropertyChanged(() => this.MaxNMinusD);
            }
        }


        /// <summary>
        /// Copies the edited values into the certificate, issues the identifiers on the first save
        /// only, and snapshots this view model.
        /// </summary>
        protected override void Save()
        {
            // A single calibration (adjusted before its one test pass) runs as left only; otherwise
            // the calibration starts as found (the decision may add the as-left pass).
            CurrentCertificate.OptionsPerformed =
                this.IsSingleCalibration
                    ? UniqueOption.AsLeftOnly
                    : UniqueOption.AsFoundOnly;

            // A single calibration starts on the as-left option; otherwise the as-found option is
            // current.
            CurrentCertificate.Device.IsSingleCalibration = IsSingleCalibration;
            CurrentCertificate.CurrentOption = (IsSingleCalibration) ? Options.AsLeftOnly : Options.AsFound;
            CurrentCertificate.Device.IsDryer = IsDryer;

            CurrentCertificate.Device.AlternateModelName = this.AlternateModelName;
            CurrentCertificate.Device.TerminalAssetNumber = this.TerminalAssetNumber;
            CurrentCertificate.Device.TerminalModel = this.TerminalModel;
            CurrentCertificate.Device.TerminalSerialNumber = this.TerminalSerialNumber;

            // Writes back only the verification intervals for the configured number of ranges;
            // capacities and readabilities are not written.
            var range = CurrentCertificate.Device.Ranges[0];
            range.Verification = (NumberDisplay)E1;

            if (this.NumberOfRanges > 1)
            {

                range = CurrentCertificate.Device.Ranges[1];
                range.Verification = (NumberDisplay)E2;

            }
            if (this.NumberOfRanges > 2)
            {
                range = CurrentCertificate.Device.Ranges[2];
                range.Verification = (NumberDisplay)E3;
            }
            if (this.NumberOfRanges > 3)
            {
                range = CurrentCertificate.Device.Ranges[3];
                range.Verification = (NumberDisplay)E4;
            }
            CurrentCertificate.Device.IsMaxNMinusD = MaxNMinusD;
            CurrentCertificate.TemperatureCoefficient = TemperatureCoefficient;
            // The starting temperature and adjustments flag go to the as-found fields, or to the
            // as-left fields for a single calibration, and the other side is cleared to null or
            // false.
            if (!IsSingleCalibration)
            {
                CurrentCertificate.AsLeftStartingTemperature = null;
                CurrentCertificate.AsFoundStartingTemperature = StartingTemperature;
                CurrentCertificate.Device.AsLeftAdjustmentsMade = false;
                CurrentCertificate.Device.AsFoundAdjustmentsMade = AdjustmentsPerformed;
            }
            else
            {
                CurrentCertificate.AsFoundStartingTemperature = null;
                CurrentCertificate.AsLeftStartingTemperature = StartingTemperature;
                CurrentCertificate.Device.AsFoundAdjustmentsMade = false;
                CurrentCertificate.Device.AsLeftAdjustmentsMade = AdjustmentsPerformed;
            }
            CurrentCertificate.TemperatureRange = TemperatureRange;


            // Not normal and not high resolution is saved as Changeover, even if IsChangeover
            // reads false.
            CurrentCertificate.SelectedDisplayMode = IsNormal
                ? DisplayMode.Normal
                : UseHighResolution
                ? DisplayMode.HighResolution
                : DisplayMode.Changeover;

            // The high-resolution value is kept only while high resolution is selected; otherwise
            // null is stored.
            CurrentCertificate.Device.HighResolutionValue = (NumberDisplay)(UseHighResolution ? HighResolutionValue : null);

            //update DKD number if not already done
            if (CurrentCertificate.CertificateId == null)
            {
                //first section is DSM username
                string user = this.Utilities.GetDsmUserName();
                // Sample certificates use their own counter, so their numbering runs separately
                // from normal certificates.
                int certificateCounter = CurrentCertificate.IsSample
                    ? CertificateAccess.GetSampleCertificateCounter()
                    : CertificateAccess.GetCertificateCounter();

                string sampleMarker = string.Empty;
                if (CurrentCertificate.IsSample)
                {
                    sampleMarker = "-S";
                }

                // The identifier is user, three-digit counter, today's date as MMddyy, and the
                // certificate code, with "-S" added for samples; for example, user "ab", counter 7
                // and code "K" give "ab-007-<MMddyy>-K".
                this.CurrentCertificate.CertificateId = string.Format("{0}-{1:000}-{2}-{3}{4}", user, certificateCounter, DateTime.Now.ToString("MMddyy"), CurrentCertificate.Code, sampleMarker);

                //section two is next DKD number
                int leasedCounterValue = certificateCounter;
                    // Only non-sample certificates lease a number from the shared counter manager;
                    // samples reuse the sample counter value in the top DKD number.
                    if (!CurrentCertificate.IsSample)
                {
                    // The counter is registered on first use per application name and certificate
                    // code, as a non-global counter ranging from 0 to 999.
                    if (!this.CounterManager.IsCounterRegistered(this.App.AppName, CurrentCertificate.Code, false))
                    {
                        var request = new CounterRegisterRequest
                        {
                            AppName = this.App.AppName,
                            CounterName = CurrentCertificate.Code,
                            IsGlobal = false,
                            MinimumValue = 0,
                            MaximumValue = 999
                        };

                        this.CounterManager.RegisterCounter(request);
                    }

                    // The lease is accepted right after reading its value, so that value is taken
                    // for this certificate.
                    var counterLease = this.CounterManager.LeaseCounter(
                        this.App.AppName,
                        base.CurrentCertificate.Code,
                        false);
                    leasedCounterValue = counterLease.Value;
                    counterLease.Accept();
                }
                // The top part pairs the user with the three-digit leased value; it can therefore
                // differ from the counter used in CertificateId.
                CurrentCertificate.DkdNumberTop = string.Format("{0}-{1:000}", user, leasedCounterValue);

                //section three is month and year
                CurrentCertificate.DkdNumberBottom = string.Format("{0}", DateTime.Now.ToString("yyyy-MM"));
                // The certificate counter is incremented only after it has been used in the
                // identifier, so the next certificate gets the next value.
                if (CurrentCertificate.IsSample)
                {
                    CertificateAccess.IncrementSampleCertificateCounter();
                }
                else
                {
                    CertificateAccess.IncrementCertificateCounter();
                }
            }
            //end update DKD number

            this.PreviousCopy = this.Clone<DeviceViewModel>();
        }


        /// <summary>
        /// Reloads the saved device settings after the base restore, mirroring the fields that Save
        /// writes.
        /// </summary>
        public override void Restore(Options option)
        {
            base.Restore(option);

            this.IsSingleCalibration = CurrentCertificate.Device.IsSingleCalibration;
            this.IsDryer = CurrentCertificate.Device.IsDryer;

            this.AlternateModelName = CurrentCertificate.Device.AlternateModelName;
            this.MaxNMinusD = CurrentCertificate.Device.IsMaxNMinusD;

            // The getter returns the rounded value from the setter, so a restored coefficient
            // compares equal to the saved one.
            this.TemperatureCoefficient = base.CurrentCertificate.TemperatureCoefficient;
            // The starting temperature and adjustments flag are read from the side that Save used;
            // a missing temperature defaults to 20.
            if (!IsSingleCalibration)
            {
                this.StartingTemperature = base.CurrentCertificate.AsFoundStartingTemperature ?? 20;
                this.AdjustmentsPerformed = CurrentCertificate.Device.AsFoundAdjustmentsMade;
            }
            else
            {
                this.StartingTemperature = base.CurrentCertificate.AsLeftStartingTemperature ?? 20;
                this.AdjustmentsPerformed = CurrentCertificate.Device.AsLeftAdjustmentsMade;
            }
            this.TemperatureRange = base.CurrentCertificate.TemperatureRange;
            
            // UseHighResolution set to false clears HighResolutionValue, so the value must be
            // restored after the display flags, as done below.
            this.IsNormal = CurrentCertificate.SelectedDisplayMode == DisplayMode.Normal;
            this.UseHighResolution = CurrentCertificate.SelectedDisplayMode == DisplayMode.HighResolution;
            this.IsChangeover = CurrentCertificate.SelectedDisplayMode == DisplayMode.Changeover;
            // Restored last, because setting UseHighResolution to false just above would otherwise
            // wipe it.
            this.HighResolutionValue = (double?)CurrentCertificate.Device.HighResolutionValue;
        }


        /// <summary>
        /// Adds this view's fields to the base comparison; any single difference makes the result
        /// true.
        /// </summary>
        public override bool HaveChangesBeenMade<T>(T copy)
        {
            bool haveChanged = base.HaveChangesBeenMade(copy);

            var specific = copy as DeviceViewModel;
            if (specific == null)
            {
                return false;
            }

            haveChanged |= !(IsSingleCalibration == specific.IsSingleCalibration);
            haveChanged |= !(IsDryer == specific.IsDryer);
            haveChanged |= !(E1 == specific.E1);
            haveChanged |= !(E2 == specific.E2);
            haveChanged |= !(E3 == specific.E3);
            haveChanged |= !(E4 == specific.E4);
            haveChanged |= !(MaxNMinusD == specific.MaxNMinusD);
            haveChanged |= !(TemperatureCoefficient == specific.TemperatureCoefficient);
            haveChanged |= !(StartingTemperature == specific.StartingTemperature);
            // The temperature range is compared with AlmostEqual, so differences within its
            // tolerance do not count as changes.
            haveChanged |= !TemperatureRange.AlmostEqual(specific.TemperatureRange);
            haveChanged |= !(AdjustmentsPerformed == specific.AdjustmentsPerformed);

            haveChanged |= !(IsNormal == specific.IsNormal);
            haveChanged |= !(UseHighResolution == specific.UseHighResolution);
            haveChanged |= !(IsChangeover == specific.IsChangeover);

            // The high-resolution value counts only while high resolution is selected, matching
            // Save, which stores null otherwise.
            if (this.UseHighResolution)
            {
                haveChanged |= !(HighResolutionValue == specific.HighResolutionValue);
            }

            haveChanged |= !(IsChangeover == specific.IsChangeover);

            return haveChanged;
        }
    }
}
