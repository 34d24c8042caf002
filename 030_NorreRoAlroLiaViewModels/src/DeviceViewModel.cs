using System.Collections.ObjectModel;
using System.Collections.Specialized;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ALROLIA.Models;
using System.Linq;
using ISFS.WPF.Core.DataModels;
using FluentValidation;

namespace NorreRo.AlroLia.ViewModels
{
    /// <summary>
    /// Device Page view model implementation
    /// </summary>
    public class DeviceViewModel : AlroLiaBaseViewModel
    {
        #region Private fields
        private int _numberOfRanges;
        private string _peripheral1SerialNumber;
        private string _customPeripheral1Type;
        private string _peripheral1Manufacturer;
        private string _peripheral1Model;
        private string _peripheral2SerialNumber;
        private string _customPeripheral2Type;
        private string _peripheral2Manufacturer;
        private string _peripheral2Model;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceViewModel" /> class.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <param name="screenName">Name of the screen.</param>
        public DeviceViewModel(IOVscCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            // The header and footer are given this view model so they can reach its state; both
            // are created before InitializeViewModel runs.
            Header = new OVsCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
        }

        /// <summary>
        /// List of device manufacturers.
        /// </summary>
        public ObservableCollection<string> Manufacturers
        {
            // A new collection is built on every read, so changes made to a returned collection
            // never reach the next reader.
            get { return new ObservableCollection<string>(){"SYNEREX ALNOLOR"}; }
        }

        /// <summary>
        /// List of load cell manufacturers.
        /// </summary>
        public ObservableCollection<string> LoadCellManufacturers
        {
            // The list of choices is fixed here. The information tip added when translations
            // update says that typed values outside these lists can be entered.
            get { return new ObservableCollection<string>(){"A&D", "Avery", "CAS", "Flint", "HBM", 
                                       "SYNEREX ALNOLOR", "Molen", "Philips", "PT"}; }
        }

        /// <summary>
        /// Gets the load cell types used in the platform part.
        /// </summary>
        public ObservableCollection<EnumListItem<LoadCellTypes>> LoadCellTypes { get; set; }

        /// <summary>
        /// Gets the list of peripheral types.
        /// </summary>
        public ObservableCollection<EnumListItem<PeripheralTypes>> PeripheralTypes { get; set; }

        #region Translations
        /// <summary>
        /// Handles the CollectionChanged event of the Translations collection.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change to the Translations collection, such as a language switch, rebuilds both
            // drop-down lists and keeps the current selections.
            UpdateTranslationsLocal();
        }
      
