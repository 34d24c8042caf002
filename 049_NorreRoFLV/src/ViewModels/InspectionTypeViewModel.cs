using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;
using PRIRONOR.Certificates.FLV.Specification;
using YesNoAnswer = PRIRONOR.Certificates.FLV.Models.YesNo;

namespace NorreRo.FLV.ViewModels
{
    /// <summary>
    /// The type of inspection, where it takes place and, for a repair, the repair contract's
    /// details: read from and saved to the certificate's inspection data.
    /// </summary>
    public class InspectionTypeViewModel : FLVBaseViewModel
    {
        private bool _isFocusValid;
        private EnumListItem<TypeOfInspection> _inspectionType;
        private EnumListItem<InspectionLocation> _location;
        private EnumListItem<YesNoAnswer> _contractIncludesRepair;
        private EnumListItem<YesNoAnswer> _changedSparePartWithSerialNumber;

        public InspectionTypeViewModel()
        {
        }

        public InspectionTypeViewModel(IFLVCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new FLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
            InspectionTypes = ListItems(TypeOfInspection.InitialInspection, TypeOfInspection.QuickInitialInspection,
                TypeOfInspection.PeriodicInspection, TypeOfInspection.Repair, TypeOfInspection.QuickRepair);
            Locations = ListItems(InspectionLocation.CustomerSite, InspectionLocation.MTViroflayOffice, InspectionLocation.Other);
            DeviceConfigurations = ListItems(DeviceConfig.AllOEMScalesWithNoSerialNum, DeviceConfig.CompactScale,
                DeviceConfig.ModularScaleWithDigitalInterface, DeviceConfig.ModularScaleWithAnalogInterface);
            YesNo = ListItems(YesNoAnswer.Yes, YesNoAnswer.No);
            TypesOfRepair = ListItems(FLVTypeOfRepair.Voluntary, FLVTypeOfRepair.Prescribed);
        }

        public override FLVScreen ScreenType => FLVScreen.InspectionType;

        private FLVInspectionData Data => CurrentCertificate.InspectionData;

        public IEnumerable<EnumListItem<TypeOfInspection>> InspectionTypes { get; }
        public IEnumerable<EnumListItem<InspectionLocation>> Locations { get; }
        public IEnumerable<EnumListItem<DeviceConfig>> DeviceConfigurations { get; }
        public IEnumerable<EnumListItem<YesNoAnswer>> YesNo { get; }
        public IEnumerable<EnumListItem<FLVTypeOfRepair>> TypesOfRepair { get; }

        public bool IsFocusValid
        {
            get => _isFocusValid;
            set
            {
                var oldValue = _isFocusValid;
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);
                if (oldValue != value) ValidateProperty(() => IsFocusValid);
            }
        }

        /// <summary>The type decides which of the other questions are asked.</summary>
        public EnumListItem<TypeOfInspection> InspectionType
        {
            get => _inspectionType;
            set
            {
                _inspectionType = value;
                RaisePropertyChanged(() => InspectionType);
                RaisePropertyChanged(() => DoesInspectionTypeRequireDeviceConfiguration);
                RaisePropertyChanged(() => AreRepairContractDetailsVisible);
                RaisePropertyChanged(() => IsModelOfSparePartAndSerialNumberVisible);
                RaisePropertyChanged(() => IsCommentRequired);
                ValidateProperty(() => Location);
            }
        }

        public EnumListItem<InspectionLocation> Location
        {
            get => _location;
            set
            {
                _location = value;
                RaisePropertyChanged(() => Location);
                ValidateProperty(() => OtherLocation);
            }
        }

        public string OtherLocation { get; set; }

        /// <summary>An initial inspection records how the instrument is built (compact or modular).</summary>
        public bool DoesInspectionTypeRequireDeviceConfiguration =>
            InspectionType != null && (InspectionType.Value == TypeOfInspection.InitialInspection || InspectionType.Value == TypeOfInspection.QuickInitialInspection);

        public EnumListItem<DeviceConfig> DeviceConfiguration { get; set; }

        /// <summary>An additional inspection has no location of its own to give: the comments say what it is.</summary>
        public bool IsCommentRequired => InspectionType != null && InspectionType.Value == TypeOfInspection.AdditionalInspection;

        public string Comments { get; set; }

        /// <summary>The repair contract is asked about for a repair or a quick repair.</summary>
        public bool AreRepairContractDetailsVisible =>
            InspectionType != null && (InspectionType.Value == TypeOfInspection.Repair || InspectionType.Value == TypeOfInspection.QuickRepair);

