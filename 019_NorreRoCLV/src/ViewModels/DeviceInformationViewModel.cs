/*
 * Backs the device-information screen of a certificate. It fills translated pick lists for
 * inspection type, install type, device type, device sub-type and product type code, keeps the
 * chosen items, and copies them to and from CurrentCertificate.Device. InitializeViewModel builds
 * the lists through UpdateTranslationsLocal and gives a new certificate an id. It then applies
 * defaults, specification values and inspection data in that order, each later step overwriting
 * the earlier one. Choosing a device type rebuilds the sub-type list and keeps the sub-type when
 * it is still offered. Save writes the selections back, switches on extra tests for devices other
 * than vehicle scales and stores a clone, and HaveChangesBeenMade compares field by field against
 * a copy of the same type.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Collections.ObjectModel;
using NorreRo.CLV.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;

namespace NorreRo.CLV.ViewModels
{
    /// <summary>
    /// Selections are held as EnumListItem wrappers, so the view shows translated text while the
    /// code compares the underlying enum Value. The lists are rebuilt with new item objects
    /// whenever translations change, so every lookup in this class goes by Value and never by item
    /// reference.
    /// </summary>
    public class DeviceInformationViewModel : CLVBaseViewModel
    {
        /// <summary>
        /// Number of repeatability test points that Save sets when a device type other than
        /// VehicleScales_9 is chosen.
        /// </summary>
        private const int NumberOfNonVehicleRepeatabilityTestPoints = 3;
        /// <summary>
        /// Backing fields for the bound properties; each setter below writes one and raises a
        /// change notification for it.
        /// </summary>
        private string _approvalNumber;
        private EnumListItem<DeviceSubType> _deviceSubType;
        private EnumListItem<DeviceType> _deviceType;
        private string _geoCode;
        private string _indicatorApprovalNumber;
        private string _indicatorModelNumber;
        private string _indicatorSerialNumber;
        private EnumListItem<InstallType> _installType;
        private bool _isFocusValid;
        /// <summary>
        /// This class's own half of the inspection-type lock; the public getter also requires
        /// IsEditingEnabled. It starts true in the full constructor and is cleared by
        /// DisableInspecionType.
        /// </summary>
        private bool _isInspectionTypeEnabled;
        private EnumListItem<ProductTypeCodes> _productTypeCode;
        private string _serialNumber;
        private EnumListItem<TypeOfInspection> _typeOfInspection;
        /// <summary>
        /// Created on the first read of UtilitiesWrapper and reused afterwards.
        /// </summary>
        private IDsmUtilitiesWrapper _utilitiesWrapper;

        /// <summary>
        /// Leaves Header, Footer, SerialNumber and the five pick-list collections unset. Methods
        /// that clear or search those collections would throw NullReferenceException on an instance
        /// built this way.
        /// </summary>
        public DeviceInformationViewModel()
        {
        }

        /// <summary>
        /// Builds the header and footer around this instance, copies the device serial number and
        /// creates the five pick lists empty. They stay empty until InitializeViewModel calls
        /// UpdateTranslationsLocal, so a FirstOrDefault lookup made before then yields null.
        /// </summary>
        public DeviceInformationViewModel(ICLVCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new CLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);

            // SerialNumber is only read here; Save, Restore and HaveChangesBeenMade in this class
            // do not touch it.
            SerialNumber = CurrentCertificate.Device.SerialNumber;

            TypesOfInspection = new ObservableCollection<EnumListItem<TypeOfInspection>>();
            InstallTypes = new ObservableCollection<EnumListItem<InstallType>>();
            DeviceTypes = new ObservableCollection<EnumListItem<DeviceType>>();
            DeviceSubTypes = new ObservableCollection<EnumListItem<DeviceSubType>>();
            ProductTypeCodes = new ObservableCollection<EnumListItem<ProductTypeCodes>>();

            // Written to the field directly, so no change notification is raised during
            // construction.
            _isInspectionTypeEnabled = true;
        }

        /// <summary>
        /// Bound lists of translated choices. UpdateTranslationsLocal and UpdateDeviceSubTypes
        /// clear and refill them in place rather than assigning new collections.
        /// </summary>
        public ObservableCollection<EnumListItem<TypeOfInspection>> TypesOfInspection { get; set; }

        public ObservableCollection<EnumListItem<InstallType>> InstallTypes { get; set; }

        public ObservableCollection<EnumListItem<DeviceType>> DeviceTypes { get; set; }

        public ObservableCollection<EnumListItem<DeviceSubType>> DeviceSubTypes { get; set; }

        public ObservableCollection<EnumListItem<ProductTypeCodes>> ProductTypeCodes { get; set; }

        /// <summary>
        /// Resolved from ProxyAccess on the first read and cached in _utilitiesWrapper, so later
        /// reads return the same object. InitializeViewModel uses it only to get the user name for
        /// a new certificate id.
        /// </summary>
        public IDsmUtilitiesWrapper UtilitiesWrapper
        {
            get
            {
                return _utilitiesWrapper ?? (_utilitiesWrapper = ProxyAccess.Get<IDsmUtilitiesWrapper>());
            }
        }

        /// <summary>
        /// IsGeoCodeVisible is computed from this value, so the setter also announces GeoCode and
        /// IsGeoCodeVisible. Without those extra notifications, bindings to the geo-code field
        /// would not learn that its visibility changed along with the inspection type.
        /// </summary>
        public EnumListItem<TypeOfInspection> TypeOfInspection
        {
            get
            {
                return _typeOfInspection;
            }
            set
            {
                _typeOfInspection = value;
                RaisePropertyChanged(() => TypeOfInspection);
                RaisePropertyChanged(() => GeoCode);
                RaisePropertyChanged(() => IsGeoCodeVisible);
            }
        }

        /// <summary>
        /// Beyond the notification the setter has no side effects. Save reads the value to decide
        /// whether to set PortableUnitNotMeetsReq.
        /// </summary>
        public EnumListItem<InstallType> InstallType
        {
            get
            {
                return _installType;
            }
            set
            {
                _installType = value;
                RaisePropertyChanged(() => InstallType);
            }
        }

        /// <summary>
        /// Setting a non-null device type rebuilds DeviceSubTypes, which may replace or clear
        /// DeviceSubType, so DeviceSubType is announced as well. Setting null leaves the sub-type
        /// list and the selection as they were.
        /// </summary>
        public EnumListItem<DeviceType> DeviceType
        {
            get
            {
                return _deviceType;
            }
            set
            {
                _deviceType = value;
                if (value != null)
                {
                    // Runs before the notifications, so listeners see the new sub-type list and
                    // selection by the time DeviceType is announced.
                    UpdateDeviceSubTypes();
                }
                RaisePropertyChanged(() => DeviceType);
                RaisePropertyChanged(() => DeviceSubType);
            }
        }

        /// <summary>
        /// Stored as given, with no check that the item belongs to the current DeviceSubTypes list.
        /// UpdateDeviceSubTypes is what keeps it in step with DeviceType.
        /// </summary>
        public EnumListItem<DeviceSubType> DeviceSubType
        {
            get
            {
                return _deviceSubType;
            }
            set
            {
                _deviceSubType = value;
                RaisePropertyChanged(() => DeviceSubType);
            }
        }

        public EnumListItem<ProductTypeCodes> ProductTypeCode
        {
            get
            {
                return _productTypeCode;
            }
            set
            {
                _productTypeCode = value;
                RaisePropertyChanged(() => ProductTypeCode);
            }
        }

        /// <summary>
        /// Set once from the device in the constructor; the view may change it, but nothing shown
        /// copies it back to the certificate.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return _serialNumber;
            }
            set
            {
                _serialNumber = value;
                RaisePropertyChanged(() => SerialNumber);
            }
        }

        /// <summary>
        /// While SpecDataUsed is true, a value that differs from Specification.ApprovalNumber
        /// forces the inspection type to InitialField_A2 and locks it through DisableInspecionType.
        /// The test is ordinal string inequality, so a change of letter case, or null against an
        /// empty string, counts as a difference. A value equal to the specification is simply
        /// stored.
        /// </summary>
        public string ApprovalNumber
        {
            get
            {
                return _approvalNumber;
            }
            set
            {
                _approvalNumber = value;

                if (SpecDataUsed)
                {
                    if (CurrentCertificate.Specification.ApprovalNumber != _approvalNumber)
                    {
                        // The lock stays even if the value is later changed back to match. Within
                        // this class, only the constructor and the IsInspectionTypeEnabled setter
                        // set the flag true.
                        DisableInspecionType();
                    }
                }

                RaisePropertyChanged(() => ApprovalNumber);
            }
        }

        /// <summary>
        /// Same specification check as ApprovalNumber, made against
        /// Specification.IndicatorModelNumber.
        /// </summary>
        public string IndicatorModelNumber
        {
            get
            {
                return _indicatorModelNumber;
            }
            set
            {
                _indicatorModelNumber = value;

                if (SpecDataUsed)
                {
                    if (CurrentCertificate.Specification.IndicatorModelNumber != _indicatorModelNumber)
                    {
                        DisableInspecionType();
                    }
                }

                RaisePropertyChanged(() => IndicatorModelNumber);
            }
        }

        /// <summary>
        /// InitializeViewModel sets this true before it assigns the specification values, so those
        /// assignments already run the comparisons in the setters. Because the values are copied
        /// from the specification they match, and the inspection type stays unlocked. No code in
        /// this class sets it back to false.
        /// </summary>
        public bool SpecDataUsed { get; set; }

        /// <summary>
        /// Unlike the other indicator fields, this one is not compared with the specification and
        /// never locks the inspection type.
        /// </summary>
        public string IndicatorSerialNumber
        {
            get
            {
                return _indicatorSerialNumber;
            }
            set
            {
                _indicatorSerialNumber = value;
                RaisePropertyChanged(() => IndicatorSerialNumber);
            }
        }

        /// <summary>
        /// Same specification check as ApprovalNumber, made against
        /// Specification.IndicatorApprovalNumber.
        /// </summary>
        public string IndicatorApprovalNumber
        {
            get
            {
                return _indicatorApprovalNumber;
            }
            set
            {
                _indicatorApprovalNumber = value;

                if (SpecDataUsed)
                {
                    if (CurrentCertificate.Specification.IndicatorApprovalNumber != _indicatorApprovalNumber)
                    {
                        DisableInspecionType();
                    }
                }

                RaisePropertyChanged(() => IndicatorApprovalNumber);
            }
        }  

        /// <summary>
        /// Reads false whenever editing is off, even if the own flag is true. The setter stores
        /// only the own flag, so a read straight after setting true can still give false.
        /// </summary>
        public bool IsInspectionTypeEnabled
        {
            get
            {
                //// IsEditingEnabled is for the case where another operator opens this cert for viewing only
                //// so no one can change it until they click the Edit button at which point it'd be enabled
                return _isInspectionTypeEnabled && IsEditingEnabled;
            }
            set
            {
                _isInspectionTypeEnabled = value;
                RaisePropertyChanged(() => IsInspectionTypeEnabled);
            }
        }

        /// <summary>
        /// Kept and saved whatever the inspection type. IsGeoCodeVisible only governs display, and
        /// a hidden value is still written to Device.GeoCode on Save.
        /// </summary>
        public string GeoCode
        {
            get
            {
                return _geoCode;
            }
            set
            {
                _geoCode = value;
                RaisePropertyChanged(() => GeoCode);
            }
        }

        /// <summary>
        /// A notification is raised on every set, but ValidateProperty runs only when the value
        /// actually changes. For example, setting true twice in a row validates once.
        /// </summary>
        public bool IsFocusValid
        {
            get
            {
                return _isFocusValid;
            }
            set
            {
                var oldValue = _isFocusValid;
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);

                if (oldValue != value)
                {
                    ValidateProperty(() => IsFocusValid);
                }
            }
        }

        /// <summary>
        /// True only for InitialFactory_A1; a null inspection type gives false instead of throwing.
        /// It has no setter and relies on the TypeOfInspection setter to announce changes.
        /// </summary>
        public bool IsGeoCodeVisible
        {
            get
            {
                return TypeOfInspection != null && TypeOfInspection.Value == Models.TypeOfInspection.InitialFactory_A1;
            }
        }

        /// <summary>
        /// Editing is also off once the certificate is marked failed or is flagged to fail to the
        /// results screen, whatever the base value. The setter stores only the base value, so
        /// setting true does not override those two flags.
        /// </summary>
        public override bool IsEditingEnabled
        {
            get
            {
                return base.IsEditingEnabled && !CurrentCertificate.IsCertificateFailed && !CurrentCertificate.FailToResultsScreen;
            }
            set
            {
                base.IsEditingEnabled = value;
            }
        }

        /// <summary>
        /// Saves first, so the current selections are written to CurrentCertificate.Device before
        /// the screen is flagged as failed.
        /// </summary>
        public override void FailScreen()
        {
            Save();
            CurrentCertificate.DeviceInformationFailed = true;
        }

        /// <summary>
        /// Order matters here: the pick lists must be filled before any FirstOrDefault lookup
        /// below, and each later block overwrites what an earlier one chose.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Fills the five lists; until this runs they are empty and every lookup below would
            // return null.
            UpdateTranslationsLocal();

            // Rebuilds the lists again whenever entries in Translations are added, removed or
            // replaced.
            Translations.CollectionChanged += TranslationsCollectionChanged;

            // Only a certificate without an id gets one, so reopening a certificate that already
            // has an id keeps it and does not use up a counter value.
            if (CurrentCertificate.CertificateId == null)
            {
                // Fetched through UtilitiesWrapper, which resolves the wrapper on its first use.
                string user = UtilitiesWrapper.GetDsmUserName();
                int certificateNumber = CertificateCounterAccess.GetCounter();
                // The id joins with hyphens the user name, the counter padded to at least three
                // digits, the local date as month, day and two-digit year, and the certificate
                // code. The last placeholder is filled with an empty string and adds nothing. With
                // counter 7 the second part is 007; a counter of 1234 is written in full.
                string certificateId = string.Format("{0}-{1:000}-{2}-{3}{4}", user, certificateNumber,
                                                     DateTime.Now.ToString("MMddyy"), CurrentCertificate.Code, "");
                CurrentCertificate.CertificateId = certificateId;
                // Incremented only after its current value has been used, so the next new
                // certificate gets the following number.
                CertificateCounterAccess.IncrementCounter();

                ((CLVCertificateHeaderViewModel)Header).CertificateId = CurrentCertificate.CertificateId;

                // Defaults for a new certificate are InitialField_A2 and Permanent; the
                // specification and inspection-data blocks below may replace them.
                TypeOfInspection = TypesOfInspection.FirstOrDefault(x => x.Value == Models.TypeOfInspection.InitialField_A2);
                InstallType = InstallTypes.FirstOrDefault(x => x.Value == Models.InstallType.Permanent);
                CurrentCertificate.VehicleScaleCertificateType = Models.VehicleScaleCertificateTypes.Canada;
            }

            // Specification values take precedence over the new-certificate defaults. SpecDataUsed
            // is set first, so each approval or model number assigned below is compared with the
            // specification. Since the values are copied from it, every comparison matches and the
            // inspection type stays unlocked.
            if (CurrentCertificate.Specification.ShouldUse)
            {
                SpecDataUsed = true;
                // Lookups go by value; a specification value that no list offers gives a null
                // selection.
                TypeOfInspection = TypesOfInspection.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.InspectionType);
                InstallType = InstallTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.InstallType);
                IndicatorApprovalNumber = CurrentCertificate.Specification.IndicatorApprovalNumber;
                IndicatorModelNumber = CurrentCertificate.Specification.IndicatorModelNumber;
                IndicatorSerialNumber = CurrentCertificate.Specification.IndicatorSerialNumber;
                // Setting DeviceType rebuilds the sub-type list before the specification's
                // sub-type is looked up in it, so this order must hold. A sub-type not offered for
                // that device type yields null.
                DeviceType = DeviceTypes.FirstOrDefault(y => y.Value == CurrentCertificate.Specification.DeviceType);
                DeviceSubType = DeviceSubTypes.FirstOrDefault(y => y.Value == CurrentCertificate.Specification.DeviceSubType);
                ProductTypeCode = ProductTypeCodes.FirstOrDefault(y => y.Value == CurrentCertificate.Specification.ProductTypeCode);
                ApprovalNumber = CurrentCertificate.Specification.ApprovalNumber;
            }

            // Inspection data is applied last and overwrites the device type, sub-type, product
            // code, inspection type and install type taken from the specification. Indicator and
            // approval numbers are not part of it, and GeoCode is set only here.
            if (CurrentCertificate.InspectionData.UseInspectionData)
            {
                // Device type again comes before sub-type, for the same reason as in the
                // specification block.
                DeviceType = DeviceTypes.FirstOrDefault(y => y.Value == CurrentCertificate.InspectionData.DeviceType);
                DeviceSubType = DeviceSubTypes.FirstOrDefault(y => y.Value == CurrentCertificate.InspectionData.DeviceSubType);
                ProductTypeCode = ProductTypeCodes.FirstOrDefault(y => y.Value == CurrentCertificate.InspectionData.ProductTypeCode);
                TypeOfInspection = TypesOfInspection.FirstOrDefault(x => x.Value == CurrentCertificate.InspectionData.InspectionType);
                InstallType = InstallTypes.FirstOrDefault(x => x.Value == CurrentCertificate.InspectionData.InstallType);
                GeoCode = CurrentCertificate.InspectionData.GEOCode;
            }
        }

        /// <summary>
        /// Handler for item changes in Translations; it rebuilds every pick list with the new
        /// labels while keeping the selections.
        /// </summary>
        private void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateTranslationsLocal();
        }

        /// <summary>
        /// Runs the base save first, then copies each selection's enum Value into
        /// CurrentCertificate.Device, writing null for an empty selection. Strings are copied as
        /// they are.
        /// </summary>
        protected override void Save()
        {
            base.Save();

            //Device info
            CurrentCertificate.Device.TypeOfInspection = TypeOfInspection != null ? (TypeOfInspection?)TypeOfInspection.Value : null;
            CurrentCertificate.Device.IndicatorSerialNumber = IndicatorSerialNumber;
            CurrentCertificate.Device.IndicatorModelNumber = IndicatorModelNumber;
            CurrentCertificate.Device.IndicatorApprovalNumber = IndicatorApprovalNumber;
            CurrentCertificate.Device.GeoCode = GeoCode;
            // Install type, sub-type, device type and product code follow the same pattern: the
            // item's Value when something is selected, null otherwise.
            CurrentCertificate.Device.InstallType = InstallType != null ? (InstallType?)InstallType.Value : null;
            CurrentCertificate.Device.DeviceSubType = DeviceSubType != null ? (DeviceSubType?)DeviceSubType.Value : null;
            CurrentCertificate.Device.DeviceType = DeviceType != null ? (DeviceType?)DeviceType.Value : null;
            CurrentCertificate.Device.ProductTypeCode = ProductTypeCode != null ? (ProductTypeCodes?)ProductTypeCode.Value : null;
            CurrentCertificate.Device.ApprovalNumber = ApprovalNumber;

            // Sets the flag only for a portable install; choosing another install type later does
            // not clear it here.
            if (InstallType != null && InstallType.Value == NorreRo.CLV.Models.InstallType.Portable)
            {
                CurrentCertificate.DeviceCommentsRun.PortableUnitNotMeetsReq = true;
            }
            // With no device type selected, nothing is changed. Any device other than a vehicle
            // scale turns on these three tests and uses three repeatability points. Turning a test
            // on starts an empty run, so this is done only while one is off or when the screen's
            // values changed (the navigation then resets the later screens too): passed again
            // unchanged, as after a resume, the screen keeps the tests' readings.
            if (DeviceType != null && DeviceType.Value != Models.DeviceType.VehicleScales_9 && (ValuesChanged ||
                !(CurrentCertificate.PerformEccentricity && CurrentCertificate.PerformRepeatability && CurrentCertificate.PerformErrorOfIndicationStrain)))
            {
                CurrentCertificate.PerformEccentricity = true;
                CurrentCertificate.PerformRepeatability = true;
                CurrentCertificate.PerformErrorOfIndicationStrain = true;
                CurrentCertificate.Repeatability.TestPoints = NumberOfNonVehicleRepeatabilityTestPoints;
            }

            // Taken last, so the stored copy matches the values just written to the certificate
            // and the test flags set above.
            PreviousCopy = PRIRONOR.Certificates.Common.Utils.Extensions.Clone(this);
        }

        /// <summary>
        /// Reloads the selections from CurrentCertificate.Device and looks each enum value up in
        /// the lists that are already built. A null value, or one not in its list, gives a null
        /// selection.
        /// </summary>
        public override void Restore(Options option)
        {
            base.Restore(option);
            // The inspection type is restored first. If SpecDataUsed is true and a restored
            // approval, indicator model or indicator approval number below differs from the
            // specification, DisableInspecionType then replaces this choice with InitialField_A2.
            TypeOfInspection = TypesOfInspection.FirstOrDefault(x => x.Value == CurrentCertificate.Device.TypeOfInspection);
            IndicatorSerialNumber = CurrentCertificate.Device.IndicatorSerialNumber;
            IndicatorModelNumber = CurrentCertificate.Device.IndicatorModelNumber;
            IndicatorApprovalNumber = CurrentCertificate.Device.IndicatorApprovalNumber;
            GeoCode = CurrentCertificate.Device.GeoCode;
            InstallType = InstallTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Device.InstallType);
            // DeviceType is restored before DeviceSubType, so the sub-type is looked up in the
            // list rebuilt for the restored device type.
            DeviceType = DeviceTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Device.DeviceType);
            DeviceSubType = DeviceSubTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Device.DeviceSubType);
            ProductTypeCode = ProductTypeCodes.FirstOrDefault(x => x.Value == CurrentCertificate.Device.ProductTypeCode);
            ApprovalNumber = CurrentCertificate.Device.ApprovalNumber;
        }

        /// <summary>
        /// Starts from the base result and ORs in one check per field, so any single difference
        /// makes the result true.
        /// </summary>
        public override bool HaveChangesBeenMade<T>(T copy)
        {
            bool changes = base.HaveChangesBeenMade(copy);

            var previous = copy as DeviceInformationViewModel;
            // A copy of another type returns false, which also discards the base result.
            if (previous == null)
            {
                return false;
            }

            // Enum selections are compared by Value through nullables: null against null is no
            // change, while null against a value is a change.
            changes |= (TypeOfInspection != null ? (TypeOfInspection?)TypeOfInspection.Value : null) != (previous.TypeOfInspection != null ? (TypeOfInspection?)previous.TypeOfInspection.Value : null);
            changes |= IndicatorSerialNumber != previous.IndicatorSerialNumber;
            changes |= IndicatorModelNumber != previous.IndicatorModelNumber;
            changes |= IndicatorApprovalNumber != previous.IndicatorApprovalNumber;
            changes |= GeoCode != previous.GeoCode;
            // Install type counts only when both sides are set. Going from no selection to
            // Portable is not reported, but Portable to Permanent is. ProductTypeCode below
            // follows the same rule.
            changes |= InstallType != null && previous.InstallType != null && InstallType.Value != previous.InstallType.Value;
            changes |= (DeviceType != null ? (DeviceType?)DeviceType.Value : null) != (previous.DeviceType != null ? (DeviceType?)previous.DeviceType.Value : null);
            changes |= (DeviceSubType != null ? (DeviceSubType?)DeviceSubType.Value : null) != (previous.DeviceSubType != null ? (DeviceSubType?)previous.DeviceSubType.Value : null);
            changes |= ProductTypeCode != null && previous.ProductTypeCode != null && ProductTypeCode.Value != previous.ProductTypeCode.Value;
            // Strings are compared ordinally, so null against an empty string counts as a change.
            changes |= ApprovalNumber != previous.ApprovalNumber;
            
            return changes;
        }

        /// <summary>
        /// Runs the base handling first, then rebuilds the lists only when a translation dictionary
        /// is present. Every list entry takes its label from Translations by enum name.
        /// </summary>
        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);
            if (Translations != null)
            {
                UpdateTranslationsLocal();
            }
        }

        /// <summary>
        /// Rebuilds DeviceSubTypes for the current DeviceType and reselects the previous sub-type
        /// by value if the new list offers it.
        /// </summary>
        private void UpdateDeviceSubTypes()
        {
            // Preserve the selected value upon consecutive loadings.
            DeviceSubType? currentDeviceSubType = DeviceSubType != null
                                                      ? (DeviceSubType?)DeviceSubType.Value
                                                      : CurrentCertificate.Device.DeviceSubType;

            // Cleared before the switch, so a null DeviceType, or a device type with no case
            // below, leaves the list empty.
            DeviceSubTypes.Clear();

            if (DeviceType != null)
            {
                // Several scale types share members such as NonAutomatic_10 and Automatic_11, so a
                // selection of those survives a switch between such types. Some codes look alike
                // but are different members: PlatformScales_3 offers MultiDeck_20 while
                // VehicleScales_9 offers NonAutoMultiDeck_20. A switch between those two therefore
                // drops that selection.
                switch (DeviceType.Value)
                {
                    // Six sub-types, none of which appear under any other device type.
                    case Models.DeviceType.ComputingScales_2:

                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.NonAutoComputingCounterScale_10,
                                Translations[Models.DeviceSubType.NonAutoComputingCounterScale_10.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.AutoComputingCounterScale_11,
                                Translations[Models.DeviceSubType.AutoComputingCounterScale_11.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.NonAutoPOS_20,
                                Translations[Models.DeviceSubType.NonAutoPOS_20.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.AutoPOS_21,
                                Translations[Models.DeviceSubType.AutoPOS_21.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.NonAutoPrepack_30,
                                Translations[Models.DeviceSubType.NonAutoPrepack_30.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.AutoPrepack_31,
                                Translations[Models.DeviceSubType.AutoPrepack_31.ToString()]));

                        break;
                    // Five sub-types; only NonAutomatic_10, Automatic_11 and AutoMultiDeck_21 are
                    // shared with other scale types.
                    case Models.DeviceType.PlatformScales_3:

                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.NonAutomatic_10,
                                Translations[Models.DeviceSubType.NonAutomatic_10.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.Automatic_11,
                                Translations[Models.DeviceSubType.Automatic_11.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.PlatformNonAutoClassII_13,
                                Translations[Models.DeviceSubType.PlatformNonAutoClassII_13.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.MultiDeck_20,
                                Translations[Models.DeviceSubType.MultiDeck_20.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.AutoMultiDeck_21,
                                Translations[Models.DeviceSubType.AutoMultiDeck_21.ToString()]));
                        
                        break;
                    case Models.DeviceType.HooperScales_4:

                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.NonAutomatic_10,
                                Translations[Models.DeviceSubType.NonAutomatic_10.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.Automatic_11,
                                Translations[Models.DeviceSubType.Automatic_11.ToString()]));
                    
                        break;
                    case Models.DeviceType.CraneScales_5:

                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.NonAutomatic_10,
                                Translations[Models.DeviceSubType.NonAutomatic_10.ToString()]));

                        break;
                    case Models.DeviceType.ConveyorBeltScales_6:

                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.NonAutomatic_10,
                                Translations[Models.DeviceSubType.NonAutomatic_10.ToString()]));
                    
                        break;
                    case Models.DeviceType.OverheadRailScales_7:

                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.NonAutomatic_10,
                                Translations[Models.DeviceSubType.NonAutomatic_10.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.Automatic_11,
                                Translations[Models.DeviceSubType.Automatic_11.ToString()]));
                    
                        break;
                    // Five sub-types found under no other device type, so switching to or from
                    // this type always drops a selected sub-type.
                    case Models.DeviceType.OnBoardWeighing_8:

                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.Forklift_10,
                                Translations[Models.DeviceSubType.Forklift_10.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.TankHopper_12,
                                Translations[Models.DeviceSubType.TankHopper_12.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.PlatformBunk_14,
                                Translations[Models.DeviceSubType.PlatformBunk_14.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.WasteWeighers_20,
                                Translations[Models.DeviceSubType.WasteWeighers_20.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.FrontEndLoaders_22,
                                Translations[Models.DeviceSubType.FrontEndLoaders_22.ToString()]));
                    
                        break;
                    // Eight sub-types, the longest scale list; it contains all four that
                    // RailwayScales_10 offers.
                    case Models.DeviceType.VehicleScales_9:

                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.NonAutomatic_10,
                                Translations[Models.DeviceSubType.NonAutomatic_10.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.Automatic_11,
                                Translations[Models.DeviceSubType.Automatic_11.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.NonAutoMultiDeck_20,
                                Translations[Models.DeviceSubType.NonAutoMultiDeck_20.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.AutoMultiDeck_21,
                                Translations[Models.DeviceSubType.AutoMultiDeck_21.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.NonAutoSingleDeck_30,
                                Translations[Models.DeviceSubType.NonAutoSingleDeck_30.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.AutoSingleDeck_31,
                                Translations[Models.DeviceSubType.AutoSingleDeck_31.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.NonAutoMultiDeckVS_40,
                                Translations[Models.DeviceSubType.NonAutoMultiDeckVS_40.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.AutoMultiDeckVS_41,
                                Translations[Models.DeviceSubType.AutoMultiDeckVS_41.ToString()]));
                    
                        break;
                    // A subset of the vehicle-scale list, so moving from RailwayScales_10 to
                    // VehicleScales_9 keeps any selected sub-type.
                    case Models.DeviceType.RailwayScales_10:

                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.NonAutomatic_10,
                                Translations[Models.DeviceSubType.NonAutomatic_10.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.Automatic_11,
                                Translations[Models.DeviceSubType.Automatic_11.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.NonAutoMultiDeck_20,
                                Translations[Models.DeviceSubType.NonAutoMultiDeck_20.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.AutoMultiDeck_21,
                                Translations[Models.DeviceSubType.AutoMultiDeck_21.ToString()]));
                        
                        break;
                    // From here on the device types are meters, whose sub-types share no members
                    // with the scale types above.
                    case Models.DeviceType.Dispensers_50:

                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.Retail_10,
                                Translations[Models.DeviceSubType.Retail_10.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.RetailTempComp_11,
                                Translations[Models.DeviceSubType.RetailTempComp_11.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.Blending_20,
                                Translations[Models.DeviceSubType.Blending_20.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.BlendingTempComp_21,
                                Translations[Models.DeviceSubType.BlendingTempComp_21.ToString()]));
                    
                        break;
                    case Models.DeviceType.Refuellers_51:

                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.Refueller_10,
                                Translations[Models.DeviceSubType.Refueller_10.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.RefuellerTempComp_11,
                                Translations[Models.DeviceSubType.RefuellerTempComp_11.ToString()]));
                    
                        break;
                    // Eight sub-types, the longest meter list, with no members shared with other
                    // device types.
                    case Models.DeviceType.BulkMeters_52:

                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.RackMeter_10,
                                Translations[Models.DeviceSubType.RackMeter_10.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.RackMeterTempComp_11,
                                Translations[Models.DeviceSubType.RackMeterTempComp_11.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.RackMeterComplex_12,
                                Translations[Models.DeviceSubType.RackMeterComplex_12.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.RackPressComp_13,
                                Translations[Models.DeviceSubType.RackPressComp_13.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.TruckMountedMeter_20,
                                Translations[Models.DeviceSubType.TruckMountedMeter_20.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.TruckMountedMeterTempComp_21,
                                Translations[Models.DeviceSubType.TruckMountedMeterTempComp_21.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.TruckMountedMeterComplex_22,
                                Translations[Models.DeviceSubType.TruckMountedMeterComplex_22.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.TruckMountedMeterPressComp_23,
                                Translations[Models.DeviceSubType.TruckMountedMeterPressComp_23.ToString()]));
                    
                        break;
                    // Shares Uncompensated_10 and TemperatureCompensated_11 with GravityMeters_55,
                    // and Uncompensated_10 with SlowFlowMeters_54.
                    case Models.DeviceType.MassFlowMeter_53:

                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.Uncompensated_10,
                                Translations[Models.DeviceSubType.Uncompensated_10.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.TemperatureCompensated_11,
                                Translations[Models.DeviceSubType.TemperatureCompensated_11.ToString()]));
                    
                        break;
                    case Models.DeviceType.SlowFlowMeters_54:

                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.Uncompensated_10,
                                Translations[Models.DeviceSubType.Uncompensated_10.ToString()]));
                    
                        break;
                    case Models.DeviceType.GravityMeters_55:

                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.Uncompensated_10,
                                Translations[Models.DeviceSubType.Uncompensated_10.ToString()]));
                        DeviceSubTypes.Add(
                            new EnumListItem<DeviceSubType>(
                                Models.DeviceSubType.TemperatureCompensated_11,
                                Translations[Models.DeviceSubType.TemperatureCompensated_11.ToString()]));
                    
                        break;
                }
            }

            // Reselection runs only when there was something to keep; otherwise DeviceSubType is
            // already null and stays so. A kept value missing from the new list gives null. For
            // example, NonAutomatic_10 selected followed by a change to Dispensers_50 clears the
            // sub-type.
            if (currentDeviceSubType != null)
            {
                DeviceSubType = DeviceSubTypes.FirstOrDefault(x => x.Value == currentDeviceSubType);
            }

        }

        /// <summary>
        /// Rebuilds every pick list with the current translations in this order: inspection type,
        /// product type code, install type, device type and last sub-type, because the sub-type
        /// list depends on the device type. Each selection is captured by value before its list is
        /// cleared and looked up again afterwards, so the chosen option survives a change of
        /// language.
        /// </summary>
        private void UpdateTranslationsLocal()
        {
            // Preserve the selected value upon consecutive loadings.
            TypeOfInspection? currentTypeOfInspection = TypeOfInspection != null
                                                            ? (TypeOfInspection?)TypeOfInspection.Value
                                                            : CurrentCertificate.Device.TypeOfInspection;

            // Eight inspection types; IsGeoCodeVisible is true only for the first,
            // InitialFactory_A1.
            TypesOfInspection.Clear();
            TypesOfInspection.Add(new EnumListItem<TypeOfInspection>(Models.TypeOfInspection.InitialFactory_A1, Translations[Models.TypeOfInspection.InitialFactory_A1.ToString()]));
            TypesOfInspection.Add(new EnumListItem<TypeOfInspection>(Models.TypeOfInspection.InitialField_A2, Translations[Models.TypeOfInspection.InitialField_A2.ToString()]));
            TypesOfInspection.Add(new EnumListItem<TypeOfInspection>(Models.TypeOfInspection.Subsequent_A3, Translations[Models.TypeOfInspection.Subsequent_A3.ToString()]));
            TypesOfInspection.Add(new EnumListItem<TypeOfInspection>(Models.TypeOfInspection.Reeximination_A7, Translations[Models.TypeOfInspection.Reeximination_A7.ToString()]));
            
            TypesOfInspection.Add(new EnumListItem<TypeOfInspection>(Models.TypeOfInspection.Initial_M1, Translations[Models.TypeOfInspection.Initial_M1.ToString()]));
            TypesOfInspection.Add(new EnumListItem<TypeOfInspection>(Models.TypeOfInspection.Initial_M2, Translations[Models.TypeOfInspection.Initial_M2.ToString()]));
            TypesOfInspection.Add(new EnumListItem<TypeOfInspection>(Models.TypeOfInspection.Subsequent_M3, Translations[Models.TypeOfInspection.Subsequent_M3.ToString()]));
            TypesOfInspection.Add(new EnumListItem<TypeOfInspection>(Models.TypeOfInspection.ReExam_M7, Translations[Models.TypeOfInspection.ReExam_M7.ToString()]));

            // When nothing is selected and Device.TypeOfInspection is null, the selection stays
            // null; a kept value not among the eight gives null.
            if (currentTypeOfInspection != null)
            {
                TypeOfInspection = TypesOfInspection.FirstOrDefault(x => x.Value == currentTypeOfInspection);
            }

            // Preserve the selected value upon consecutive loadings.
            ProductTypeCodes? currentProductTypeCode = ProductTypeCode != null
                                                        ? (ProductTypeCodes?)ProductTypeCode.Value
                                                        : CurrentCertificate.Device.ProductTypeCode;

            // Twenty-one product type codes, offered whatever the device type.
            ProductTypeCodes.Clear();
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.Distillates_10,
                    Translations[Models.ProductTypeCodes.Distillates_10.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.Gasoline_11,
                    Translations[Models.ProductTypeCodes.Gasoline_11.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.Aviation_12,
                    Translations[Models.ProductTypeCodes.Aviation_12.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.LubricatingOil_13,
                    Translations[Models.ProductTypeCodes.LubricatingOil_13.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.HeatedProducts_14,
                    Translations[Models.ProductTypeCodes.HeatedProducts_14.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.Coke_15,
                    Translations[Models.ProductTypeCodes.Coke_15.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.Waxes_16,
                    Translations[Models.ProductTypeCodes.Waxes_16.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.DieselExhaustFluid_17,
                    Translations[Models.ProductTypeCodes.DieselExhaustFluid_17.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.Solvents_21,
                    Translations[Models.ProductTypeCodes.Solvents_21.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.Alcohols_22,
                    Translations[Models.ProductTypeCodes.Alcohols_22.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.LiquefieldGas_31,
                    Translations[Models.ProductTypeCodes.LiquefieldGas_31.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.AnhydrousAmmonia_32,
                    Translations[Models.ProductTypeCodes.AnhydrousAmmonia_32.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.Butane_33,
                    Translations[Models.ProductTypeCodes.Butane_33.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.Fertilizers_41,
                    Translations[Models.ProductTypeCodes.Fertilizers_41.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.Herbicides_42,
                    Translations[Models.ProductTypeCodes.Herbicides_42.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.Feeds_43,
                    Translations[Models.ProductTypeCodes.Feeds_43.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.Grain_44,
                    Translations[Models.ProductTypeCodes.Grain_44.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.Water_50,
                    Translations[Models.ProductTypeCodes.Water_50.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.ChemicalProducts_60,
                    Translations[Models.ProductTypeCodes.ChemicalProducts_60.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.Milk_71,
                    Translations[Models.ProductTypeCodes.Milk_71.ToString()]));
            ProductTypeCodes.Add(
                new EnumListItem<ProductTypeCodes>(
                    Models.ProductTypeCodes.FoodOther_79,
                    Translations[Models.ProductTypeCodes.FoodOther_79.ToString()]));

            if (currentProductTypeCode != null)
            {
                ProductTypeCode = ProductTypeCodes.FirstOrDefault(x => x.Value == currentProductTypeCode);
            }

            // Preserve the selected value upon consecutive loadings.
            InstallType? currentInstallType = InstallType != null
                                                  ? (InstallType?)InstallType.Value
                                                  : CurrentCertificate.Device.InstallType;

            // Three install types; Save treats Portable specially.
            InstallTypes.Clear();
            InstallTypes.Add(new EnumListItem<InstallType>(Models.InstallType.Portable, Translations[Models.InstallType.Portable.ToString()]));
            InstallTypes.Add(new EnumListItem<InstallType>(Models.InstallType.Temporary, Translations[Models.InstallType.Temporary.ToString()]));
            InstallTypes.Add(new EnumListItem<InstallType>(Models.InstallType.Permanent, Translations[Models.InstallType.Permanent.ToString()]));

            if (currentInstallType != null)
            {
                InstallType = InstallTypes.FirstOrDefault(x => x.Value == currentInstallType);
            }

            // Preserve the selected value upon consecutive loadings.
            DeviceType? currentDeviceType = DeviceType != null
                                                ? (DeviceType?)DeviceType.Value
                                                : CurrentCertificate.Device.DeviceType;

            // Fifteen device types; in Save only VehicleScales_9 is left out of the extra tests.
            DeviceTypes.Clear();
            DeviceTypes.Add(
                new EnumListItem<Models.DeviceType>(
                    Models.DeviceType.ComputingScales_2,
                    Translations[Models.DeviceType.ComputingScales_2.ToString()]));
            DeviceTypes.Add(
                new EnumListItem<Models.DeviceType>(
                    Models.DeviceType.PlatformScales_3,
                    Translations[Models.DeviceType.PlatformScales_3.ToString()]));
            DeviceTypes.Add(
                new EnumListItem<Models.DeviceType>(
                    Models.DeviceType.HooperScales_4,
                    Translations[Models.DeviceType.HooperScales_4.ToString()]));
            DeviceTypes.Add(
                new EnumListItem<Models.DeviceType>(
                    Models.DeviceType.CraneScales_5,
                    Translations[Models.DeviceType.CraneScales_5.ToString()]));
            DeviceTypes.Add(
                new EnumListItem<Models.DeviceType>(
                    Models.DeviceType.ConveyorBeltScales_6,
                    Translations[Models.DeviceType.ConveyorBeltScales_6.ToString()]));
            DeviceTypes.Add(
                new EnumListItem<Models.DeviceType>(
                    Models.DeviceType.OverheadRailScales_7,
                    Translations[Models.DeviceType.OverheadRailScales_7.ToString()]));
            DeviceTypes.Add(
                new EnumListItem<Models.DeviceType>(
                    Models.DeviceType.OnBoardWeighing_8,
                    Translations[Models.DeviceType.OnBoardWeighing_8.ToString()]));
            DeviceTypes.Add(
                new EnumListItem<Models.DeviceType>(
                    Models.DeviceType.VehicleScales_9,
                    Translations[Models.DeviceType.VehicleScales_9.ToString()]));
            DeviceTypes.Add(
                new EnumListItem<Models.DeviceType>(
                    Models.DeviceType.RailwayScales_10,
                    Translations[Models.DeviceType.RailwayScales_10.ToString()]));
            DeviceTypes.Add(
                new EnumListItem<Models.DeviceType>(
                    Models.DeviceType.Dispensers_50,
                    Translations[Models.DeviceType.Dispensers_50.ToString()]));
            DeviceTypes.Add(
                new EnumListItem<Models.DeviceType>(
                    Models.DeviceType.Refuellers_51,
                    Translations[Models.DeviceType.Refuellers_51.ToString()]));
            DeviceTypes.Add(
                new EnumListItem<Models.DeviceType>(
                    Models.DeviceType.BulkMeters_52,
                    Translations[Models.DeviceType.BulkMeters_52.ToString()]));
            DeviceTypes.Add(
                new EnumListItem<Models.DeviceType>(
                    Models.DeviceType.MassFlowMeter_53,
                    Translations[Models.DeviceType.MassFlowMeter_53.ToString()]));
            DeviceTypes.Add(
                new EnumListItem<Models.DeviceType>(
                    Models.DeviceType.SlowFlowMeters_54,
                    Translations[Models.DeviceType.SlowFlowMeters_54.ToString()]));
            DeviceTypes.Add(
                new EnumListItem<Models.DeviceType>(
                    Models.DeviceType.GravityMeters_55,
                    Translations[Models.DeviceType.GravityMeters_55.ToString()]));

            //DeviceType
            if (currentDeviceType != null)
            {
                // A non-null result here already rebuilds the sub-type list through the DeviceType
                // setter.
                DeviceType = DeviceTypes.FirstOrDefault(x => x.Value == currentDeviceType);
            }

            // Called in every case, so the sub-type labels are refreshed even when DeviceType is
            // null, which leaves the list empty. With a device type set, the list is built twice,
            // and the second build reselects the same sub-type.
            UpdateDeviceSubTypes();
        }

        /// <summary>
        /// Forces InitialField_A2 through the TypeOfInspection setter, so GeoCode and
        /// IsGeoCodeVisible are announced and IsGeoCodeVisible becomes false. Only then is the
        /// choice locked, so the value is assigned while the lock is still off.
        /// </summary>
        private void DisableInspecionType()
        {
            TypeOfInspection = TypesOfInspection.FirstOrDefault(x => x.Value == Models.TypeOfInspection.InitialField_A2);
            IsInspectionTypeEnabled = false;
        }

        /// <summary>
        /// Both overrides have empty bodies, so nothing happens on this screen when they are
        /// called.
        /// </summary>
        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }

        /// <summary>
        /// Always returns an empty sequence, so this screen contributes no child messages.
        /// </summary>
        public override IEnumerable<Core.Models.Message> GetChildMessages()
        {
            return Enumerable.Empty<Core.Models.Message>();
        }
    }
}
