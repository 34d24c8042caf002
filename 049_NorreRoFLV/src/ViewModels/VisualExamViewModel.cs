using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;
using LastRevisionAnswer = PRIRONOR.Certificates.FLV.Models.LastRevisionDate;
using SealStatusAnswer = PRIRONOR.Certificates.FLV.Models.SealStatus;

namespace NorreRo.FLV.ViewModels
{
    /// <summary>
    /// The visual exam of the instrument, as found or as left (the screen's AsFound option picks
    /// the run): the answers are read from and saved to that run, and each non-conform answer is
    /// recorded as a failure of the screen.
    /// </summary>
    public class VisualExamViewModel : FLVBaseViewModel
    {
        private readonly bool _isAsFound;
        private bool _isFocusValid;
        private EnumListItem<YesNo> _metrologyNotebookPresent;
        private EnumListItem<YesNo> _markConformAndPresent;
        private EnumListItem<YesNo> _deviceConform;
        private EnumListItem<LastRevisionDate> _lastRevisionDateCurrent;
        private EnumListItem<YesNo> _isDeviceSuitable;
        private EnumListItem<YesNo> _deviceInstalledAccordance;
        private EnumListItem<OptionalYesNo> _deviceIndication;
        private EnumListItem<StickerOption> _stickerPresent;
        private bool? _isSoftwareSealNotApplicable;

        public VisualExamViewModel()
        {
        }

        public VisualExamViewModel(IFLVCertificate certificate, string screenName, int order, IEnumerable<Options> options)
            : base(certificate, screenName)
        {
            _isAsFound = options == null || !options.Contains(Options.AsLeft);
            Header = new FLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
            YesNoItems = ListItems(YesNo.Yes, YesNo.No);
            OptionalYesNoItems = ListItems(OptionalYesNo.Yes, OptionalYesNo.No, OptionalYesNo.Na);
            ConformItems = ListItems(ConformNonConform.Conform, ConformNonConform.NonConform);
            DataPlateQualities = ListItems(DataPlateQuality.HighlyVisible, DataPlateQuality.BarelyVisible);
            SealStatuses = ListItems(SealStatusAnswer.Conform, SealStatusAnswer.NonConform);
            LastRevisionDates = ListItems(LastRevisionAnswer.Current, LastRevisionAnswer.OutOfDate, LastRevisionAnswer.InitialInspectionLessThanTwoYears, LastRevisionAnswer.MoreThan7Years);
            StickerOptions = ListItems(StickerOption.Yes, StickerOption.No);
        }

        public override FLVScreen ScreenType => _isAsFound ? FLVScreen.VisualExamAsFound : FLVScreen.VisualExamAsLeft;

        private VisualExam Run => _isAsFound ? CurrentCertificate.VisualExamAsFoundRun : CurrentCertificate.VisualExamAsLeftRun;

        public IEnumerable<EnumListItem<YesNo>> YesNoItems { get; }
        public IEnumerable<EnumListItem<OptionalYesNo>> OptionalYesNoItems { get; }
        public IEnumerable<EnumListItem<ConformNonConform>> ConformItems { get; }
        public IEnumerable<EnumListItem<DataPlateQuality>> DataPlateQualities { get; }
        public IEnumerable<EnumListItem<SealStatus>> SealStatuses { get; }
        public IEnumerable<EnumListItem<LastRevisionDate>> LastRevisionDates { get; }
        public IEnumerable<EnumListItem<StickerOption>> StickerOptions { get; }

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

        /// <summary>The notebook holds the last revision, so its questions follow this answer.</summary>
        public EnumListItem<YesNo> MetrologyNotebookPresent
        {
            get => _metrologyNotebookPresent;
            set
            {
                _metrologyNotebookPresent = value;
                RaisePropertyChanged(() => MetrologyNotebookPresent);
                RaisePropertyChanged(() => LastRevisionVisible);
                RaisePropertyChanged(() => LastRevisionDateVisible);
                ValidateProperty(() => LastRepairDate);
            }
        }

        public EnumListItem<YesNo> IssuedNewMetrologyNotebook { get; set; }
        public EnumListItem<ConformNonConform> DataPlateStatus { get; set; }
        public EnumListItem<DataPlateQuality> QualityOfDataPlate { get; set; }
        public EnumListItem<YesNo> SealsOverlapping { get; set; }
        public string SoftwareSeal { get; set; }

        public bool? IsSoftwareSealNotApplicable
        {
            get => _isSoftwareSealNotApplicable;
            set
            {
                _isSoftwareSealNotApplicable = value;
                RaisePropertyChanged(() => IsSoftwareSealNotApplicable);
                ValidateProperty(() => SoftwareSeal);
            }
        }

