/*
 * Backs the device screen of a vehicle scale certificate by copying values between bindable
 * properties and the certificate's Device and Specification data. InitializeViewModel builds the
 * translated load cell and peripheral type lists, subscribes to translation changes and fills the
 * properties, taking the editable fields from the Specification only when it is marked for use.
 * Save writes the editable fields back to the Device, and Restore reads the same fields from the
 * Device again after the base restore. Whenever the translations collection changes, both type
 * lists are rebuilt and each current selection is moved onto the matching new item.
 */
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.VSC.Models;
using PRIRONOR.Certificates.VSC.Models.Device;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using ISFS.WPF.Core.DataModels;

namespace NorreRo.Vsc.ViewModels
{
    /// <summary>
    /// Header and footer view models are built in the constructor. The type lists are only created
    /// in InitializeViewModel, so Restore and the translation handler need that call to have run
    /// first.
    /// </summary>
    public class DeviceViewModel : VsBaseViewModel
    {
        private string _peripheral1SerialNumber;
        private string _customPeripheral1Type;
        private string _peripheral1Manufacturer;
        private string _peripheral1Model;
        private string _peripheral2SerialNumber;
        private string _customPeripheral2Type;
        private string _peripheral2Manufacturer;
        private string _peripheral2Model;

        /// <summary>
        /// Each read returns a new collection holding one fixed name, so edits made to a returned
        /// instance are not kept.
        /// </summary>
        public ObservableCollection<string> Manufacturers
        {
            get { return new ObservableCollection<string> { "Synerex Alnolor" }; }
        }

        /// <summary>
        /// Filled by UpdateTranslationsLocal. Its items are replaced on every translation change,
        /// so selections must be matched again by enum value, not by item reference.
        /// </summary>
        public ObservableCollection<EnumListItem<LoadCellTypes>> LoadCellTypes { get; set; }
        public ObservableCollection<EnumListItem<PeripheralTypes>> PeripheralTypes { get; set; }

        public DeviceViewModel(IVsCertificate certificate, string screenName)
            : base(certificate, screenName) {
            Header = new VscCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
        }

        /// <summary>
        /// Every change to the translations collection triggers a full rebuild of both lists,
        /// including the AddInfo call.
        /// </summary>
        private void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            UpdateTranslationsLocal();
        }