        /// <summary>
        /// Updates the necesary values after the languages was changed.
        /// </summary>
        private void UpdateTranslationsLocal()
        {
            // load cell type
            AddInfo("CanTypeIntoDropDownTip");
            // Remember the selection before the list is cleared, because Clear removes the
            // selected item from the list. When nothing is selected yet, the value stored on the
            // certificate device is used instead, so the first fill during initialization still
            // shows the saved load cell type.
            var currentLoadCellType = LoadCellType != null ? LoadCellType.Value
                                          : CurrentCertificate.Device.LoadCellType;
            // Rebuilding the list is the only way the labels change language; the items are new
            // instances, so any earlier selection no longer points into this list.
            LoadCellTypes.Clear();
            // The order of the Add calls sets the order shown in the drop-down. Each label is
            // looked up by the enum member name, so every member needs a translation entry under
            // that exact name.
            LoadCellTypes.Add(new EnumListItem<LoadCellTypes>(PRIRONOR.Certificates.ALROLIA.Models.LoadCellTypes.Unspecified,
                Translations[PRIRONOR.Certificates.ALROLIA.Models.LoadCellTypes.Unspecified.ToString()]));
            LoadCellTypes.Add(new EnumListItem<LoadCellTypes>(PRIRONOR.Certificates.ALROLIA.Models.LoadCellTypes.Single,
                Translations[PRIRONOR.Certificates.ALROLIA.Models.LoadCellTypes.Single.ToString()]));
            LoadCellTypes.Add(new EnumListItem<LoadCellTypes>(PRIRONOR.Certificates.ALROLIA.Models.LoadCellTypes.FourCorner,
                Translations[PRIRONOR.Certificates.ALROLIA.Models.LoadCellTypes.FourCorner.ToString()]));
            LoadCellTypes.Add(new EnumListItem<LoadCellTypes>(PRIRONOR.Certificates.ALROLIA.Models.LoadCellTypes.StaticMultiple,
                Translations[PRIRONOR.Certificates.ALROLIA.Models.LoadCellTypes.StaticMultiple.ToString()]));
            LoadCellTypes.Add(new EnumListItem<LoadCellTypes>(PRIRONOR.Certificates.ALROLIA.Models.LoadCellTypes.DynamicMultiple,
                Translations[PRIRONOR.Certificates.ALROLIA.Models.LoadCellTypes.DynamicMultiple.ToString()]));
            LoadCellTypes.Add(new EnumListItem<LoadCellTypes>(PRIRONOR.Certificates.ALROLIA.Models.LoadCellTypes.Hydraulic,
                Translations[PRIRONOR.Certificates.ALROLIA.Models.LoadCellTypes.Hydraulic.ToString()]));
            LoadCellTypes.Add(new EnumListItem<LoadCellTypes>(PRIRONOR.Certificates.ALROLIA.Models.LoadCellTypes.PneumaticMechanical,
                Translations[PRIRONOR.Certificates.ALROLIA.Models.LoadCellTypes.PneumaticMechanical.ToString()]));
            LoadCellTypes.Add(new EnumListItem<LoadCellTypes>(PRIRONOR.Certificates.ALROLIA.Models.LoadCellTypes.Other,
                Translations[PRIRONOR.Certificates.ALROLIA.Models.LoadCellTypes.Other.ToString()]));
            // Select the item again by enum value, not by reference, because the old item
            // instances were discarded. If the remembered value is null, the selection is left as
            // it is. If the value has no item in the list, FirstOrDefault sets the selection to
            // null.
            if (currentLoadCellType != null)
                LoadCellType = LoadCellTypes.FirstOrDefault(x => x.Value == currentLoadCellType);

            // peripheral types

            var currentPeripheral1Type = Peripheral1Type != null ? Peripheral1Type.Value
                                                                 : CurrentCertificate.Device.Peripheral1Type;
            // Both peripherals share one list of types, so both selections have to be captured
            // before the single Clear below.
            var currentPeripheral2Type = Peripheral2Type != null ? Peripheral2Type.Value
                                                                 : CurrentCertificate.Device.Peripheral2Type;
            PeripheralTypes.Clear();
            PeripheralTypes.Add(new EnumListItem<PeripheralTypes>(PRIRONOR.Certificates.ALROLIA.Models.PeripheralTypes.PrintBack,
                                           Translations[PRIRONOR.Certificates.ALROLIA.Models.PeripheralTypes.PrintBack.ToString()]));
            PeripheralTypes.Add(new EnumListItem<PeripheralTypes>(PRIRONOR.Certificates.ALROLIA.Models.PeripheralTypes.RemoteDisplay,
                                           Translations[PRIRONOR.Certificates.ALROLIA.Models.PeripheralTypes.RemoteDisplay.ToString()]));
            PeripheralTypes.Add(new EnumListItem<PeripheralTypes>(PRIRONOR.Certificates.ALROLIA.Models.PeripheralTypes.Other,
                                           Translations[PRIRONOR.Certificates.ALROLIA.Models.PeripheralTypes.Other.ToString()]));
            // Peripheral selections are restored by value, just like the load cell type. A
            // peripheral with no remembered type keeps whatever it held before.
            if (currentPeripheral1Type != null)
                Peripheral1Type = PeripheralTypes.FirstOrDefault(x => x.Value == currentPeripheral1Type);
            if (currentPeripheral2Type != null)
                Peripheral2Type = PeripheralTypes.FirstOrDefault(x => x.Value == currentPeripheral2Type);


        }
        #endregion

