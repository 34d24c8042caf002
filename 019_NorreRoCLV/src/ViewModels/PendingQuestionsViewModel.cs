/*
 * Shows the visual-exam questions still marked Pending on a later screen and writes the answers
 * back to the certificate's VisualExamRun. InitializeViewModel builds the translated option lists,
 * re-selects the current answers from them and records which questions were pending on entry.
 * Those entry flags keep a question visible and saveable after an answer has replaced its Pending
 * value. Each answer setter except MarkingPermanent goes through RaisePropertiesChange, which
 * refreshes bindings and adds or removes the "PendingQuestionsFailed" error. Save writes back only
 * the questions that were pending, and ShouldDisplay decides which registered screen id shows the
 * questions for the current as-found/as-left option.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.CLV.Models;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;

namespace NorreRo.CLV.ViewModels
{
    public class PendingQuestionsViewModel : CLVBaseViewModel
    {
        #region Variables
        /// <summary>
        /// Selected list items for each question; null means nothing is selected. Each must be an
        /// instance from the matching option collection for the binding to show it.
        /// </summary>
        private EnumListItem<YesNoPending> _markingPermanent;
        private EnumListItem<YesNoNAPending> _printerPresent;
        private EnumListItem<PassFailPending> _registerTapeSTP6;
        private EnumListItem<YesNoPending> _printerValuesSTP6;
        private EnumListItem<YesNoPending> _printNewTicket;
        /// <summary>
        /// Captured in InitializeViewModel from the certificate's pending state. Once an answer
        /// replaces Pending on the certificate, these flags keep the question shown and let Save
        /// keep writing it.
        /// </summary>
        private bool _markingSTPDisplayed;
        private bool _printerPresentDisplayed;
        private bool _registerTapeSTP6Displayed;
        private bool _printerValuesSTP6Displayed;
        private bool _printNewTicketDisplayed;
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves Header, Footer and the three option collections unset; only the other constructor
        /// creates them.
        /// </summary>
        public PendingQuestionsViewModel()
        {
        }

        /// <summary>
        /// True when any of four answers is negative: PrintNewTicket, PrinterPresent or
        /// PrinterValuesSTP6 set to No, or RegisterTapeSTP6 set to Fail. MarkingPermanent is not
        /// checked, and NA does not count as a failure. For example, PrinterPresent = No gives true
        /// even if every other answer is null.
        /// </summary>
        public bool PendingQuestionFailed
        {
            get
            {
                return _printNewTicket != null && _printNewTicket.Value == Models.YesNoPending.No
                    || _printerPresent != null && _printerPresent.Value == Models.YesNoNAPending.No
                    || _printerValuesSTP6 != null && _printerValuesSTP6.Value == Models.YesNoPending.No
                    || _registerTapeSTP6 != null && _registerTapeSTP6.Value == Models.PassFailPending.Fail;
            }
        }

        
        public PendingQuestionsViewModel(ICLVCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new CLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
            
            // Empty until UpdateLists fills them during InitializeViewModel.
            YesNoPending = new ObservableCollection<EnumListItem<YesNoPending>>();
            PassFailPending = new ObservableCollection<EnumListItem<PassFailPending>>();
            YesNoNAPending = new ObservableCollection<EnumListItem<YesNoNAPending>>();
        }
        #endregion

        public ObservableCollection<EnumListItem<YesNoPending>> YesNoPending { get; set; }
        public ObservableCollection<EnumListItem<PassFailPending>> PassFailPending { get; set; }
        public ObservableCollection<EnumListItem<YesNoNAPending>> YesNoNAPending { get; set; }

        // all logic stuff
        public DeviceType? CurrentDeviceType
        {
            get
            {
                return CurrentCertificate.Device.DeviceType;
            }
        }
        public DeviceSubType? CurrentDeviceSubType
        {
            get
            {
                return CurrentCertificate.Device.DeviceSubType;
            }
        }
        public bool IsMarkingSTP3Visible
        {
            // Pending on the certificate, or pending when the screen was entered. The second case
            // keeps the question on screen after an answer is saved.
            get { return CurrentCertificate.VisualExamRun.MarkingPermanent == Models.YesNoPending.Pending || _markingSTPDisplayed; }
        }
        public bool IsPrinterPresentVisible
        {
            get { return CurrentCertificate.VisualExamRun.PrinterPresent == Models.YesNoNAPending.Pending || _printerPresentDisplayed; }
        }
        
        public bool DisplayPrinterPresentNA
        {
            get
            {
                // NA is offered unless the device is Analytical/NonAutoPOS_20 or
                // VehicleScales_9/NonAutoSingleDeck_30, as on the visual exam screen. With either
                // value missing, NA is offered.
                if (CurrentDeviceType.HasValue && CurrentDeviceSubType.HasValue)
                {
                    if (CurrentDeviceType.Value == DeviceType.WeighingMechanism_1 && CurrentDeviceSubType.Value == DeviceSubType.NonAutoPOS_20)
                    {
                        return false;
                    }
                    if (CurrentDeviceType.Value == DeviceType.VehicleScales_9)
                    { 
                        // Any other VehicleScales_9 subtype offers NA. Any other device type falls
                        // through to true.
                        return CurrentDeviceSubType.Value != DeviceSubType.NonAutoSingleDeck_30;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// A Yes selection for PrinterPresent always shows the question. Otherwise it shows only
        /// while the certificate still holds Pending. For example, PrinterPresent = No with a null
        /// certificate value hides it. Unlike IsPrinterPresentVisible, the entry flag is not
        /// consulted.
        /// </summary>
        public bool IsRegisterTapeSTP6Visible
        {
            get
            {
                if (PrinterPresent == null || PrinterPresent.Value != Models.YesNoNAPending.Yes)
                {
                    return CurrentCertificate.VisualExamRun.RegisterTapeSTP6.HasValue
                           && CurrentCertificate.VisualExamRun.RegisterTapeSTP6.Value == Models.PassFailPending.Pending;
                }
                return true;
            }
        }
        public bool IsPrinterValuesSTP6Visible
        {
            get
            {
                if (PrinterPresent == null || PrinterPresent.Value != Models.YesNoNAPending.Yes)
                {
                    return CurrentCertificate.VisualExamRun.PrinterValuesSTP6.HasValue 
                        && CurrentCertificate.VisualExamRun.PrinterValuesSTP6.Value == Models.YesNoPending.Pending;
                }
                return true;
            }
        }
        public bool IsPrintNewTicketVisible
        {
            get
            {
                if (PrinterPresent == null || PrinterPresent.Value != Models.YesNoNAPending.Yes)
                {
                    return CurrentCertificate.VisualExamRun.PrintNewTicket.HasValue 
                        && CurrentCertificate.VisualExamRun.PrintNewTicket.Value == Models.YesNoPending.Pending;
                }
                return true;
            }
        }




        #region Properties

        public EnumListItem<YesNoPending> MarkingPermanent
        {
            get { return _markingPermanent; }
            set
            {
                _markingPermanent = value;
                RaisePropertyChanged(() => MarkingPermanent);
            }
        }
        public EnumListItem<YesNoNAPending> PrinterPresent
        {
            get { return _printerPresent; }
            set
            {
                _printerPresent = value;
                // The three register/printer questions depend on this answer, so their visibility
                // is notified here as well as the answers and the error state.
                RaisePropertiesChange();
                RaisePropertyChanged(() => IsRegisterTapeSTP6Visible);
                RaisePropertyChanged(() => IsPrinterValuesSTP6Visible);
                RaisePropertyChanged(() => IsPrintNewTicketVisible);
                RaisePropertyChanged(() => IsPrintNewTicketVisible);
            }
        }
        public EnumListItem<PassFailPending> RegisterTapeSTP6
        {
            get { return _registerTapeSTP6; }
            set
            {
                _registerTapeSTP6 = value;
                // Refreshes the failure error, since Fail here makes PendingQuestionFailed true.
                RaisePropertiesChange();
            }
        }
        public EnumListItem<YesNoPending> PrinterValuesSTP6
        {
            get { return _printerValuesSTP6; }
            set
            {
                _printerValuesSTP6 = value;
                RaisePropertiesChange();
            }
        }
        public EnumListItem<YesNoPending> PrintNewTicket
        {
            get { return _printNewTicket; }
            set
            {
                _printNewTicket = value;
                RaisePropertiesChange();
            }
        }
        
        /// <summary>
        /// True when the certificate reports any of the five questions as pending; ShouldDisplay
        /// uses this to register screen ids and to decide visibility.
        /// </summary>
        public bool ShouldPendingQuestionsBeDisplayed
        {
            get
            {
                return CurrentCertificate.IsMarkingPermanentPending || CurrentCertificate.IsPrinterPresentPending || CurrentCertificate.IsRegisterTapeSTP6Pending ||
                           CurrentCertificate.IsPrinterValuesSTPPending ||
                           CurrentCertificate.IsPrintNewTicketPending;
            }
        }
        #endregion

        /// <summary>
        /// Notifies all five selections, then keeps the "PendingQuestionsFailed" error in step with
        /// PendingQuestionFailed: it is added when a negative answer exists and removed otherwise.
        /// </summary>
        internal void RaisePropertiesChange()
        {
            RaisePropertyChanged(() => PrintNewTicket);
            RaisePropertyChanged(() => PrinterValuesSTP6);
            RaisePropertyChanged(() => RegisterTapeSTP6);
            RaisePropertyChanged(() => PrinterPresent);
            RaisePropertyChanged(() => MarkingPermanent);

            if (PendingQuestionFailed)
            {
                AddError("PendingQuestionsFailed");
            }
            else
            {
                RemoveMessage("PendingQuestionsFailed");
            }

        }

        /// <summary>
        /// The order matters. Lists and selections are built before the entry flags are captured.
        /// PendingQuestionsDisplayed is set to true here, and ShouldDisplay's later branches rely
        /// on it.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            UpdateTranslationsLocal();
            // A language change rebuilds the lists and re-selects the answers with the new texts.
            Translations.CollectionChanged += TranslationsCollectionChanged;

            CurrentCertificate.PendingQuestionsDisplayed = true;
            _markingSTPDisplayed = CurrentCertificate.IsMarkingPermanentPending;
            _printerPresentDisplayed = CurrentCertificate.IsPrinterPresentPending;
            _registerTapeSTP6Displayed = CurrentCertificate.IsRegisterTapeSTP6Pending;
            _printerValuesSTP6Displayed = CurrentCertificate.IsPrinterValuesSTPPending;
            _printNewTicketDisplayed = CurrentCertificate.IsPrintNewTicketPending;
        }

        private void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateTranslationsLocal();
        }

        /// <summary>
        /// Rebuilds every list with new item instances, so previous selections no longer belong to
        /// a list; UpdateTranslationsLocal re-selects them afterwards. Pending is never offered as
        /// a choice. NA is added only when DisplayPrinterPresentNA allows it. Pass/Fail texts are
        /// looked up by PassFail names.
        /// </summary>
        private void UpdateLists()
        {
            YesNoPending.Clear();
            YesNoPending.Add(new EnumListItem<YesNoPending>(Models.YesNoPending.Yes, Translations[Models.YesNoPending.Yes.ToString()]));
            YesNoPending.Add(new EnumListItem<YesNoPending>(Models.YesNoPending.No, Translations[Models.YesNoPending.No.ToString()]));

            PassFailPending.Clear();
            PassFailPending.Add(new EnumListItem<PassFailPending>(Models.PassFailPending.Pass, Translations[PassFail.Pass.ToString()]));
            PassFailPending.Add(new EnumListItem<PassFailPending>(Models.PassFailPending.Fail, Translations[PassFail.Fail.ToString()]));

            YesNoNAPending.Clear();
            YesNoNAPending.Add(new EnumListItem<YesNoNAPending>(Models.YesNoNAPending.Yes, Translations[Models.YesNoNAPending.Yes.ToString()]));
            YesNoNAPending.Add(new EnumListItem<YesNoNAPending>(Models.YesNoNAPending.No, Translations[Models.YesNoNAPending.No.ToString()]));

            if (DisplayPrinterPresentNA)
            {
                YesNoNAPending.Add(new EnumListItem<YesNoNAPending>(Models.YesNoNAPending.NA, Translations[Models.YesNoNAPending.NA.ToString()]));
            }
        }

        private void UpdateTranslationsLocal()
        {
            // Values are captured before the lists are rebuilt. Each uses the on-screen choice, or
            // the certificate's stored value when nothing is selected yet.
            var currentPrinterPresent = PrinterPresent != null ? PrinterPresent.Value : CurrentCertificate.VisualExamRun.PrinterPresent;
            var currentRegisterTapeSTP6 = RegisterTapeSTP6 != null ? RegisterTapeSTP6.Value : CurrentCertificate.VisualExamRun.RegisterTapeSTP6;
            var currentPrinterValuesSTP6 = PrinterValuesSTP6 != null ? PrinterValuesSTP6.Value : CurrentCertificate.VisualExamRun.PrinterValuesSTP6;
            var currentPrintNewTicket = PrintNewTicket != null ? PrintNewTicket.Value : CurrentCertificate.VisualExamRun.PrintNewTicket;
            var currentMarkingPermanent = MarkingPermanent != null ? MarkingPermanent.Value : CurrentCertificate.VisualExamRun.MarkingPermanent;

            UpdateLists();
            
            // Re-picks the matching item from the fresh list. A value with no item, such as
            // Pending, or NA when NA is not offered, yields null and clears the selection.
            PrinterPresent = currentPrinterPresent != null
                ? YesNoNAPending.FirstOrDefault(y => y.Value == currentPrinterPresent)
                : null;

            RegisterTapeSTP6 = currentRegisterTapeSTP6 != null
                ? PassFailPending.FirstOrDefault(y => y.Value == currentRegisterTapeSTP6)
                : null;

            PrinterValuesSTP6 = currentPrinterValuesSTP6 != null
                ? YesNoPending.FirstOrDefault(y => y.Value == currentPrinterValuesSTP6)
                : null;

            PrintNewTicket = currentPrintNewTicket != null
                ? YesNoPending.FirstOrDefault(y => y.Value == currentPrintNewTicket)
                : null;

            MarkingPermanent = currentMarkingPermanent != null
                ? YesNoPending.FirstOrDefault(y => y.Value == currentMarkingPermanent)
                : null;
        }

        /// <summary>
        /// A field is written back only if it is pending on the certificate or was pending on entry.
        /// Answers already given on earlier screens are left as they are. A null selection writes null.
        /// </summary>
        protected override void Save()
        {
            // Base saving runs first. Each question below is written only when it is pending now
            // or was pending on entry, so a null selection stores null only for those questions.
            base.Save();
            if (CurrentCertificate.IsMarkingPermanentPending || _markingSTPDisplayed)
            {
                CurrentCertificate.VisualExamRun.MarkingPermanent = MarkingPermanent == null ? (YesNoPending?)null : MarkingPermanent.Value;
            }
            if (CurrentCertificate.IsPrinterPresentPending || _printerPresentDisplayed)
            {
                CurrentCertificate.VisualExamRun.PrinterPresent = PrinterPresent == null ? (YesNoNAPending?)null : PrinterPresent.Value;
            }
            if (CurrentCertificate.IsRegisterTapeSTP6Pending || _registerTapeSTP6Displayed)
            {
                CurrentCertificate.VisualExamRun.RegisterTapeSTP6 = RegisterTapeSTP6 == null ? (PassFailPending?)null : RegisterTapeSTP6.Value;
            }
            if (CurrentCertificate.IsPrinterValuesSTPPending || _printerValuesSTP6Displayed)
            {
                CurrentCertificate.VisualExamRun.PrinterValuesSTP6 = PrinterValuesSTP6 == null ? (YesNoPending?)null : PrinterValuesSTP6.Value;
            }
            if (CurrentCertificate.IsPrintNewTicketPending || _printNewTicketDisplayed)
            {
                CurrentCertificate.VisualExamRun.PrintNewTicket = PrintNewTicket == null ? (YesNoPending?)null : PrintNewTicket.Value;
            }
            // Any negative answer sends the certificate to the results screen. Nothing here resets
            // the flag when no answer fails.
            if (PendingQuestionFailed)
            {
                CurrentCertificate.FailToResultsScreen = true;
            }
        }
        /// <summary>
        /// Re-selects every answer from the certificate's stored values. Null or Pending values
        /// find no item and clear the selection.
        /// </summary>
        public override void Restore(Options option)
        {
            base.Restore(option);
            PrinterPresent = YesNoNAPending.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.PrinterPresent);
            RegisterTapeSTP6 = PassFailPending.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.RegisterTapeSTP6);
            PrinterValuesSTP6 = YesNoPending.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.PrinterValuesSTP6);
            PrintNewTicket = YesNoPending.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.PrintNewTicket);
            MarkingPermanent = YesNoPending.FirstOrDefault(y => y.Value == CurrentCertificate.VisualExamRun.MarkingPermanent);
        }

        /// <summary>
        /// Does nothing, so this screen passes no errors or messages to a parent.
        /// </summary>
        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }

        /// <summary>
        /// This screen reports no child messages.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        public override bool ShouldDisplay()
        {
            // A failed certificate never shows the questions.
            if(CurrentCertificate.IsCertificateFailed)
            {
                return false;
            }
            // Registers this screen id the first time questions are pending here. Registration
            // order decides which screen counts as first or second below.
            if (ShouldPendingQuestionsBeDisplayed && !CurrentCertificate.PendingQuestionsScreenIds.Contains(ScreenId))
            {
                CurrentCertificate.PendingQuestionsScreenIds.Add(ScreenId);
            }

            // With as-found tests skipped, && binds tighter than ||. AsFound alone always hides
            // the screen. Combined AsFound|AsLeft hides it only when this is the first registered
            // id.
            if (CurrentCertificate.SkipAsFoundTests)
            {
                if (CurrentCertificate.CurrentOption == Options.AsFound ||
                    CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) &&
                    CurrentCertificate.PendingQuestionsScreenIds.Count > 0 &&
                    CurrentCertificate.PendingQuestionsScreenIds.First() == ScreenId)
                {
                    return false;
                }
            }
            if(CurrentCertificate.SkipAsLeftTests)
            {
                // With as-left tests skipped, the screen is hidden in AsLeft or combined mode once
                // any option has been performed.
                if ((CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) || CurrentCertificate.CurrentOption == Options.AsLeft) && CurrentCertificate.OptionsPerformed != UniqueOption.None)
                {
                    return false;
                }
            }

            // Combined mode with two or more registered screens, questions still pending and not
            // yet shown: any registered screen may show them, if base allows.
            if (CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) && CurrentCertificate.PendingQuestionsScreenIds.Count > 1 && !CurrentCertificate.SkipAsFoundTests && ShouldPendingQuestionsBeDisplayed && !CurrentCertificate.PendingQuestionsDisplayed)
            {
                return base.ShouldDisplay() && CurrentCertificate.PendingQuestionsScreenIds.Contains(ScreenId);
            }
            else if (CurrentCertificate.CurrentOption == Options.AsFound && (ShouldPendingQuestionsBeDisplayed || CurrentCertificate.PendingQuestionsDisplayed) || CurrentCertificate.CurrentOption == (Options.AsFound | Options.AsLeft) && CurrentCertificate.PendingQuestionsDisplayed)
            {
                // AsFound with questions pending or already shown, or combined mode after they
                // were shown: only the first registered screen shows them. First() needs at least
                // one registered id.
                return base.ShouldDisplay() && CurrentCertificate.PendingQuestionsScreenIds.First() == ScreenId;
            }
            else if (CurrentCertificate.CurrentOption == Options.AsLeft && CurrentCertificate.PendingQuestionsDisplayed)
            {
                // Maintenance with the as-found performance skipped uses the second registered
                // screen. With fewer than two registered ids, no screen matches.
                if (base.ShouldDisplay() && CurrentCertificate.SkipAsFoundPerformance)
                {
                    return CurrentCertificate.PendingQuestionsScreenIds.Count > 1 && CurrentCertificate.PendingQuestionsScreenIds[1] == ScreenId;
                }
                else
                {
                    // Without the skip case, any registered screen shows the questions, and
                    // base.ShouldDisplay is not consulted.
                    return CurrentCertificate.PendingQuestionsScreenIds.Contains(ScreenId);
                }
            }
            // In every other case the screen shows only when something is pending, and then only
            // if base allows.
            if (!ShouldPendingQuestionsBeDisplayed)
            {
                return false;
            }
            return base.ShouldDisplay();
        }
    }
}