        /// <summary>
        /// The current selections are read before the lists are cleared, because Clear drops the
        /// items that LoadCellType and the peripheral type properties point to. When nothing is
        /// selected yet, as on the first call from InitializeViewModel, the stored Device value is
        /// used instead.
        /// </summary>
        private void UpdateTranslationsLocal() {
            AddInfo("CanTypeIntoDropDownTip");
            // Falls back to the Device value when no item is selected. The result is nullable, so
            // null means there is neither a selection nor a stored type.
            var currentLoadCellType = LoadCellType != null ? LoadCellType.Value : CurrentCertificate.Device.LoadCellType;
            LoadCellTypes.Clear();
            LoadCellTypes.Add(new EnumListItem<LoadCellTypes>(PRIRONOR.Certificates.VSC.Models.Device.LoadCellTypes.None, Translations["None"]));
            LoadCellTypes.Add(new EnumListItem<LoadCellTypes>(PRIRONOR.Certificates.VSC.Models.Device.LoadCellTypes.MT46, Translations["MT46"]));
            LoadCellTypes.Add(new EnumListItem<LoadCellTypes>(PRIRONOR.Certificates.VSC.Models.Device.LoadCellTypes.Strain, Translations["Strain"]));
            LoadCellTypes.Add(new EnumListItem<LoadCellTypes>(PRIRONOR.Certificates.VSC.Models.Device.LoadCellTypes.Pneumatic, Translations["Pneumatic"]));
            LoadCellTypes.Add(new EnumListItem<LoadCellTypes>(PRIRONOR.Certificates.VSC.Models.Device.LoadCellTypes.Hydraulic, Translations["Hydraulic"]));
            LoadCellTypes.Add(new EnumListItem<LoadCellTypes>(PRIRONOR.Certificates.VSC.Models.Device.LoadCellTypes.Electromagnetic, Translations["Electromagnetic"]));
            LoadCellTypes.Add(new EnumListItem<LoadCellTypes>(PRIRONOR.Certificates.VSC.Models.Device.LoadCellTypes.NotVisible, Translations["NotVisible"]));
            LoadCellTypes.Add(new EnumListItem<LoadCellTypes>(PRIRONOR.Certificates.VSC.Models.Device.LoadCellTypes.Other, Translations["Other"]));
            // Re-points the selection at the freshly translated item with the same enum value. If
            // no stored type exists, the selection is left untouched, which after Clear is either
            // null or an item no longer in the list.
            if (currentLoadCellType != null)
                LoadCellType = LoadCellTypes.FirstOrDefault(x => x.Value == currentLoadCellType);
            // Both peripheral selections share the single PeripheralTypes list, so both are
            // captured before that list is cleared.
            var currentPeripheral1Type = Peripheral1Type != null ? Peripheral1Type.Value : CurrentCertificate.Device.Peripheral1Type;
            var currentPeripheral2Type = Peripheral2Type != null ? Peripheral2Type.Value : CurrentCertificate.Device.Peripheral2Type;
            PeripheralTypes.Clear();
            PeripheralTypes.Add(new EnumListItem<PeripheralTypes>(PRIRONOR.Certificates.VSC.Models.Device.PeripheralTypes.None, Translations["None"]));
            PeripheralTypes.Add(new EnumListItem<PeripheralTypes>(PRIRONOR.Certificates.VSC.Models.Device.PeripheralTypes.Printer, Translations["Printer"]));
            PeripheralTypes.Add(new EnumListItem<PeripheralTypes>(PRIRONOR.Certificates.VSC.Models.Device.PeripheralTypes.Other, Translations["Other"]));
            // FirstOrDefault gives null if the captured value is not one of the three listed
            // peripheral types.
            if (currentPeripheral1Type != null)
                Peripheral1Type = PeripheralTypes.FirstOrDefault(x => x.Value == currentPeripheral1Type);
            if (currentPeripheral2Type != null)
                Peripheral2Type = PeripheralTypes.FirstOrDefault(x => x.Value == currentPeripheral2Type);
        }

        /// <summary>
        /// The order matters: both collections must exist before UpdateTranslationsLocal clears
        /// them, and the lists must be filled before the Specification values below are matched by
        /// FirstOrDefault.
        /// </summary>
        public override void InitializeViewModel() {
            base.InitializeViewModel();
            // Set only here. The property has a private setter and is not updated later.
            IsCanadaCertificate = CurrentCertificate.VehicleScaleCertificateType == VehicleScaleCertificateTypes.Canada;
            LoadCellTypes = new ObservableCollection<EnumListItem<LoadCellTypes>>();
            PeripheralTypes = new ObservableCollection<EnumListItem<PeripheralTypes>>();
            UpdateTranslationsLocal();
            // Subscribed after the first manual build, so later translation changes rebuild the
            // lists.
            Translations.CollectionChanged += TranslationsCollectionChanged;

            // The platform fields are loaded only here. Save does not write them and Restore does
            // not reload them, except PlatformApprovalNumber.
            PlatformSerialNumber = CurrentCertificate.Device.SerialNumber;
            PlatformManufacturer = CurrentCertificate.Device.Manufacturer;
            PlatformModel = CurrentCertificate.Device.Model;
            PlatformAssetNumber = CurrentCertificate.Device.AssetNumber;
            PlatformVerificationClass = CurrentCertificate.Device.Class;
            PlatformUnitOfMeasure = CurrentCertificate.Device.UnitOfMeasure;
            // Capacity, readability and verification are all taken from the first range of the
            // device.
            PlatformCapacity = CurrentCertificate.Device.GetMaxCapacity(RangeOption.First);
            PlatformReadability = CurrentCertificate.Device.GetReadability(RangeOption.First);
            PlatformVerification = CurrentCertificate.Device.GetRange(RangeOption.First).Verification;
            // When ShouldUse is false, none of the fields below are set, so a type that
            // UpdateTranslationsLocal matched from the Device stays selected. When ShouldUse is
            // true, these Specification values replace the selections made from the Device.
            if (CurrentCertificate.Specification.ShouldUse) {
                PlatformApprovalNumber = CurrentCertificate.Specification.PlatformApprovalNumber;
                LoadCellManufacturer = CurrentCertificate.Specification.LoadCellManufacturer;
                LoadCellModel = CurrentCertificate.Specification.LoadCellModel;
                // If the Specification type is not in the list, for example null, FirstOrDefault
                // leaves LoadCellType null.
                LoadCellType = LoadCellTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.LoadCellType);
                CustomLoadCellType = CurrentCertificate.Specification.CustomLoadCellType;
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
        }