        #region Header Part
        /// <summary>
        /// Gets or sets the platform sn.
        /// </summary>
        /// <value>The platform sn.</value>
        public string PlatformSerialNumber { get; set; }
        /// <summary>
        /// Gets or sets the platform manufacturer.
        /// </summary>
        /// <value>The platform manufacturer.</value>
        public string PlatformManufacturer { get; set; }
        /// <summary>
        /// Gets or sets the platform model.
        /// </summary>
        /// <value>The platform model.</value>
        public string PlatformModel { get; set; }
        /// <summary>
        /// Gets or sets the platform approval number.
        /// </summary>
        /// <value>The platform approval number.</value>
        public string PlatformApprovalNumber { get; set; }
        /// <summary>
        /// Gets or sets the platform asset number.
        /// </summary>
        /// <value>The platform asset number.</value>
        public string PlatformAssetNumber { get; set; }
        /// <summary>
        /// Gets or sets the platform verification class.
        /// </summary>
        /// <value>The platform verification class.</value>
        public string PlatformVerificationClass { get; set; }
        /// <summary>
        /// Gets or sets the platform unit of measure.
        /// </summary>
        /// <value>The platform unit of measure.</value>
        public string PlatformUnitOfMeasure { get; set; }
        /// <summary>
        /// Gets or sets the platform capacity.
        /// </summary>
        /// <value>The platform capacity.</value>
        public double PlatformCapacity { get; set; }
        /// <summary>
        /// Gets or sets the platform readability.
        /// </summary>
        /// <value>The platform readability.</value>
        public double PlatformReadability { get; set; }
        /// <summary>
        /// Gets or sets the platform verification.
        /// </summary>
        /// <value>The platform verification.</value>
        public double PlatformVerification { get; set; }

        #region Range 1
        /// <summary>
        /// Gets or sets the range 1 capacity.
        /// </summary>
        /// <value>The range 1 capacity.</value>
        public double Capacity1 { get; set; }
        /// <summary>
        /// Gets or sets the range 2 capacity.
        /// </summary>
        /// <value>The range 2 capacity.</value>
        public double? Capacity2 { get; set; }
        /// <summary>
        /// Gets or sets the range 3 capacity.
        /// </summary>
        /// <value>The range 3 capacity.</value>
        public double? Capacity3 { get; set; }
        /// <summary>
        /// Gets or sets the range 4 capacity.
        /// </summary>
        /// <value>The range 4 capacity.</value>
        public double? Capacity4 { get; set; }
        /// <summary>
        /// Gets or sets the D1.
        /// </summary>
        /// <value>The D1.</value>
        public double D1 { get; set; }
        /// <summary>
        /// Gets or sets the D2.
        /// </summary>
        /// <value>The D2.</value>
        public double? D2 { get; set; }
        /// <summary>
        /// Gets or sets the D3.
        /// </summary>
        /// <value>The D3.</value>
        public double? D3 { get; set; }
        /// <summary>
        /// Gets or sets the D4.
        /// </summary>
        /// <value>The D4.</value>
        public double? D4 { get; set; }
        /// <summary>
        /// Gets or sets the E1.
        /// </summary>
        /// <value>The E1.</value>
        public double? E1 { get; set; }
        /// <summary>
        /// Gets or sets the E2.
        /// </summary>
        /// <value>The E2.</value>
        public double? E2 { get; set; }
        /// <summary>
        /// Gets or sets the E3.
        /// </summary>
        /// <value>The E3.</value>
        public double? E3 { get; set; }
        /// <summary>
        /// Gets or sets the E4.
        /// </summary>
        /// <value>The E4.</value>
        public double? E4 { get; set; }
        /// <summary>
        /// Gets or sets the is two range device.
        /// </summary>
        /// <value>The is two range device.</value>
        public bool IsTwoRangeDevice { get; set; }
        /// <summary>
        /// Gets or sets the is three range device.
        /// </summary>
        /// <value>The is three range device.</value>
        public bool IsThreeRangeDevice { get; set; }
        /// <summary>
        /// Gets or sets the is four range device.
        /// </summary>
        /// <value>The is four range device.</value>
        public bool IsFourRangeDevice { get; set; }

        /// <summary>
        /// Gets or sets the number of ranges.
        /// </summary>
        /// <value>The number of ranges.</value>
        public int NumberOfRanges
        {
            get
            {
                return _numberOfRanges;
            }
            set
            {
                // A change notification is raised on every set, even when the value is the same.
                // Most other properties here raise no notification at all.
                _numberOfRanges = value;
                RaisePropertyChanged(() => NumberOfRanges);
            }
        }
        #endregion

        #region Body
        /// <summary>
        /// Gets or sets the load cell approval number.
        /// </summary>
        /// <value>The load cell approval number.</value>
        public string LoadCellApprovalNumber { get; set; }
        /// <summary>
        /// Gets or sets the load cell capacity.
        /// </summary>
        /// <value>The load cell capacity.</value>
        public string LoadCellCapacity { get; set; }