        public EnumListItem<SealStatus> SealStatus { get; set; }
        public string SealDetails { get; set; }
        public EnumListItem<OptionalYesNo> MoreThanOneSeal { get; set; }
        public string IdentificationOnSeal { get; set; }

        /// <summary>The CE mark is asked about only for a device marked to European rules.</summary>
        public bool IsEuropeanCEVisible =>
            (CurrentCertificate.Device.NationalOrEuropean ?? NationalOrEuropean.Europe) == NationalOrEuropean.Europe;

        public bool MarkConformAndPresentVisible => CurrentCertificate.MarkConformAndPresentVisible();

        public EnumListItem<YesNo> MarkConformAndPresent
        {
            get => _markConformAndPresent;
            set
            {
                _markConformAndPresent = value;
                RaisePropertyChanged(() => MarkConformAndPresent);
            }
        }

        public EnumListItem<YesNo> DeviceConform
        {
            get => _deviceConform;
            set
            {
                _deviceConform = value;
                RaisePropertyChanged(() => DeviceConform);
                RaisePropertyChanged(() => DeviceNotConformReasonRequired);
            }
        }

        public bool DeviceNotConformReasonRequired => DeviceConform?.Value == YesNo.No;
        public string DeviceNotConformReason { get; set; }
        public EnumListItem<YesNo> DisplayWorking { get; set; }

        public bool LastRevisionVisible => MetrologyNotebookPresent?.Value == YesNo.Yes;

        public EnumListItem<LastRevisionDate> LastRevisionDateCurrent
        {
            get => _lastRevisionDateCurrent;
            set
            {
                _lastRevisionDateCurrent = value;
                RaisePropertyChanged(() => LastRevisionDateCurrent);
                RaisePropertyChanged(() => LastRevisionDateVisible);
            }
        }

        /// <summary>The date itself is entered once the notebook's revision has been answered.</summary>
        public bool LastRevisionDateVisible => LastRevisionVisible && LastRevisionDateCurrent != null;
        public DateTime? LastRevisionDate { get; set; }
        public DateTime? LastRepairDate { get; set; }

        public EnumListItem<YesNo> IsDeviceSuitable
        {
            get => _isDeviceSuitable;
            set
            {
                _isDeviceSuitable = value;
                RaisePropertyChanged(() => IsDeviceSuitable);
                RaisePropertyChanged(() => DeviceNotSuitableVisible);
            }
        }

        public bool DeviceNotSuitableVisible => IsDeviceSuitable?.Value == YesNo.No;
        public string DeviceNotSuitableReason { get; set; }

        public EnumListItem<YesNo> DeviceInstalledAccordance
        {
            get => _deviceInstalledAccordance;
            set
            {
                _deviceInstalledAccordance = value;
                RaisePropertyChanged(() => DeviceInstalledAccordance);
                RaisePropertyChanged(() => InstallNotAccordanceReasonVisible);
            }
        }

        public bool InstallNotAccordanceReasonVisible => DeviceInstalledAccordance?.Value == YesNo.No;
        public string DeviceInstallNotAccordanceReason { get; set; }

        public EnumListItem<OptionalYesNo> DeviceIndication
        {
            get => _deviceIndication;
            set
            {
                _deviceIndication = value;
                RaisePropertyChanged(() => DeviceIndication);
                RaisePropertyChanged(() => DeviceIndicationReasonVisible);
            }
        }

        public bool DeviceIndicationReasonVisible => DeviceIndication?.Value == OptionalYesNo.No;
        public string DeviceIndicationReason { get; set; }

        /// <summary>A present sticker asks for its date and id.</summary>
        public EnumListItem<StickerOption> StickerPresent
        {
            get => _stickerPresent;
            set
            {
                _stickerPresent = value;
                RaisePropertyChanged(() => StickerPresent);
                RaisePropertyChanged(() => GreenStickerDateVisible);
                RaisePropertyChanged(() => StickerIdVisible);
            }
        }