        /// <summary>
        /// Copies only the editable fields into the Device. A null selection in a type dropdown is
        /// stored as a null enum, and any other selection stores the item's enum value.
        /// </summary>
        protected override void Save() {
            CurrentCertificate.Device.PlatformApprovalNumber = PlatformApprovalNumber;
            CurrentCertificate.Device.LoadCellType = LoadCellType == null ? (LoadCellTypes?)null : LoadCellType.Value;
            CurrentCertificate.Device.CustomLoadCellType = CustomLoadCellType;
            CurrentCertificate.Device.LoadCellManufacturer = LoadCellManufacturer;
            CurrentCertificate.Device.LoadCellModel = LoadCellModel;
            CurrentCertificate.Device.IndicatorSerialNumber = IndicatorSerialNumber;
            CurrentCertificate.Device.IndicatorManufacturer = IndicatorManufacturer;
            CurrentCertificate.Device.IndicatorModel = IndicatorModel;
            CurrentCertificate.Device.IndicatorApprovalNumber = IndicatorApprovalNumber;
            CurrentCertificate.Device.IndicatorCapacity = IndicatorCapacity;
            CurrentCertificate.Device.Peripheral1SerialNumber = Peripheral1SerialNumber;
            CurrentCertificate.Device.Peripheral1Type = Peripheral1Type == null ? (PeripheralTypes?)null : Peripheral1Type.Value;
            CurrentCertificate.Device.CustomPeripheral1Type = CustomPeripheral1Type;
            CurrentCertificate.Device.Peripheral1Manufacturer = Peripheral1Manufacturer;
            CurrentCertificate.Device.Peripheral1Model = Peripheral1Model;
            CurrentCertificate.Device.Peripheral2SerialNumber = Peripheral2SerialNumber;
            CurrentCertificate.Device.Peripheral2Type = Peripheral2Type == null ? (PeripheralTypes?)null : Peripheral2Type.Value;
            CurrentCertificate.Device.CustomPeripheral2Type = CustomPeripheral2Type;
            CurrentCertificate.Device.Peripheral2Manufacturer = Peripheral2Manufacturer;
            CurrentCertificate.Device.Peripheral2Model = Peripheral2Model;
        }

        /// <summary>
        /// Runs the base restore first, then reloads the editable fields from the Device, not from
        /// the Specification that InitializeViewModel may have used. The lookups need the type
        /// lists that InitializeViewModel built.
        /// </summary>
        public override void Restore(Options option) {
            base.Restore(option);
            PlatformApprovalNumber = CurrentCertificate.Device.PlatformApprovalNumber;
            LoadCellManufacturer = CurrentCertificate.Device.LoadCellManufacturer;
            LoadCellModel = CurrentCertificate.Device.LoadCellModel;
            // A null or unlisted Device value gives a null selection.
            LoadCellType = LoadCellTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Device.LoadCellType);
            CustomLoadCellType = CurrentCertificate.Device.CustomLoadCellType;
            IndicatorSerialNumber = CurrentCertificate.Device.IndicatorSerialNumber;
            IndicatorManufacturer = CurrentCertificate.Device.IndicatorManufacturer;
            IndicatorModel = CurrentCertificate.Device.IndicatorModel;
            IndicatorApprovalNumber = CurrentCertificate.Device.IndicatorApprovalNumber;
            IndicatorCapacity = CurrentCertificate.Device.IndicatorCapacity;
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
        /// This view model reports no errors to a parent, and the next two overrides likewise
        /// report no messages.
        /// </summary>
        public override void UpdateParentErrors() {
        }

        public override void UpdateParentMessages() {
        }

        /// <summary>
        /// Returns an empty sequence, not null, so callers can enumerate it directly.
        /// </summary>
        public override IEnumerable<Core.Models.Message> GetChildMessages() {
            return Enumerable.Empty<Core.Models.Message>();
        }