        /// <summary>
        /// Gets or sets the type of the load cell.
        /// </summary>
        /// <value>The type of the load cell.</value>
        public EnumListItem<LoadCellTypes> LoadCellType { get; set; }
        /// <summary>
        /// Gets or sets the load cell custom load cell type.
        /// </summary>
        /// <value>
        /// The load cell custom load cell type.
        /// </value>
        public string CustomLoadCellType { get; set; }
        /// <summary>
        /// Gets or sets the load cell manufacturer.
        /// </summary>
        /// <value>The load cell manufacturer.</value>
        public string LoadCellManufacturer { get; set; }
        /// <summary>
        /// Gets or sets the load cell model.
        /// </summary>
        /// <value>The load cell model.</value>
        public string LoadCellModel { get; set; }
        /// <summary>
        /// Gets or sets the indicator serial number.
        /// </summary>
        /// <value>The indicator serial number.</value>
        public string IndicatorSerialNumber { get; set; }
        /// <summary>
        /// Gets or sets the indicator manufacturer.
        /// </summary>
        /// <value>The indicator manufacturer.</value>
        public string IndicatorManufacturer { get; set; }
        /// <summary>
        /// Gets or sets the indicator model.
        /// </summary>
        /// <value>The indicator model.</value>
        public string IndicatorModel { get; set; }
        /// <summary>
        /// Gets or sets the indicator approval number.
        /// </summary>
        /// <value>The indicator approval number.</value>
        public string IndicatorApprovalNumber { get; set; }
        /// <summary>
        /// Gets or sets the indicator capacity.
        /// </summary>
        /// <value>
        /// The indicator capacity.
        /// </value>
        public string IndicatorCapacity { get; set; }

