/*
 * Drives the results screen of an FLV certificate. It builds summary texts from the certificate's
 * failures and its as-found visual exam. It decides which sticker applies, proposes a next
 * inspection date, and collects seal counts, sticker data, comments and applicant data. On
 * entering, it recomputes nonconformity from the failures, picks a footer and sets the default
 * date. When translations change, it retranslates its lists and re-raises the text properties. On
 * Save, it copies the inputs into ResultsScreenRun and marks the certificate complete; when no
 * sticker applies, it also stores a checksum of the serialized certificate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels
{
    public partial class ResultsViewModel : FLVBaseViewModel
    {
        /// <summary>
        /// Static cache for the weight unit service, filled on first access through
        /// WeightUnitConversion and shared by all instances.
        /// </summary>
        private static PRIRONOR.Certificates.Common.Utils.IWeightUnitConversion _weightUnitConversion;

        #region consts
        /// <summary>
        /// Fixed value that SetDefaultInspectionDate assigns to prescribed-part, initial and repair
        /// inspections instead of computing a date.
        /// </summary>
        private static readonly DateTime DefaultNextInspectionDateForPrescribed = new DateTime(2000, 1, 1);
        /// <summary>
        /// Failures from this screen carry their message as plain text, so TestFailed shows it
        /// without translating it.
        /// </summary>
        private const string AdditionalNonConformsScreenName = "AdditionalNonConforms";
        #endregion

        /// <summary>
        /// Reads the flag that ResultsViewModel_OnEntering sets from the failures. Because it is
        /// computed, its change is raised by hand there.
        /// </summary>
        public bool IsConform => !CurrentCertificate.IsNonConform;

        private string ConformDisplay => IsConform ? Translations["Conform"] : Translations["NonConform"];

        private string FormatWithConformityInfo(string inspectiontype)
        {
            return inspectiontype + ": " + ConformDisplay;
        }

        private bool _showAsFoundNonConformsRemarks;
        private bool _showAsFoundOtherRemarks;

        public IEnumerable<EnumListItem<YesNo>> YesNo { get; }

        /// <summary>
        /// Repair and QuickRepair share one translation key, and so do Initial and InitialQuick.
        /// Any other or missing type gives an empty string. A conforming periodic inspection reads
        /// as "&lt;PeriodicInspection&gt;: &lt;Conform&gt;" in the current language.
        /// </summary>
        public string InspectionType
        {
            get
            {
                switch (CurrentCertificate.InspectionData.InspectionType)
                {
                    case TypeOfInspection.QuickRepair:
                        return FormatWithConformityInfo(Translations["RepairConform"]);
                    case TypeOfInspection.Repair:
                        return FormatWithConformityInfo(Translations["RepairConform"]);
                    case TypeOfInspection.Initial:
                        return FormatWithConformityInfo(Translations["InitialInspectionConform"]);
                    case TypeOfInspection.InitialQuick:
                        return FormatWithConformityInfo(Translations["InitialInspectionConform"]);
                    case TypeOfInspection.PeriodicInspection:
                        return FormatWithConformityInfo(Translations["PeriodicInspection"]);
                }
                return "";
            }
        }

        /// <summary>
        /// Empty when there are no failures and no Nok additional nonconformities. Otherwise it is
        /// the translated heading, then one line per failure, then a section of additional items.
        /// For one failure with screen S and message M and no additional items, the result is
        /// "FollowingTestsFailed\nS - M", with each part translated.
        /// </summary>
        public string TestFailed
        {
            get
            {
                // A null list counts as empty, and only Nok entries are listed.
                var additionalNonConforms = CurrentCertificate.VisualExamAsLeftRun.AdditionalNonConforms?.Where(o => o.Type == AdditionalNonConformType.Nok).ToArray() ??
                                         Array.Empty<AdditionalNonConform>();
                if (CurrentCertificate.Failures.Count == 0 && !additionalNonConforms.Any())
                {
                    return string.Empty;
                }

                var failures = CurrentCertificate.Failures.Count == 0 ? string.Empty :
                        "\n" + string.Join(
                            "\n",
                            CurrentCertificate.Failures.Select(x => Translations[x.Screen] + " - " + (x.Screen == AdditionalNonConformsScreenName ? x.Message : Translations[x.Message])));

                // The heading and its lines are added only when at least one Nok item exists.
                // Descriptions and statuses are shown untranslated.
                var additionalHeader = additionalNonConforms.Any() ? "\n" + Translations[AdditionalNonConformsScreenName] + "\n" : String.Empty;
                var additionalTexts = (additionalNonConforms.Any())
                    ? string.Join("\n", additionalNonConforms.Select(o => o.Description + " - " + o.Status))
                    : String.Empty;
                var additional = additionalHeader + additionalTexts;
                return Translations["FollowingTestsFailed"] + failures + additional;
            }
        }

        public bool ShowAsFoundNonConformsRemarks
        {
            get
            {
                return _showAsFoundNonConformsRemarks;
            }
            set
            {
                _showAsFoundNonConformsRemarks = value;
                RaisePropertyChanged(() => ShowAsFoundNonConformsRemarks);
            }
        }

        /// <summary>
        /// Reading this text resets ShowAsFoundNonConformsRemarks and sets it again when a remark
        /// line is added, so the flag follows the last read of this getter. The heading is returned
        /// even when no remark applies.
        /// </summary>
        public string VisualExamAsFoundNonConforms
        {
            get
            {
                var sealStatus = string.Empty;
                var deviceConform = string.Empty;

                ShowAsFoundNonConformsRemarks = false;
                VisualExam visualExam = CurrentCertificate.VisualExamAsFoundRun;
                // A line is added only when the stored answer equals Yes and the detail text is
                // not blank.
                if (visualExam.SealStatus == SealStatus.Yes &&
                  !string.IsNullOrWhiteSpace(visualExam.SealDetails))
                {
                    sealStatus = string.Format(Translations["WhatIsSealStatus"], visualExam.SealDetails) + "\n";
                    ShowAsFoundNonConformsRemarks = true;
                }
                if (visualExam.DeviceConform == PRIRONOR.Certificates.FLV.Models.YesNo.Yes &&
                  !string.IsNullOrWhiteSpace(visualExam.DeviceNotConformReason))
                {
                    deviceConform = string.Format(Translations["DoesDeviceConform"], visualExam.DeviceNotConformReason) + "\n";
                    ShowAsFoundNonConformsRemarks = true;
                }

                return Translations["VisualExam"] + " " + Translations["AsFoundNonConformityRemarks"] + ":\n" + sealStatus + deviceConform;
            }
        }

        public bool ShowAsFoundOtherRemarks
        {
            get
            {
                return _showAsFoundOtherRemarks;
            }
            set
            {
                _showAsFoundOtherRemarks = value;
                RaisePropertyChanged(() => ShowAsFoundOtherRemarks);
            }
        }

        /// <summary>
        /// Works like VisualExamAsFoundNonConforms: reading this text resets and then sets
        /// ShowAsFoundOtherRemarks. Each remark shows the translated question, an answer of the
        /// translated "No", and the reason where one exists.
        /// </summary>
        public string VisualExamAsFoundOtherRemarks
        {
            get
            {
                var deviceSuitable = string.Empty;
                var deviceInstalledInAccordance = string.Empty;
                var greenStickerCurrent = string.Empty;

                ShowAsFoundOtherRemarks = false;
                var visualExam = CurrentCertificate.VisualExamAsFoundRun;
                if (visualExam.IsDeviceSuitable == PRIRONOR.Certificates.FLV.Models.YesNo.Yes && !string.IsNullOrWhiteSpace(visualExam.DeviceNotSuitableReason))
                {
                    deviceSuitable = Translations["IsDeviceSuitable"] + "\n"
                        + Translations["Answer"] + ": " + Translations["No"] + "\n"
                        + Translations["Reason"] + ": " + visualExam.DeviceNotSuitableReason + "\n";
                    ShowAsFoundOtherRemarks = true;
                }
                if (visualExam.DeviceInstalledAccordance == PRIRONOR.Certificates.FLV.Models.YesNo.Yes && !string.IsNullOrWhiteSpace(visualExam.DeviceInstallNotAccordanceReason))
                {
                    deviceInstalledInAccordance = Translations["IsDeviceInstalledInAccordance"] + "\n"
                        + Translations["Answer"] + ": " + Translations["No"] + "\n"
                        + Translations["Reason"] + ": " + visualExam.DeviceInstallNotAccordanceReason + "\n";
                    // Once an earlier remark was added, a newline is put in front, so remarks are
                    // split by a blank line. Otherwise this is the first remark and turns the flag
                    // on.
                    if (ShowAsFoundOtherRemarks)
                    {
                        deviceInstalledInAccordance = "\n" + deviceInstalledInAccordance;
                    }
                    else
                    {
                        ShowAsFoundOtherRemarks = true;
                    }
                }
                // The green sticker remark needs both a present sticker and a Yes on the
                // current-date answer.
                if (visualExam.StickerPresent == StickerOption.Yes)
                {
                    if (visualExam.GreenStickerCurrent == OptionalYesNo.Yes)
                    {
                        greenStickerCurrent = Translations["IfGreenStickerDateCurrent"] + "\n"
                            + Translations["Answer"] + ": " + Translations["No"] + "\n";
                        if (ShowAsFoundOtherRemarks)
                        {
                            greenStickerCurrent = "\n" + greenStickerCurrent;
                        }
                        else
                        {
                            ShowAsFoundOtherRemarks = true;
                        }
                    }
                }
                return Translations["VisualExam"] + " " + Translations["AsFoundOtherRemarks"] + ":\n" + deviceSuitable + deviceInstalledInAccordance + greenStickerCurrent;
            }
        }

        /// <summary>
        /// Final only when no sticker applies; otherwise the sticker printing screen follows and saves.
        /// </summary>
        public override bool IsFinalViewModel => !AnySticker;

        /// <summary>
        /// Only builds the lists. There is no header or footer and no OnEntering handler, so the
        /// entering logic never runs for this instance.
        /// </summary>
        public ResultsViewModel()
        {
            YesNo = this.ListItems(PRIRONOR.Certificates.FLV.Models.YesNo.No, PRIRONOR.Certificates.FLV.Models.YesNo.Yes);
            StickerSizeOptions = this.EnumListItems(CreateStickerSizeOptions());
            ShowAsFoundNonConformsRemarks = false;
            ShowAsFoundOtherRemarks = false;
        }

        /// <summary>
        /// Hooks OnEntering, so conformity, footer and default date are recomputed each time the
        /// screen is entered.
        /// </summary>
        public ResultsViewModel(IFLVCertificate certificate, string screenName)
          : base(certificate, screenName)
        {
            Header = new FLVCertificateHeaderViewModel(this, screenName);
            Footer = new FinalFooterViewModel(this);
            YesNo = this.ListItems(PRIRONOR.Certificates.FLV.Models.YesNo.No, PRIRONOR.Certificates.FLV.Models.YesNo.Yes);
            StickerSizeOptions = this.EnumListItems(CreateStickerSizeOptions());
            ShowAsFoundNonConformsRemarks = false;
            ShowAsFoundOtherRemarks = false;
            OnEntering += ResultsViewModel_OnEntering;
        }

        private IEnumerable<StickerSize> CreateStickerSizeOptions()
        {
            yield return PRIRONOR.Certificates.FLV.Models.StickerSize.Normal;
            yield return PRIRONOR.Certificates.FLV.Models.StickerSize.Special;
        }

        public override FLVScreen ScreenType => FLVScreen.Results;

        public override bool IsSkippable => false;

        /// <summary>
        /// Lists and translated texts are refreshed only when a dictionary is present.
        /// </summary>
        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);
            if (Translations != null)
            {
                UpdateLists();
                UpdatePropertiesWithTranslationUsage();
            }
        }

        private void UpdatePropertiesWithTranslationUsage()
        {
            RaisePropertyChanged("TestFailed");
            RaisePropertyChanged("InspectionType");
            RaisePropertyChanged("VisualExamAsFoundNonConforms");
            RaisePropertyChanged("VisualExamAsFoundOtherRemarks");
        }

        /// <summary>
        /// Each selection is matched again by value against the retranslated items. When no
        /// applicant answer is selected, the lookup yields null and that setter ignores it. A null
        /// sticker size stays null.
        /// </summary>
        private void UpdateLists()
        {
            this.Retranslate(YesNo);
            IsInspectionApplicantCustomer = YesNo.FirstOrDefault(a => a.Value == IsInspectionApplicantCustomer?.Value);
            this.Retranslate(StickerSizeOptions);
            StickerSize = StickerSizeOptions.FirstOrDefault(x => x.Value == StickerSize?.Value);
        }

        #region private methods
        private void ResultsViewModel_OnEntering()
        {
            // This must run first: AnySticker, IsConform and SetDefaultInspectionDate all read
            // IsNonConform.
            CurrentCertificate.IsCertificateFailed = CurrentCertificate.IsNonConform = IsCertificateNonConform();
            // With a sticker to print the footer moves on to sticker printing instead of closing.
            Footer = AnySticker ? new FooterViewModel(this) : (BaseFooterViewModel)new FinalFooterViewModel(this);
            SetDefaultInspectionDate();
            // IsConform has no setter of its own, so the view is told here that it may have
            // changed.
            RaisePropertyChanged("IsConform");
        }
        #endregion

        public IEnumerable<EnumListItem<StickerSize>> StickerSizeOptions { get; }

        private string _commentsSection;
        public string CommentsSection
        {
            get => _commentsSection;
            set
            {
                _commentsSection = value;
                RaisePropertyChanged(() => CommentsSection);
            }
        }

        private int? _sealPlasticMetal;
        public int? SealPlasticMetal
        {
            get => _sealPlasticMetal;
            set
            {
                _sealPlasticMetal = value;
                RaisePropertyChanged(() => SealPlasticMetal);
            }
        }

        private int? _sealSticker;
        public int? SealSticker
        {
            get => _sealSticker;
            set
            {
                _sealSticker = value;
                RaisePropertyChanged(() => SealSticker);
            }
        }

        /// <summary>
        /// Always reports editing as enabled; the setter only passes the value to the base class.
        /// </summary>
        public override bool IsEditingEnabled
        {
            get { return true; }
            set { base.IsEditingEnabled = value; }
        }

        private bool _isFocusValid;
        public bool IsFocusValid
        {
            get
            {
                return _isFocusValid;
            }
            set
            {
                // Validation reruns only when the value really changes, while the change
                // notification is raised on every set.
                var oldValue = _isFocusValid;
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);
                if (oldValue != value)
                {
                    ValidateProperty(() => IsFocusValid);
                }
            }
        }

        private DateTime? _nextInspectionDate;
        public DateTime? NextInspectionDate
        {
            get
            {
                return this._nextInspectionDate;
            }
            set
            {
                this._nextInspectionDate = value;
                RaisePropertyChanged(() => NextInspectionDate);
            }
        }

        private EnumListItem<YesNo> _isInspectionApplicantCustomer;

        /// <summary>
        /// A null value is ignored, so the selection cannot be cleared. Each accepted value
        /// refreshes the address visibility and may fill or clear the default address.
        /// </summary>
        public EnumListItem<YesNo> IsInspectionApplicantCustomer
        {
            get
            {
                return _isInspectionApplicantCustomer;
            }
            set
            {
                if (value == null) return;
                this._isInspectionApplicantCustomer = value;
                RaisePropertyChanged(() => IsInspectionApplicantCustomer);
                RaisePropertyChanged(() => IsApplicantAddressVisible);

                SetDefaultDataForInspectionApplicantCustomer(_isInspectionApplicantCustomer?.Value);
            }
        }

        private const string ApplicantAddressTranslationKey = "DefaultApplicantAddress";

        private string _applicantAddress;

        public string ApplicantAddress
        {
            get
            {
                return _applicantAddress;
            }
            set
            {
                this._applicantAddress = value;
                RaisePropertyChanged(() => ApplicantAddress);
            }
        }

        public bool IsApplicantAddressVisible => this.IsInspectionApplicantCustomer?.Value == PRIRONOR.Certificates.FLV.Models.YesNo.Yes;

        /// <summary>
        /// The first read resolves the service from Proxy.Current and keeps it in the static field
        /// for later reads.
        /// </summary>
        private static PRIRONOR.Certificates.Common.Utils.IWeightUnitConversion WeightUnitConversion => _weightUnitConversion ?? (_weightUnitConversion = Proxy.Current.Get<PRIRONOR.Certificates.Common.Utils.IWeightUnitConversion>());

        /// <summary>
        /// Acts only for periodic inspections. A Yes with a blank address fills in the translated
        /// default address. Any other answer clears the address only if it still equals that
        /// default, so text the user typed is kept.
        /// </summary>
        private void SetDefaultDataForInspectionApplicantCustomer(YesNo? isInspectionApplicantCustomer)
        {
            if (CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.PeriodicInspection)
            {
                if (isInspectionApplicantCustomer == PRIRONOR.Certificates.FLV.Models.YesNo.Yes && string.IsNullOrWhiteSpace(ApplicantAddress))
                {
                    ApplicantAddress = Translations[ApplicantAddressTranslationKey];
                }
                else if (isInspectionApplicantCustomer != PRIRONOR.Certificates.FLV.Models.YesNo.Yes && ApplicantAddress == Translations[ApplicantAddressTranslationKey])
                {
                    ApplicantAddress = null;
                }
            }
        }

        /// <summary>
        /// The checks run in order. Prescribed-part, initial and repair inspections get the fixed
        /// date and return, even when nonconforming. A missing inspection type leaves the date
        /// unchanged, apart from the final nonconform check. Repair has already returned, so the
        /// green sticker branch applies only to a conforming quick repair that has a sticker date.
        /// Every other case asks the frequency policy.
        /// </summary>
        private void SetDefaultInspectionDate()
        {
            if (CurrentCertificate.InspectionData.TypeOfRepair == FLVTypeOfRepair.PrescribedPartInspection ||
              CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.Initial ||
              CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.Repair)
            {
                NextInspectionDate = DefaultNextInspectionDateForPrescribed;
                return;
            }

            if (CurrentCertificate.InspectionData.InspectionType != null)
            {
                DateTime? date;

                if (CurrentCertificate.VisualExamAsLeftRun.GreenStickerDate != null && IsConform && IsQuickRepairOrRepair)
                {
                    NextInspectionDate = CurrentCertificate.VisualExamAsLeftRun.GreenStickerDate;
                    return;
                }

                switch (Proxy.Current.Get<IInspectionFrequencyPolicy>().EvaluatePolicy(CurrentCertificate, CurrentCertificate.DeviceUseRun))
                {
                    case InspectionFrequency.OneYear:
                        // One year from today, minus one day. Two years works the same way, and
                        // any other result gives no date.
                        date = DateTime.Today.AddYears(1).AddDays(-1.0D);
                        break;
                    case InspectionFrequency.TwoYears:
                        date = DateTime.Today.AddYears(2).AddDays(-1.0D);
                        break;
                    default:
                        date = null;
                        break;
                }

                NextInspectionDate = date;
            }

            // A nonconforming certificate that reaches this point never keeps a proposed date.
            if (!IsConform)
            {
                NextInspectionDate = null;
            }
        }

        #region IValidatableContainer implementation
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// Sets the default selections (No, Normal) on the backing fields after UpdateLists. This
        /// skips change notifications and the default-address logic. Single throws unless the list
        /// holds exactly one matching item.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            UpdateLists();
            UpdatePropertiesWithTranslationUsage();
            _isInspectionApplicantCustomer = YesNo.Single(eli => eli.Value == PRIRONOR.Certificates.FLV.Models.YesNo.No);
            _stickerSize = StickerSizeOptions.Single(eli => eli.Value == PRIRONOR.Certificates.FLV.Models.StickerSize.Normal);
            CommentsSection = CurrentCertificate.NonConformComment;
            SetDefaultInspectionDate();
        }

        public override void UpdateParentErrors() { }
        public override void UpdateParentMessages() { }
        #endregion

        /// <summary>
        /// When more than one flag is set, gray comes first, then green MI78, then green MTF. A red
        /// sticker has no value here and gives None.
        /// </summary>
        public StickerType StickerType
        {
            get
            {
                return IsGrayStickerMI78 ? StickerType.GrayMI78 :
                  IsGreenStickerMI78 ? StickerType.GreenMI78 :
                  IsGreenStickerMTF ? StickerType.GreenMTF : StickerType.None;
            }
        }

        public bool IsGreenStickerMI78
        {
            get
            {
                return CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.PeriodicInspection
                    && CurrentCertificate.IsNonConform == false;
            }
        }

        public bool IsRedStickerMI78
        {
            get
            {
                return CurrentCertificate.InspectionData.InspectionType == TypeOfInspection.PeriodicInspection
                    && CurrentCertificate.IsNonConform == true;
            }
        }

        /// <summary>
        /// True for a conforming Repair or QuickRepair; false for every other type.
        /// </summary>
        public bool IsGrayStickerMI78
        {
            get
            {
                switch (CurrentCertificate.InspectionData.InspectionType)
                {
                    case TypeOfInspection.Repair:
                        if (CurrentCertificate.IsNonConform == false)
                        {
                            return true;
                        }
                        break;
                    case TypeOfInspection.QuickRepair:
                        if (CurrentCertificate.IsNonConform == true)
                        {
                            break;
                        }
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// True for a conforming Initial or InitialQuick.
        /// </summary>
        public bool IsGreenStickerMTF
        {
            get
            {
                switch (CurrentCertificate.InspectionData.InspectionType)
                {
                    case TypeOfInspection.Initial:
                        if (CurrentCertificate.IsNonConform != true)
                        {
                            return true;
                        }
                        break;
                    case TypeOfInspection.InitialQuick:
                        if (CurrentCertificate.IsNonConform == false)
                        {
                            return true;
                        }
                        break;
                }

                return false;
            }
        }

        /// <summary>
        /// Includes the red sticker. So a nonconforming periodic inspection still counts as having
        /// a sticker, while nonconforming repair and initial inspections do not.
        /// </summary>
        public bool AnySticker => IsGrayStickerMI78 || IsGreenStickerMI78 || IsRedStickerMI78 || IsGreenStickerMTF;

        public bool IsInitialOrQuickInitialInspection => InspectionIsOfType(TypeOfInspection.Initial, TypeOfInspection.InitialQuick);
        public bool IsQuickRepairOrRepair => InspectionIsOfType(TypeOfInspection.QuickRepair, TypeOfInspection.Repair);
        public bool IsPeriodicInspection => InspectionIsOfType(TypeOfInspection.PeriodicInspection);

        /// <summary>
        /// A missing inspection type matches none of the given types.
        /// </summary>
        private bool InspectionIsOfType(params TypeOfInspection[] types)
        {
            if (!CurrentCertificate.InspectionData.InspectionType.HasValue)
            {
                return false;
            }
            return types.Any(t => t == CurrentCertificate.InspectionData.InspectionType);
        }

        /// <summary>
        /// For example, a nonconforming periodic inspection shows only the serial number input:
        /// seal counts and sticker size are hidden.
        /// </summary>
        public bool IsSealPlasticMetalVisible => (IsInitialOrQuickInitialInspection || IsQuickRepairOrRepair) && IsConform;

        public bool IsSealStickerVisible => IsConform && !IsPeriodicInspection;

        public bool IsStickerSerialNumberVisible => IsConform || IsPeriodicInspection;

        public bool IsStickerSizeVisible => (IsInitialOrQuickInitialInspection || IsPeriodicInspection) && IsConform;

        private EnumListItem<StickerSize> _stickerSize;
        public EnumListItem<StickerSize> StickerSize
        {
            get => _stickerSize;
            set
            {
                _stickerSize = value;
                RaisePropertyChanged(() => StickerSize);
            }
        }

        private string _stickerSerialNumber;
        public string StickerSerialNumber
        {
            get { return _stickerSerialNumber; }
            set
            {
                _stickerSerialNumber = value;
                RaisePropertyChanged(() => StickerSerialNumber);
            }
        }

        public override bool ShouldDisplay()
        {
            return true;
        }

        /// <summary>
        /// base.Save runs first. A nonconforming periodic inspection then gets the sticker printing
        /// popup before the results are copied.
        /// </summary>
        protected override void Save()
        {
            base.Save();
            if (IsPeriodicInspection && IsCertificateNonConform())
            {
                ShowPopup(new StickerPrintingPopupViewModel(null));
            }

            CurrentCertificate.CalibrationDate = DateTime.Now;
            CurrentCertificate.ResultsScreenRun.NextInspectionDate = NextInspectionDate;
            CurrentCertificate.ResultsScreenRun.SealPlasticMetal = SealPlasticMetal;
            CurrentCertificate.ResultsScreenRun.SealSticker = SealSticker;
            CurrentCertificate.ResultsScreenRun.StickerSerialNumber = StickerSerialNumber;
            CurrentCertificate.ResultsScreenRun.StickerSize = StickerSize?.Value;
            CurrentCertificate.ResultsScreenRun.CommentsSection = CommentsSection;
            CurrentCertificate.ResultsScreenRun.StickerType = StickerType;
            // Assumes an applicant answer is selected; InitializeViewModel sets one, and the
            // setter refuses null.
            CurrentCertificate.ResultsScreenRun.IsInspectionApplicantCustomer = IsInspectionApplicantCustomer.Value;
            // A stored address is dropped when the applicant answer is No.
            CurrentCertificate.ResultsScreenRun.ApplicantAddress = IsInspectionApplicantCustomer.Value == PRIRONOR.Certificates.FLV.Models.YesNo.No ? null : ApplicantAddress;
            CurrentCertificate.Complete = true;

            if (!AnySticker)
            {
                // The certificate is serialized after all results fields and Complete are written,
                // so the checksum covers them.
                var document = CurrentCertificate.Serialize();
                CurrentCertificate.Checksum = document.CalculateChecksum();
                CurrentCertificate.IsCertificateFailed = CurrentCertificate.IsNonConform = IsCertificateNonConform();
            }
        }

        /// <summary>
        /// Nonconforming when there is any failure or any Nok additional item; a null list counts
        /// as none.
        /// </summary>
        private bool IsCertificateNonConform()
        {
            return CurrentCertificate.Failures.Any() ||
                   CurrentCertificate.VisualExamAsLeftRun.AdditionalNonConforms?.Any(o => o.Type == AdditionalNonConformType.Nok) == true;
        }

        /// <summary>
        /// The header is disposed only when disposing explicitly, and only after the base class has
        /// disposed.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            if (!isDisposing)
            {
                return;
            }
            (Header as IDisposable)?.Dispose();
        }
    }
}