        public string PlatformSerialNumber { get; set; }
        public string PlatformManufacturer { get; set; }
        public string PlatformModel { get; set; }
        public string PlatformApprovalNumber { get; set; }
        public string PlatformAssetNumber { get; set; }
        public string PlatformVerificationClass { get; set; }
        public string PlatformUnitOfMeasure { get; set; }
        public double PlatformCapacity { get; set; }
        public double PlatformReadability { get; set; }
        public double? PlatformVerification { get; set; }
        /// <summary>
        /// A plain auto-property: unlike the peripheral text fields below, setting it does not call
        /// RaisePropertyChanged here.
        /// </summary>
        public EnumListItem<LoadCellTypes> LoadCellType { get; set; }
        public string CustomLoadCellType { get; set; }
        public string LoadCellManufacturer { get; set; }
        public string LoadCellModel { get; set; }
        public string IndicatorSerialNumber { get; set; }
        public string IndicatorManufacturer { get; set; }
        public string IndicatorModel { get; set; }
        public string IndicatorApprovalNumber { get; set; }
        public string IndicatorCapacity { get; set; }
        /// <summary>
        /// Raises change notifications for all four Peripheral1 text properties together. The
        /// setters of each of those four call it, so changing any one field refreshes all of its
        /// siblings.
        /// </summary>
        private void RaisePeripheral1PropertyChanged() {
            RaisePropertyChanged(() => Peripheral1Manufacturer);
            RaisePropertyChanged(() => Peripheral1SerialNumber);
            RaisePropertyChanged(() => Peripheral1Model);
            RaisePropertyChanged(() => CustomPeripheral1Type);
        }
        /// <summary>
        /// Every Peripheral1 text setter stores the value and then notifies for the whole group,
        /// even when the value is unchanged.
        /// </summary>
        public string Peripheral1SerialNumber { get { return _peripheral1SerialNumber; } set { _peripheral1SerialNumber = value; RaisePeripheral1PropertyChanged(); } }
        /// <summary>
        /// Not part of the notification group, so changing the peripheral type alone does not raise
        /// the four text notifications.
        /// </summary>
        public EnumListItem<PeripheralTypes> Peripheral1Type { get; set; }
        public string CustomPeripheral1Type {
            get { return _customPeripheral1Type; }
            set { _customPeripheral1Type = value; RaisePeripheral1PropertyChanged(); }
        }
        public string Peripheral1Manufacturer { get { return _peripheral1Manufacturer; } set { _peripheral1Manufacturer = value; RaisePeripheral1PropertyChanged(); } }
        public string Peripheral1Model { get { return _peripheral1Model; } set { _peripheral1Model = value; RaisePeripheral1PropertyChanged(); } }
        /// <summary>
        /// The same grouped notification as RaisePeripheral1PropertyChanged, but for the four
        /// Peripheral2 text properties.
        /// </summary>
        private void RaisePeripheral2PropertyChanged() {
            RaisePropertyChanged(() => Peripheral2Manufacturer);
            RaisePropertyChanged(() => Peripheral2SerialNumber);
            RaisePropertyChanged(() => Peripheral2Model);
            RaisePropertyChanged(() => CustomPeripheral2Type);
        }
        public string Peripheral2SerialNumber { get { return _peripheral2SerialNumber; } set { _peripheral2SerialNumber = value; RaisePeripheral2PropertyChanged(); } }
        /// <summary>
        /// Selected from the same shared PeripheralTypes list as Peripheral1Type, and rematched by
        /// value after each translation rebuild.
        /// </summary>
        public EnumListItem<PeripheralTypes> Peripheral2Type { get; set; }
        public string CustomPeripheral2Type {
            get { return _customPeripheral2Type; }
            set { _customPeripheral2Type = value; RaisePeripheral2PropertyChanged(); }
        }
        public string Peripheral2Manufacturer { get { return _peripheral2Manufacturer; } set { _peripheral2Manufacturer = value; RaisePeripheral2PropertyChanged(); } }
        public string Peripheral2Model { get { return _peripheral2Model; } set { _peripheral2Model = value; RaisePeripheral2PropertyChanged(); } }
        /// <summary>
        /// True only when the certificate type is Canada at the time InitializeViewModel runs.
        /// </summary>
        public bool IsCanadaCertificate { get; private set; }
    }
}
