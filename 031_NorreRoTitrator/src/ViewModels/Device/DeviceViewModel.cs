using System;
using System.Collections.ObjectModel;
using System.Linq;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels.Device
{
    /// <summary>
    /// The titrator's device screen: the work order, the instrument's firmware, its burette, its
    /// integrated and interchangeable boards, dosing units and titrator details, the customer's
    /// contact and the memo. Which fields show follows the flags the device initializer set from
    /// the model's settings; saving writes the entries back to the certificate's device, customer
    /// and remarks.
    /// </summary>
    public class DeviceViewModel : TitratorBaseViewModel
    {
        private string _workOrderNumber;
        private string _instrumentFirmwareVersion;
        private string _buretteType;
        private double? _specifiedVolume;
        private bool _isSerialNoOnGlass;
        private string _contactName;
        private string _contactEmail;
        private string _contactPhone;
        private string _memo;

        public DeviceViewModel(ITitratorCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new TitratorGenericHeaderViewModel(this, screenName);
            Footer = new TitratorGenericFooterViewModel(this);
            Load();
        }

        private TitratorDevice Device => CurrentCertificate.Device;

        public string Model => Device.Model;

        public string WorkOrderNumber { get => _workOrderNumber; set { _workOrderNumber = value; RaisePropertyChanged(() => WorkOrderNumber); } }

        public string InstrumentFirmwareVersion { get => _instrumentFirmwareVersion; set { _instrumentFirmwareVersion = value; RaisePropertyChanged(() => InstrumentFirmwareVersion); } }

        public string BuretteType { get => _buretteType; set { _buretteType = value; RaisePropertyChanged(() => BuretteType); } }

        public double? SpecifiedVolume { get => _specifiedVolume; set { _specifiedVolume = value; RaisePropertyChanged(() => SpecifiedVolume); } }

        public bool IsSerialNoOnGlass { get => _isSerialNoOnGlass; set { _isSerialNoOnGlass = value; RaisePropertyChanged(() => IsSerialNoOnGlass); } }

        public string ContactName { get => _contactName; set { _contactName = value; RaisePropertyChanged(() => ContactName); } }

        public string ContactEmail { get => _contactEmail; set { _contactEmail = value; RaisePropertyChanged(() => ContactEmail); } }

        public string ContactPhone { get => _contactPhone; set { _contactPhone = value; RaisePropertyChanged(() => ContactPhone); } }

        public string Memo { get => _memo; set { _memo = value; RaisePropertyChanged(() => Memo); } }

        public bool IsBuretteTypeComboVisible => Device.IsBuretteTypeComboVisible;

        public bool IsSpecifiedVolumeEnabled => Device.IsSpecifiedVolumeEnabled;

        public bool IsSerialNoOnGlassEnabled => Device.IsSerialNoOnGlassEnabled;

        /// <summary> The burette fields of the titrator details apply when the model takes a burette test. </summary>
        public bool IsBuretteFieldsEnabled => Device.BuretteTestEnabled;

        /// <summary> The titrator details are entered while the screen can be edited. </summary>
        public bool IsTitratorFieldsReadOnly => !IsEditingEnabled;

        public bool InterchangeableBoardDetailsEnabled => Device.InterchangeableBoardEnabled;

        public bool DosingUnitsEnabled => Device.DosingUnitEnabled;

        public ObservableCollection<IntegratedBoardDetailViewModel> IntegratedBoardDetails { get; private set; }

        public ObservableCollection<InterchangeableBoardDetailsViewModel> InterchangeableBoardDetails { get; private set; }

        public ObservableCollection<DosingUnitViewModel> DosingUnits { get; private set; }

        public TitratorDetailVM TitratorDetail { get; private set; }

        /// <summary>The screen moves on only when its boards, dosing units and titrator details pass their own rules too.</summary>
        public override bool IsValid => base.IsValid && IntegratedBoardDetails.All(x => x.IsValid) && InterchangeableBoardDetails.All(x => x.IsValid)
            && DosingUnits.All(x => x.IsValid) && TitratorDetail.IsValid;

        private void Load()
        {
            WorkOrderNumber = CurrentCertificate.ServiceOrderNumber;
            InstrumentFirmwareVersion = Device.InstrumentFirmwareVersion;
            BuretteType = Device.BuretteType;
            SpecifiedVolume = Device.SpecifiedVolume;
            IsSerialNoOnGlass = Device.IsSerialNoOnGlass;
            ContactName = CurrentCertificate.Customer.ContactName;
            ContactEmail = CurrentCertificate.Customer.ContactEmail;
            ContactPhone = CurrentCertificate.Customer.ContactPhone;
            Memo = CurrentCertificate.Remarks;
            var boardTypes = Enum.GetNames(typeof(InterchangeableBoardType));
            IntegratedBoardDetails = new ObservableCollection<IntegratedBoardDetailViewModel>(
                Device.IntegratedBoardDetails.Select(x => new IntegratedBoardDetailViewModel(this, x)));
            InterchangeableBoardDetails = new ObservableCollection<InterchangeableBoardDetailsViewModel>(
                Device.InterchangeableBoardDetails.Select(x => new InterchangeableBoardDetailsViewModel(this, x, boardTypes, () => RaisePropertyChanged(() => InterchangeableBoardDetails))));
            DosingUnits = new ObservableCollection<DosingUnitViewModel>(Device.DosingUnits.Select(x => new DosingUnitViewModel(this, x)));
            TitratorDetail = new TitratorDetailVM(this, Device.TitratorDetail ?? new PRIRONOR.Certificates.Titrator.Models.TitratorDetail());
        }

        protected override void Save()
        {
            base.Save();
            // Numbered once, from the certificate counter, as the other classic modules' first screens do:
            // user-counter-date-code; the counter advances after the id is built.
            if (CurrentCertificate.CertificateId == null)
            {
                var user = ProxyAccess.Get<PRIRONOR.Certificates.Common.Utils.IDsmUtilitiesWrapper>().GetDsmUserName();
                CurrentCertificate.CertificateId = string.Format("{0}-{1:000}-{2}-{3}", user,
                    NorreRo.Core.Common.CertificateCounterAccess.GetCounter(), DateTime.Now.ToString("MMddyy"), CurrentCertificate.Code);
                NorreRo.Core.Common.CertificateCounterAccess.IncrementCounter();
            }
            CurrentCertificate.ServiceOrderNumber = WorkOrderNumber;
            Device.InstrumentFirmwareVersion = InstrumentFirmwareVersion;
            Device.BuretteType = BuretteType;
            Device.SpecifiedVolume = SpecifiedVolume;
            Device.IsSerialNoOnGlass = IsSerialNoOnGlass;
            CurrentCertificate.Customer.ContactName = ContactName;
            CurrentCertificate.Customer.ContactEmail = ContactEmail;
            CurrentCertificate.Customer.ContactPhone = ContactPhone;
            CurrentCertificate.Remarks = Memo;
            Device.IntegratedBoardDetails = IntegratedBoardDetails.Select(x => x.ToModel()).ToList();
            // A slot left without a type (which its rules allow) is kept without one; ToModel refuses it.
            Device.InterchangeableBoardDetails = InterchangeableBoardDetails.Select(x => x.Selected ? x.ToModel()
                : new PRIRONOR.Certificates.Titrator.Models.InterchangeableBoardDetail(x.Slot, x.IsEnabled, null, x.ChipId, x.FirmwareVersion)).ToList();
            Device.DosingUnits = DosingUnits.Select(x => x.ToModel()).ToList();
            Device.TitratorDetail = TitratorDetail.ToModel();
        }
    }
}
