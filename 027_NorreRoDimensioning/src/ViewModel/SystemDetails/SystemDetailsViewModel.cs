/*
 * A view model for the system-details screen of a dimensioning certificate: it copies the
 * certificate's device name, asset number, readability, dimensioning heads and additional devices
 * into bindable properties, and writes them back on Save. On construction or Restore,
 * InitializeConstructor assigns a certificate id if none exists, builds the header and footer,
 * binds the commands and fills both collections from the certificate's device. Adding heads,
 * non-peripheral devices or a specification goes through a DeviceSelectionPopupViewModel shown by
 * SelectDevices. Each add or delete of a device calls TranslateAdditionalDevices, which keeps
 * AdditionalDeviceTypes limited to the translated types not yet in use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using ISFS.WPF.Core.DataModels;
using ISFS.WPF.Core.ViewModels;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.Dimensioning.ViewModel.SystemDetails.SelectionPopup;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Specification;
using Dimension = PRIRONOR.Certificates.Common.Models.Dimension;

namespace NorreRo.Dimensioning.ViewModel.SystemDetails
{
    public class SystemDetailsViewModel : DimensioningBaseViewModel
    {
        /// <summary>
        /// Each entry is a device attached to the system; Save turns every entry into an
        /// AdditionalDevice on the certificate.
        /// </summary>
        public ObservableCollection<AdditionalDeviceViewModel> AdditionalDevices { get; set; }

        private IDsmUtilitiesWrapper _utilitiesWrapper;

        public IDsmUtilitiesWrapper UtilitiesWrapper
        {
            // Resolved once through ProxyAccess on first read and cached for later calls.
            get { return _utilitiesWrapper ?? (_utilitiesWrapper = ProxyAccess.Get<IDsmUtilitiesWrapper>()); }
        }

        /// <summary>
        /// Total number of rows in AdditionalDimHeads, counting the main head.
        /// InitializeDimensioningHeads pads the list with mockups up to this count.
        /// </summary>
        private const int MaxNumberOfAdditionalDimHeads = 3;
        private string assetNumber;
        private Dimension readability;
        private AdditionalDeviceType? selectedAdditionalDeviceType;
        private string systemName;

        /// <summary>
        /// Excluded from data-contract serialization; TranslateAdditionalDevices rebuilds it from
        /// Translations.
        /// </summary>
        [IgnoreDataMember]
        private ObservableDictionary<AdditionalDeviceType, string> additionalDeviceTypes;

        /// <summary>
        /// Creates only empty collections. Commands, header and footer stay unset until
        /// InitializeConstructor runs through the other constructor or Restore.
        /// </summary>
        public SystemDetailsViewModel()
        {
            AdditionalDimHeads = new ObservableCollection<AdditionalDimensioningHeadViewModel>();
            AdditionalDevices = new ObservableCollection<AdditionalDeviceViewModel>();
        }

        public SystemDetailsViewModel(DimensioningCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            InitializeConstructor(screenName);
        }

        /// <summary>
        /// These device types are created locally by AddAdditionalDevices, without a selection
        /// popup or a customer lookup.
        /// </summary>
        private readonly List<AdditionalDeviceType> peripherals = new List<AdditionalDeviceType>
        {
            AdditionalDeviceType.VendiMate,
            AdditionalDeviceType.DispenserHandle,
            AdditionalDeviceType.FoamTower
        };

        [IgnoreDataMember]
        public ObservableDictionary<AdditionalDeviceType, string> AdditionalDeviceTypes
        {
            get { return additionalDeviceTypes; }
            set { additionalDeviceTypes = value; }
        }

        public ObservableCollection<AdditionalDimensioningHeadViewModel> AdditionalDimHeads { get; set; }

        public bool AddAdditionalDeviceEnabled
        {
            // True while at least one translated device type is still unused.
            // TranslateAdditionalDevices raises this property's change notice.
            get { return AdditionalDeviceTypes.Any(); }
        }

        public bool AddDimensioningHeadEnabled
        {
            // True while at least one mockup placeholder is free to be replaced by a real head.
            get { return AdditionalDimHeads.Count(x => x.IsMockup) > 0; }
        }

        public string AssetNumber
        {
            get { return assetNumber; }
            set
            {
                assetNumber = value;
                RaisePropertyChanged("AssetNumber");
            }
        }

        public Dimension Readability
        {
            get { return readability; }
            set
            {
                readability = value;
                RaisePropertyChanged("Readability");
            }
        }

        public AdditionalDeviceType? SelectedAdditionalDeviceType
        {
            get { return selectedAdditionalDeviceType; }
            set
            {
                selectedAdditionalDeviceType = value;
                RaisePropertyChanged("SelectedAdditionalDeviceType");
            }
        }

        public string SystemName
        {
            get { return systemName; }
            set
            {
                systemName = value;
                RaisePropertyChanged("SystemName");
            }
        }

        /// <summary>
        /// Valid only when the base checks pass and every head row and every additional device is
        /// valid. Mockup rows count as well.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return base.IsValid
                    && AdditionalDimHeads.All(x => x.IsValid)
                    && AdditionalDevices.All(x => x.IsValid);
            }
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Merges the messages of all head rows and then all device rows into one sequence for
            // the base view model.
            return AdditionalDimHeads.SelectMany(x => x.Messages)
                .Concat(AdditionalDevices.SelectMany(x => x.Messages));
        }

        public override void Restore(Options option)
        {
            // Base state is restored first, so the rebuild below reads the restored certificate.
            base.Restore(option);
            InitializeConstructor(ScreenName);
        }

        protected override void Save()
        {
            // Writes the screen's values back into CurrentCertificate.Device and then records a
            // clone as PreviousCopy.
            base.Save();
            CurrentCertificate.Device.SystemName = SystemName;
            CurrentCertificate.Device.AssetNumber = AssetNumber;
            // The approval number comes from the main head row. It becomes null when there is no
            // main head.
            CurrentCertificate.Device.ApprovalNumber = AdditionalDimHeads.Where(x => x.IsMainHead).Select(x => x.ApprovalNumber).FirstOrDefault();
            CurrentCertificate.Device.AdditionalDevices = new List<AdditionalDevice>(GetAdditionalDevices());
            CurrentCertificate.Device.AdditionalDimensioningHeads = new List<DimensioningHead>(GetDimensioningHeads());
            PreviousCopy = this.Clone();
        }

        protected override void TranslationsUpdated(object sender, EventArgs e)
        {
            base.TranslationsUpdated(sender, e);
            // Rebuilds the device-type list so its display names follow the new translations.
            TranslateAdditionalDevices();
        }

        #region Commands
        public ISFS.WPF.Core.DelegateCommand LoadAdditionalDevicesCommand { get; private set; }
        public ISFS.WPF.Core.DelegateCommand LoadDimensioningHeadsCommand { get; private set; }
        public ISFS.WPF.Core.DelegateCommand LoadSpecDataCommand { get; private set; }
        public ISFS.WPF.Core.DelegateCommand<AdditionalDimensioningHeadViewModel> DeleteAdditionalDimensioningHeadCommand { get; private set; }
        public ISFS.WPF.Core.DelegateCommand<AdditionalDeviceViewModel> DeleteAdditionalDeviceCommand { get; private set; }
        #endregion

        #region Actions

        /// <summary>
        /// Peripheral types are added directly. Any other type opens a popup filtered by the
        /// customer's location number and keeps only the first selected device. A null type does
        /// nothing.
        /// </summary>
        private async void AddAdditionalDevices(AdditionalDeviceType? additionalDeviceType)
        {
            if (!additionalDeviceType.HasValue)
            {
                return;
            }

            if (peripherals.Contains(additionalDeviceType.Value))
            {
                AdditionalDevices.Add(AdditionalDeviceViewModel.CreateNewPeripherialDevice(this, additionalDeviceType.Value));
                // Retranslating removes the type just added from AdditionalDeviceTypes and moves
                // SelectedAdditionalDeviceType to the next free type.
                TranslateAdditionalDevices();
            }
            else
            {
                // IsBusy covers only the await that builds the popup. It is cleared before the
                // popup is shown.
                IsBusy = true;
                DeviceSelectionPopupViewModel popup = await DeviceSelectionPopupViewModel.CreateAdditionalDevicesPopupAsync(CurrentCertificate.Customer.LocationNumber, additionalDeviceType.Value);
                IsBusy = false;

                var device = SelectDevices(popup)
                    .Select(d => AdditionalDeviceViewModel.CreateTechnicianDashboardDevice(this, d.ToAdditionalDevice()))
                    .FirstOrDefault();
                if (device != null)
                {
                    AdditionalDevices.Add(device);
                    TranslateAdditionalDevices();
                }
            }
        }

        /// <summary>
        /// Each selected head takes the place of the first remaining mockup at that mockup's index,
        /// so the row count stays the same.
        /// </summary>
        private async void AddAdditionalHeads()
        {
            IsBusy = true;
            DeviceSelectionPopupViewModel popup = await DeviceSelectionPopupViewModel.CreateDimensionersPopupAsync(
                CurrentCertificate.Customer.LocationNumber,
                CurrentCertificate.Device.Configuration,
                AdditionalDimHeads.Count(x => x.IsMockup));
            IsBusy = false;

            foreach (var newHead in SelectDevices(popup).Select(d => AdditionalDimensioningHeadViewModel.CreateAdditionalDimensioningHead(this, d.ToDimensioningHead())))
            {
                var mockup = AdditionalDimHeads.First(x => x.IsMockup);
                int index = AdditionalDimHeads.IndexOf(mockup);
                AdditionalDimHeads.RemoveAt(index);
                AdditionalDimHeads.Insert(index, newHead);
            }

            // Raised after the loop because AddDimensioningHeadEnabled depends on how many mockups
            // remain.
            RaisePropertyChanged("AddDimensioningHeadEnabled");
        }

        /// <summary>
        /// Loads a chosen specification into the certificate and rebuilds the screen from it. The
        /// rebuild discards the current head and device rows.
        /// </summary>
        private async void ApplySelectedSpecification()
        {
            bool proceed = false;
            // The callback sets proceed. The check below therefore goes on only if the
            // confirmation callback has already run by the time RaiseVerifyChange returns.
            ScreenEventManager.RaiseVerifyChange(Translations["ConfirmSpecificationApply"], () => { proceed = true; }, null, false);
            if (!proceed)
            {
                return;
            }

            IsBusy = true;
            DeviceSelectionPopupViewModel popup = await DeviceSelectionPopupViewModel.CreateSpecificationPopupAsync(
                CurrentCertificate.StartCode,
                CurrentCertificate.Customer.LocationNumber,
                CurrentCertificate.Device.Configuration);
            IsBusy = false;

            var specification = SelectDevices(popup).Select(d => d.ToSpecification()).FirstOrDefault();
            if (specification == null)
            {
                return;
            }

            CurrentCertificate.LoadSpecification(specification);
            // Re-runs the full initialisation, so every collection and property reflects the
            // loaded specification.
            InitializeConstructor(ScreenName);
            // Later screens are cleared after the specification is loaded.
            ClearFollowingScreens();
        }

        private void DeleteAdditionalDevice(AdditionalDeviceViewModel viewModel)
        {
            ScreenEventManager.RaiseVerifyChange(
                string.Format(Translations["AdditionalDeviceDeleteVerification"], viewModel.Type),
                () =>
                {
                    AdditionalDevices.Remove(viewModel);
                    // Retranslating makes the removed device's type available again in
                    // AdditionalDeviceTypes.
                    TranslateAdditionalDevices();
                    Validate();
                },
                null,
                false);
        }

        private void DeleteAdditionalDimHead(AdditionalDimensioningHeadViewModel viewModel)
        {
            ScreenEventManager.RaiseVerifyChange(
                string.Format(Translations["AdditionalDimensioningHeadDeleteVerification"], viewModel.SerialNumber),
                () =>
                {
                    AdditionalDimHeads.Remove(viewModel);
                    // The remaining rows re-check their serial numbers after the deletion. ToList
                    // iterates over a snapshot of the collection.
                    AdditionalDimHeads.ToList().ForEach(x => x.ValidateSerialNumber());
                    // A mockup is appended so the list keeps its row count. For example, with a
                    // main head, one real head and one mockup, deleting the real head leaves a
                    // main head and two mockups.
                    AdditionalDimHeads.Add(AdditionalDimensioningHeadViewModel.CreateMockup());
                    Validate();
                },
                null,
                false);
            RaisePropertyChanged("AddDimensioningHeadEnabled");
        }

        #endregion

        private IEnumerable<AdditionalDevice> GetAdditionalDevices()
        {
            return AdditionalDevices.Select(x => x.ToModel());
        }

        private IEnumerable<DimensioningHead> GetDimensioningHeads()
        {
            // Mockup rows and the main head are excluded. The main head is saved separately
            // through ApprovalNumber.
            return AdditionalDimHeads.Where(x => !x.IsMockup && !x.IsMainHead).Select(head => head.ToModel());
        }

        /// <summary>
        /// Shared setup used by the certificate constructor, Restore and
        /// ApplySelectedSpecification. It replaces both collections and all commands on each call.
        /// </summary>
        private void InitializeConstructor(string screenName)
        {
            // An id is generated only for a certificate that has none. The counter is incremented
            // after it is read, so the next certificate gets the following number.
            if (CurrentCertificate.CertificateId == null)
            {
                string userName = UtilitiesWrapper.GetDsmUserName();
                int counter = CertificateCounterAccess.GetCounter();
                // The format is the user name, then the counter padded to three digits, then the
                // current date as MMddyy, then the start code in upper case. For example, a
                // counter of 7 appears as "007".
                CurrentCertificate.CertificateId = string.Format("{0}-{1:000}-{2:MMddyy}-{3}", userName, counter, DateTime.Now, CurrentCertificate.StartCode.ToUpperInvariant());
                CertificateCounterAccess.IncrementCounter();
            }

            Header = new DimensioningCertificateHeaderViewModel(this, screenName, true, Options.None);
            Footer = new DimensioningGenericCertificateFooterViewModel(this);

            AdditionalDimHeads = new ObservableCollection<AdditionalDimensioningHeadViewModel>();
            AdditionalDevices = new ObservableCollection<AdditionalDeviceViewModel>();

            LoadSpecDataCommand = new ISFS.WPF.Core.DelegateCommand(ApplySelectedSpecification);
            LoadAdditionalDevicesCommand = new ISFS.WPF.Core.DelegateCommand(() => AddAdditionalDevices(SelectedAdditionalDeviceType));
            LoadDimensioningHeadsCommand = new ISFS.WPF.Core.DelegateCommand(AddAdditionalHeads);
            DeleteAdditionalDimensioningHeadCommand = new ISFS.WPF.Core.DelegateCommand<AdditionalDimensioningHeadViewModel>(DeleteAdditionalDimHead);
            DeleteAdditionalDeviceCommand = new ISFS.WPF.Core.DelegateCommand<AdditionalDeviceViewModel>(DeleteAdditionalDevice);

            SystemName = CurrentCertificate.Device.SystemName;
            AssetNumber = CurrentCertificate.Device.AssetNumber;
            Readability = CurrentCertificate.Device.Configuration.Readability.Clone() as Dimension;

            // Heads and devices are built before the translation step, because
            // TranslateAdditionalDevices filters types by the devices already present.
            InitializeDimensioningHeads(CurrentCertificate.Device);
            InitializeAdditionalDevices(CurrentCertificate.Device);
            TranslateAdditionalDevices();
        }

        private void InitializeAdditionalDevices(DimensioningSystem dimensioningSystem)
        {
            // Existing rows are cleared before the certificate's devices are copied in as new view
            // models.
            AdditionalDevices.Clear();
            foreach (AdditionalDevice device in dimensioningSystem.AdditionalDevices)
            {
                AdditionalDevices.Add(AdditionalDeviceViewModel.CreateAdditionalDevice(this, device));
            }
            RaisePropertyChanged("AdditionalDevices");
        }

        private void InitializeDimensioningHeads(DimensioningSystem dimensioningSystem)
        {
            // The main head is always the first row, followed by the certificate's additional
            // heads.
            AdditionalDimHeads = new ObservableCollection<AdditionalDimensioningHeadViewModel>
            {
                AdditionalDimensioningHeadViewModel.CreateMainDimensioninHead(this, dimensioningSystem)
            };
            foreach (DimensioningHead dimensioningHead in dimensioningSystem.AdditionalDimensioningHeads)
            {
                AdditionalDimHeads.Add(AdditionalDimensioningHeadViewModel.CreateAdditionalDimensioningHead(this, dimensioningHead));
            }
            // Pads the list with mockups up to three rows in total. With a main head and one
            // additional head, one mockup is added. With three or more additional heads, none is
            // added.
            while (AdditionalDimHeads.Count < MaxNumberOfAdditionalDimHeads)
            {
                AdditionalDimHeads.Add(AdditionalDimensioningHeadViewModel.CreateMockup());
            }
            RaisePropertyChanged("AdditionalDimHeads");
        }

        /// <summary>
        /// Sets IsModal around showing the popup, then reads the popup's result. A cancelled popup
        /// or an empty selection yields an empty sequence, so callers add nothing.
        /// </summary>
        private IEnumerable<DeviceViewModel> SelectDevices(DeviceSelectionPopupViewModel popup)
        {
            IsModal = true;
            ScreenEventManager.RaiseShowPopup(popup);
            IsModal = false;

            if (popup.IsCancelled || !popup.SelectedDevices.Any())
            {
                return Enumerable.Empty<DeviceViewModel>();
            }
            return popup.SelectedDevices;
        }

        /// <summary>
        /// Builds AdditionalDeviceTypes from the enum names of AdditionalDeviceType. A type is kept
        /// only if no device of that type exists yet and Translations has a key matching its name,
        /// ignoring case.
        /// </summary>
        private void TranslateAdditionalDevices()
        {
            var translatedTypes =
                from item in PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof(AdditionalDeviceType)).Select(x => new { x.Key, x.Value })
                where AdditionalDevices.All(device => device.Type != (AdditionalDeviceType)item.Key)
                join translation in Translations on item.Key.ToString().ToUpperInvariant() equals translation.Key.ToUpperInvariant() into j
                from joined in j.DefaultIfEmpty()
                where !default(KeyValuePair<string, string>).Equals(joined)
                group joined by joined.Key.ToUpperInvariant() into g
                select new
                {
                    // The upper-cased group key is turned back into the enum value with a
                    // case-insensitive parse.
                    Key = (AdditionalDeviceType)Enum.Parse(typeof(AdditionalDeviceType), g.Key, true),
                    Value = g.Select(x => x.Value).FirstOrDefault()
                };

            AdditionalDeviceTypes = new ObservableDictionary<AdditionalDeviceType, string>(translatedTypes.ToDictionary(x => x.Key, x => x.Value));
            // The first remaining type becomes the selection. The selection is null when every
            // type is in use or untranslated.
            SelectedAdditionalDeviceType = AdditionalDeviceTypes.Any()
                ? AdditionalDeviceTypes.FirstOrDefault().Key
                : null;

            RaisePropertyChanged("AdditionalDeviceTypes");
            RaisePropertyChanged("AddAdditionalDeviceEnabled");
        }
    }
}