        public bool GreenStickerDateVisible => StickerPresent != null && StickerPresent.Value != StickerOption.No;
        public bool StickerIdVisible => GreenStickerDateVisible;
        public DateTime? GreenStickerDate { get; set; }
        public EnumListItem<OptionalYesNo> GreenStickerCurrent { get; set; }
        public string StickerId { get; set; }
        public EnumListItem<YesNo> IsAdditionalNonConforms { get; set; }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            var run = Run;
            MetrologyNotebookPresent = Pick(YesNoItems, run.MetrologyNotebookPresent);
            IssuedNewMetrologyNotebook = Pick(YesNoItems, run.IssuedNewMetrologyNotebook);
            MarkConformAndPresent = Pick(YesNoItems, run.MarkConformAndPresent);
            DataPlateStatus = Pick(ConformItems, run.DataPlateStatus);
            QualityOfDataPlate = Pick(DataPlateQualities, run.QualityOfDataPlate);
            SoftwareSeal = run.SoftwareSeal;
            IsSoftwareSealNotApplicable = run.IsSoftwareSealNotApplicable;
            SealStatus = Pick(SealStatuses, run.SealStatus);
            SealDetails = run.SealDetails;
            SealsOverlapping = Pick(YesNoItems, run.SealsOverlapping);
            MoreThanOneSeal = Pick(OptionalYesNoItems, run.MoreThanOneSeal);
            IdentificationOnSeal = run.IdentificationOnSeal;
            DeviceConform = Pick(YesNoItems, run.DeviceConform);
            DeviceNotConformReason = run.DeviceNotConformReason;
            DisplayWorking = Pick(YesNoItems, run.DisplayWorking);
            LastRevisionDateCurrent = Pick(LastRevisionDates, run.LastRevisionDateCurrent);
            LastRevisionDate = run.LastRevisionDate;
            LastRepairDate = run.LastRepairDate;
            IsDeviceSuitable = Pick(YesNoItems, run.IsDeviceSuitable);
            DeviceNotSuitableReason = run.DeviceNotSuitableReason;
            DeviceInstalledAccordance = Pick(YesNoItems, run.DeviceInstalledAccordance);
            DeviceInstallNotAccordanceReason = run.DeviceInstallNotAccordanceReason;
            DeviceIndication = Pick(OptionalYesNoItems, run.DeviceIndication);
            DeviceIndicationReason = run.DeviceIndicationReason;
            StickerPresent = Pick(StickerOptions, run.StickerPresent);
            GreenStickerDate = run.GreenStickerDate;
            GreenStickerCurrent = Pick(OptionalYesNoItems, run.GreenStickerCurrent);
            StickerId = run.StickerId;
            IsAdditionalNonConforms = Pick(YesNoItems, run.IsAdditionalNonConforms);
        }

        public override void UpdateTranslations(bool initialLoad = false)
        {
            base.UpdateTranslations(initialLoad);
            if (YesNoItems == null) return;
            Retranslate(YesNoItems);
            Retranslate(OptionalYesNoItems);
            Retranslate(ConformItems);
            Retranslate(DataPlateQualities);
            Retranslate(SealStatuses);
            Retranslate(LastRevisionDates);
            Retranslate(StickerOptions);
        }

        /// <summary>
        /// Writes the answers to the run, then records one failure per non-conform answer (rebuilt
        /// on each save) before the base marks the screen failed or not.
        /// </summary>
        protected override void Save()
        {
            var run = Run;
            run.MetrologyNotebookPresent = MetrologyNotebookPresent?.Value;
            run.IssuedNewMetrologyNotebook = IssuedNewMetrologyNotebook?.Value;
            run.MarkConformAndPresent = MarkConformAndPresent?.Value;
            run.DataPlateStatus = DataPlateStatus?.Value;
            run.QualityOfDataPlate = QualityOfDataPlate?.Value;
            run.SoftwareSeal = SoftwareSeal;
            run.IsSoftwareSealNotApplicable = IsSoftwareSealNotApplicable ?? false;
            run.SealStatus = SealStatus?.Value;
            run.SealDetails = SealDetails;
            run.SealsOverlapping = SealsOverlapping?.Value;
            run.MoreThanOneSeal = MoreThanOneSeal?.Value;
            run.IdentificationOnSeal = IdentificationOnSeal;
            run.DeviceConform = DeviceConform?.Value;
            run.DeviceNotConformReason = DeviceNotConformReason;
            run.DisplayWorking = DisplayWorking?.Value;
            run.LastRevisionDateCurrent = LastRevisionDateCurrent?.Value;
            run.LastRevisionDate = LastRevisionDate;
            run.LastRepairDate = LastRepairDate;
            run.IsDeviceSuitable = IsDeviceSuitable?.Value;
            run.DeviceNotSuitableReason = DeviceNotSuitableReason;
            run.DeviceInstalledAccordance = DeviceInstalledAccordance?.Value;
            run.DeviceInstallNotAccordanceReason = DeviceInstallNotAccordanceReason;
            run.DeviceIndication = DeviceIndication?.Value;
            run.DeviceIndicationReason = DeviceIndicationReason;
            run.StickerPresent = StickerPresent?.Value;
            run.GreenStickerDate = GreenStickerDate;
            run.GreenStickerCurrent = GreenStickerCurrent?.Value;
            run.StickerId = StickerId;
            run.IsAdditionalNonConforms = IsAdditionalNonConforms?.Value;

            var screen = ScreenName;
            CurrentCertificate.Failures.RemoveAll(x => x.Screen == screen);
            foreach (var nonConformity in run.GetNonConformities(CurrentCertificate))
            {
                CurrentCertificate.Failures.Add(new Failure { Screen = screen, Message = nonConformity });
            }

            base.Save();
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