        public EnumListItem<YesNoAnswer> ContractIncludesRepair
        {
            get => _contractIncludesRepair;
            set
            {
                _contractIncludesRepair = value;
                RaisePropertyChanged(() => ContractIncludesRepair);
                ValidateProperty(() => OrderNumber);
            }
        }

        public string OrderNumber { get; set; }

        public EnumListItem<YesNoAnswer> ChangedSparePartWithSerialNumber
        {
            get => _changedSparePartWithSerialNumber;
            set
            {
                _changedSparePartWithSerialNumber = value;
                RaisePropertyChanged(() => ChangedSparePartWithSerialNumber);
                RaisePropertyChanged(() => IsModelOfSparePartAndSerialNumberVisible);
            }
        }

        /// <summary>The changed part's model and serial number are asked once a changed part is declared.</summary>
        public bool IsModelOfSparePartAndSerialNumberVisible =>
            AreRepairContractDetailsVisible && ChangedSparePartWithSerialNumber?.Value == YesNoAnswer.Yes;

        public string ModelOfSparePartAndSerialNumber { get; set; }

        public EnumListItem<FLVTypeOfRepair> TypeOfRepair { get; set; }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            InspectionType = Pick(InspectionTypes, Data.InspectionType);
            Location = Pick(Locations, Data.InspectionLocation);
            OtherLocation = Data.OtherLocation;
            DeviceConfiguration = Pick(DeviceConfigurations, Data.DeviceConfigForInspection);
            Comments = Data.Comments;
            ContractIncludesRepair = Pick(YesNo, Data.ContractIncludesRepair);
            OrderNumber = Data.OrderNumber;
            ChangedSparePartWithSerialNumber = Pick(YesNo, Data.ChangedSparePartWithSerialNumber);
            ModelOfSparePartAndSerialNumber = Data.ModelOfSparePartAndSerialNumber;
            TypeOfRepair = Pick(TypesOfRepair, Data.TypeOfRepair);
        }

        public override void UpdateTranslations(bool initialLoad = false)
        {
            base.UpdateTranslations(initialLoad);
            if (InspectionTypes == null) return;
            Retranslate(InspectionTypes);
            Retranslate(Locations);
            Retranslate(DeviceConfigurations);
            Retranslate(YesNo);
            Retranslate(TypesOfRepair);
        }

        /// <summary>Questions not asked for the chosen type are saved empty.</summary>
        protected override void Save()
        {
            Data.InspectionType = InspectionType?.Value;
            Data.InspectionLocation = Location?.Value;
            Data.OtherLocation = Location?.Value == InspectionLocation.Other ? OtherLocation : null;
            Data.DeviceConfigForInspection = DoesInspectionTypeRequireDeviceConfiguration ? DeviceConfiguration?.Value : null;
            Data.Comments = Comments;
            var repair = AreRepairContractDetailsVisible;
            Data.ContractIncludesRepair = repair ? ContractIncludesRepair?.Value : null;
            Data.OrderNumber = repair ? OrderNumber : null;
            Data.ChangedSparePartWithSerialNumber = repair ? ChangedSparePartWithSerialNumber?.Value : null;
            Data.ModelOfSparePartAndSerialNumber = IsModelOfSparePartAndSerialNumberVisible ? ModelOfSparePartAndSerialNumber : null;
            Data.TypeOfRepair = repair ? TypeOfRepair?.Value : null;
            base.Save();

            // Numbered once, from the certificate counter, as the other classic modules' first screens do:
            // user-counter-date-code; the counter advances after the id is built.
            if (CurrentCertificate.CertificateId == null)
            {
                var user = ProxyAccess.Get<PRIRONOR.Certificates.Common.Utils.IDsmUtilitiesWrapper>().GetDsmUserName();
                CurrentCertificate.CertificateId = string.Format("{0}-{1:000}-{2}-{3}", user,
                    NorreRo.Core.Common.CertificateCounterAccess.GetCounter(), System.DateTime.Now.ToString("MMddyy"), CurrentCertificate.Code);
                NorreRo.Core.Common.CertificateCounterAccess.IncrementCounter();
            }
        }

        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }

        public override IEnumerable<Message> GetChildMessages() => Enumerable.Empty<Message>();

        private static EnumListItem<T> Pick<T>(IEnumerable<EnumListItem<T>> items, T? value) where T : struct
            => value == null ? null : items.FirstOrDefault(x => x.Value.Equals(value.Value));
    }
}