        /// <summary>
        /// Method to update ValidationRules upon changing of Peripheral 1 properties
        /// </summary>
        private void RaisePeripheral1PropertyChanged()
        {
            RaisePropertyChanged(() => Peripheral1Manufacturer);
            RaisePropertyChanged(() => Peripheral1SerialNumber);
            RaisePropertyChanged(() => Peripheral1Model);
            RaisePropertyChanged(()=>CustomPeripheral1Type);
        }
        /// <summary>
        /// Gets or sets the peripheral1 sn.
        /// </summary>
        /// <value>The peripheral1 sn.</value>
        public string Peripheral1SerialNumber
        {
            get
            {
                return _peripheral1SerialNumber;
            }
            set
            {
                _peripheral1SerialNumber = value;
                // This setter notifies all four fields of peripheral 1, not just itself.
                RaisePeripheral1PropertyChanged();
            }

        }
        /// <summary>
        /// Gets or sets the type of peripheral1.
        /// </summary>
        /// <value>The type of peripheral1.</value>
        public EnumListItem<PeripheralTypes> Peripheral1Type { get; set; }
        /// <summary>
        /// Gets or sets the custom peripheral1 type.
        /// </summary>
        /// <value>The custom peripheral1 type.</value>
        public string CustomPeripheral1Type
        {
            get
            {
                return _customPeripheral1Type;
            }
            set
            {
                _customPeripheral1Type = value;
                RaisePeripheral1PropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the peripheral1 manufacturer.
        /// </summary>
        /// <value>The peripheral1 manufacturer.</value>
        public string Peripheral1Manufacturer
        {
            get
            {
                return _peripheral1Manufacturer;
            }
            set
            {
                _peripheral1Manufacturer = value;
                RaisePeripheral1PropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets the peripheral1 model.
        /// </summary>
        /// <value>The peripheral1 model.</value>
        public string Peripheral1Model
        {
            get
            {
                return _peripheral1Model;
            }
            set
            {
                _peripheral1Model = value;               
                RaisePeripheral1PropertyChanged();
            }
        }

        /// <summary>
        /// Method to update ValidationRules upon changing of Peripheral 2 properties
        /// </summary>
        private void RaisePeripheral2PropertyChanged()
        {
            RaisePropertyChanged(() => Peripheral2Manufacturer);
            RaisePropertyChanged(() => Peripheral2SerialNumber);
            RaisePropertyChanged(() => Peripheral2Model);
            RaisePropertyChanged(()=>CustomPeripheral2Type);
        }

        /// <summary>
        /// Gets or sets the peripheral2 SN.
        /// </summary>
        /// <value>The peripheral2 SN.</value>
        public string Peripheral2SerialNumber
        {
            get
            {
                return _peripheral2SerialNumber;
            }
            set
            {
                // This setter notifies all four fields of peripheral 2, not just itself.
                _peripheral2SerialNumber = value;
                RaisePeripheral2PropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets the type of peripheral2.
        /// </summary>
        /// <value>The type of peripheral2.</value>
        public EnumListItem<PeripheralTypes> Peripheral2Type { get; set; }
        /// <summary>
        /// Gets or sets the custom peripheral2 type.
        /// </summary>
        /// <value>The custom peripheral2 type.</value>
        public string CustomPeripheral2Type
        {
            get
            {
                return _customPeripheral2Type;
            }
            set
            {
                _customPeripheral2Type = value;
                RaisePeripheral2PropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets the peripheral2 manufacturer.
        /// </summary>
        /// <value>The peripheral2 manufacturer.</value>
        public string Peripheral2Manufacturer
        {
            get
            {
                return _peripheral2Manufacturer;
            }
            set
            {
                _peripheral2Manufacturer = value;
                RaisePeripheral2PropertyChanged();
            }

        }
        /// <summary>
        /// Gets or sets the peripheral2 model.
        /// </summary>
        /// <value>The peripheral2 model.</value>
        public string Peripheral2Model
        {
            get
            {
                return _peripheral2Model;
            }
            set
            {
                _peripheral2Model = value;
                RaisePeripheral2PropertyChanged();
            }
        }
        #endregion
        /// <summary>
        /// Gets a value indicating whether this instance is vehicle canada certificate.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is vehicle canada certificate; otherwise, <c>false</c>.
        /// </value>
        public bool IsCanadaCertificate { get; private set; }
        /// <summary>
        /// Gets a value indicating whether this instance is vehicle OIML certificate.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is vehicle OIML certificate; otherwise, <c>false</c>.
        /// </value>
        public bool IsOIMLCertificate { get; private set; }
        #endregion

        #region Implementation of AlroLiaBaseViewModel

        /// <summary>
        /// Initializes this view model.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // The certificate type is read once during initialization. If the type changes later,
            // these flags are not updated.
            IsCanadaCertificate = CurrentCertificate.VehicleScaleCertificateType ==
                                  VehicleScaleCertificateTypes.CanadianVehicle;
            IsOIMLCertificate = CurrentCertificate.VehicleScaleCertificateType == VehicleScaleCertificateTypes.OIMLVehicle;

            // The collections must exist before UpdateTranslationsLocal runs, because that method
            // clears them and adds to them.
            LoadCellTypes = new ObservableCollection<EnumListItem<LoadCellTypes>>();
            PeripheralTypes = new ObservableCollection<EnumListItem<PeripheralTypes>>();

            // Fill the lists once with the current language before subscribing to changes. After
            // this call, LoadCellType and the peripheral types already hold the values stored on
            // the certificate device.
            UpdateTranslationsLocal();
            // The handler is attached on every call of this method, and this code never detaches
            // it.
            Translations.CollectionChanged += TranslationsCollectionChanged;

            #region Header Part
            PlatformSerialNumber = CurrentCertificate.Device.SerialNumber;
            PlatformManufacturer = CurrentCertificate.Device.Manufacturer;
            PlatformModel = CurrentCertificate.Device.Model;
            PlatformAssetNumber = CurrentCertificate.Device.AssetNumber;
            PlatformVerificationClass = CurrentCertificate.Device.Class;
            PlatformUnitOfMeasure = CurrentCertificate.Device.UnitOfMeasure;
            // The default RangeOption is passed to get the platform-wide capacity, readability and
            // verification values, separate from the per-range values read below.
            PlatformCapacity = CurrentCertificate.Device.GetMaxCapacity(default(RangeOption));
            PlatformReadability = CurrentCertificate.Device.GetReadability(default(RangeOption));
            PlatformVerification = CurrentCertificate.Device.GetVerification(default(RangeOption));

            // NumberOfRanges controls which entries of Ranges are read. Range 1 is always read, so
            // Ranges must hold at least one entry.
            NumberOfRanges = CurrentCertificate.Device.NumberOfRanges;

            // range 1
            var range = CurrentCertificate.Device.Ranges[0];
            Capacity1 = range.MaxCapacity;
            D1 = range.Readability;
            E1 = range.Verification;

            // range 2
            range = NumberOfRanges > 1 ? CurrentCertificate.Device.Ranges[1] : null;
            if (range != null)
            {
                Capacity2 = range.MaxCapacity;
                D2 = range.Readability;
                E2 = range.Verification;
                // These flags are only ever set to true here and are never reset. A second
                // initialization with fewer ranges would leave earlier flags still set.
                IsTwoRangeDevice = true;
            }

            // range 3
            range = NumberOfRanges > 2 ? CurrentCertificate.Device.Ranges[2] : null;
            if (range != null)
            {
                Capacity3 = range.MaxCapacity;
                D3 = range.Readability;
                E3 = range.Verification;
                IsThreeRangeDevice = true;
            }
            // range 4
            range = NumberOfRanges > 3 ? CurrentCertificate.Device.Ranges[3] : null;
            if (range != null)
            {
                Capacity4 = range.MaxCapacity;
                D4 = range.Readability;
                E4 = range.Verification;
                IsFourRangeDevice = true;
            }
            #endregion

            #region Body
            // Specification part
            if (CurrentCertificate.Specification.ShouldUse)
            {
                PlatformApprovalNumber = CurrentCertificate.Specification.PlatformApprovalNumber;
                LoadCellManufacturer = CurrentCertificate.Specification.LoadCellManufacturer;
                LoadCellModel = CurrentCertificate.Specification.LoadCellModel;
                // A type from the specification that has no item in the list leaves the selection
                // null.
                LoadCellType = LoadCellTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.LoadCellType);
                CustomLoadCellType = CurrentCertificate.Specification.CustomLoadCellType;
                LoadCellCapacity = CurrentCertificate.Specification.LoadCellCapacity;
                LoadCellApprovalNumber = CurrentCertificate.Specification.LoadCellApprovalNumber;
                IndicatorSerialNumber = CurrentCertificate.Specification.IndicatorSerialNumber;
                IndicatorManufacturer = CurrentCertificate.Specification.IndicatorManufacturer;
                IndicatorModel = CurrentCertificate.Specification.IndicatorModel;
                IndicatorApprovalNumber = CurrentCertificate.Specification.IndicatorApprovalNumber;
                IndicatorCapacity = CurrentCertificate.Specification.IndicatorCapacity;

                Peripheral1SerialNumber = CurrentCertificate.Specification.Peripheral1SerialNumber;
                Peripheral1Manufacturer = CurrentCertificate.Specification.Peripheral1Manufacturer;
                Peripheral1Model = CurrentCertificate.Specification.Peripheral1Model;
                Peripheral1Type = PeripheralTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.Peripheral1Type);
                CustomPeripheral1Type = CurrentCertificate.Specification.CustomPeripheral1Type;

                Peripheral2SerialNumber = CurrentCertificate.Specification.Peripheral2SerialNumber;
                Peripheral2Manufacturer = CurrentCertificate.Specification.Peripheral2Manufacturer;
                Peripheral2Model = CurrentCertificate.Specification.Peripheral2Model;
                Peripheral2Type = PeripheralTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.Peripheral2Type);
                CustomPeripheral2Type = CurrentCertificate.Specification.CustomPeripheral2Type;
            }
            #endregion
        }

        /// <summary>
        /// Save the information.
        /// </summary>
        protected override void Save()
        {
            CurrentCertificate.Device.PlatformApprovalNumber = PlatformApprovalNumber;
            // A missing selection is saved as a null enum value, not as Unspecified, so "never
            // chosen" and "chosen Unspecified" stay different.
            CurrentCertificate.Device.LoadCellType = LoadCellType == null ? null : LoadCellType.Value;
            CurrentCertificate.Device.CustomLoadCellType = CustomLoadCellType;
            CurrentCertificate.Device.LoadCellManufacturer = LoadCellManufacturer;
            CurrentCertificate.Device.LoadCellModel = LoadCellModel;
            CurrentCertificate.Device.LoadCellApprovalNumber = LoadCellApprovalNumber;
            CurrentCertificate.Device.LoadCellCapacity = LoadCellCapacity;
            CurrentCertificate.Device.IndicatorSerialNumber = IndicatorSerialNumber;
            CurrentCertificate.Device.IndicatorManufacturer = IndicatorManufacturer;
            CurrentCertificate.Device.IndicatorModel = IndicatorModel;
            CurrentCertificate.Device.IndicatorApprovalNumber = IndicatorApprovalNumber;
            CurrentCertificate.Device.IndicatorCapacity = IndicatorCapacity;

            CurrentCertificate.Device.Peripheral1SerialNumber = Peripheral1SerialNumber;
            // Peripheral types follow the same rule: no selection is stored as null.
            CurrentCertificate.Device.Peripheral1Type = Peripheral1Type == null ? null : Peripheral1Type.Value;
            CurrentCertificate.Device.CustomPeripheral1Type = CustomPeripheral1Type;
            CurrentCertificate.Device.Peripheral1Manufacturer = Peripheral1Manufacturer;
            CurrentCertificate.Device.Peripheral1Model = Peripheral1Model;

            CurrentCertificate.Device.Peripheral2SerialNumber = Peripheral2SerialNumber;
            CurrentCertificate.Device.Peripheral2Type = Peripheral2Type == null ? null : Peripheral2Type.Value;
            CurrentCertificate.Device.CustomPeripheral2Type = CustomPeripheral2Type;
            CurrentCertificate.Device.Peripheral2Manufacturer = Peripheral2Manufacturer;
            CurrentCertificate.Device.Peripheral2Model = Peripheral2Model;
        }

        public override void Restore(Options option)
        {
            // The base restore runs first, and then the body fields are reloaded from the
            // certificate device, which Save writes to.
            base.Restore(option);
            PlatformApprovalNumber = CurrentCertificate.Device.PlatformApprovalNumber;
            LoadCellManufacturer = CurrentCertificate.Device.LoadCellManufacturer;
            LoadCellModel = CurrentCertificate.Device.LoadCellModel;
            // The lists must already be filled, through InitializeViewModel, or every type
            // selection restored here comes out null.
            LoadCellType = LoadCellTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Device.LoadCellType);
            CustomLoadCellType = CurrentCertificate.Device.CustomLoadCellType;
            LoadCellApprovalNumber = CurrentCertificate.Device.LoadCellApprovalNumber;
            LoadCellCapacity = CurrentCertificate.Device.LoadCellCapacity;
            IndicatorSerialNumber = CurrentCertificate.Device.IndicatorSerialNumber;
            IndicatorManufacturer = CurrentCertificate.Device.IndicatorManufacturer;
            IndicatorModel = CurrentCertificate.Device.IndicatorModel;
            IndicatorApprovalNumber = CurrentCertificate.Device.IndicatorApprovalNumber;
            IndicatorCapacity = CurrentCertificate.Device.IndicatorCapacity;
            // Each peripheral setter raises change notifications for all four peripheral fields,
            // so during restore the validation for a peripheral is refreshed several times.
            Peripheral1SerialNumber = CurrentCertificate.Device.Peripheral1SerialNumber;
            Peripheral1Manufacturer = CurrentCertificate.Device.Peripheral1Manufacturer;
            Peripheral1Model = CurrentCertificate.Device.Peripheral1Model;
            Peripheral1Type = PeripheralTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Device.Peripheral1Type);
            CustomPeripheral1Type = CurrentCertificate.Device.CustomPeripheral1Type;
            Peripheral2SerialNumber = CurrentCertificate.Device.Peripheral2SerialNumber;
            Peripheral2Manufacturer = CurrentCertificate.Device.Peripheral2Manufacturer;
            Peripheral2Model = CurrentCertificate.Device.Peripheral2Model;
            Peripheral2Type = PeripheralTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Device.Peripheral2Type);
            CustomPeripheral2Type = CurrentCertificate.Device.CustomPeripheral2Type;
        }


        /// <summary>
        /// Updates the view model error message in the shell.
        /// </summary>
        public override void UpdateParentErrors()
        {
            // no errors is needed
        }

        /// <summary>
        /// Updates the view model messages.
        /// </summary>
        public override void UpdateParentMessages()
        {
            // no messages are needed
        }

        /// <summary>
        /// Gets a value indicating the messages from the child view models.
        /// </summary>
        /// <returns>List of messages</returns>
        public override System.Collections.Generic.IEnumerable<Message> GetChildMessages()
        {
            // This page reports no child messages, in line with the empty UpdateParentErrors and
            // UpdateParentMessages.
            return Enumerable.Empty<Message>();
        }      

        #endregion
    }
}
