/*
 * Drives a certificate's visual examination screen, where each question's answer is an
 * EnumListItem picked from option lists labelled through Translations. Every answer setter
 * re-raises change notifications for all answers and recomputes VisualExamFailed, which adds or
 * removes the "VisualExamFailed" error. InitializeViewModel builds the option lists and selections
 * through UpdateTranslationsLocal, then subscribes to translation changes so labels are rebuilt
 * without losing the chosen values. Save copies the answers into the certificate's VisualExamRun
 * and raises DeviceCommentsRun flags for failing answers, and Restore reads them back. MoveNext
 * lists the visible failing answers and asks for confirmation before FailCert marks the
 * certificate failed and moves on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using NorreRo.CLV.Models;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.CLV.ViewModels
{
    /// <summary>
    /// CurrentCertificate, Translations, RaisePropertyChanged, ValidateProperty, AddError and
    /// RemoveMessage are used unqualified here without being declared in this class, so they come
    /// from the CLVBaseViewModel chain.
    /// </summary>
    public class VisualExamViewModel : CLVBaseViewModel
    {
        /// <summary>
        /// Backing cache for UtilitiesWrapper; stays null until that property is first read.
        /// </summary>
        private IDsmUtilitiesWrapper _utilitiesWrapper;

        /// <summary>
        /// Leaves Header, Footer and the six option collections null, so an instance built this way
        /// must not reach UpdateLists, which calls Clear on those collections.
        /// </summary>
        public VisualExamViewModel() {}

        /// <summary>
        /// The option collections start empty; UpdateLists fills them later, from
        /// InitializeViewModel or after a translation change, and the answer properties can only be
        /// matched to items once that has happened.
        /// </summary>
        public VisualExamViewModel(ICLVCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new CLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
            YesNoNA = new ObservableCollection<EnumListItem<YesNoNAOptions>>();
            YesNo = new ObservableCollection<EnumListItem<YesNoOptions>>();
            YesNoPending = new ObservableCollection<EnumListItem<YesNoPending>>();
            PassFail = new ObservableCollection<EnumListItem<PassFail>>();
            PassFailPending = new ObservableCollection<EnumListItem<PassFailPending>>();
            YesNoNAPending = new ObservableCollection<EnumListItem<YesNoNAPending>>();
        }

        /// <summary>
        /// Each answer setter follows the same pattern: store the item, then call
        /// RaisePropertiesChange, which notifies all answers and re-evaluates VisualExamFailed.
        /// Assigning null is allowed and means the question is unanswered. AccessToPit fails only
        /// on No.
        /// </summary>
        public EnumListItem<YesNoOptions> AccessToPit
        {
            get { return _accessToPit; }
            set
            {
                _accessToPit = value;
                RaisePropertiesChange();
            }
        }

        /// <summary>
        /// Draws from the YesNoNA list and fails only on No; NA and null never fail. Save raises no
        /// DeviceCommentsRun flag for it.
        /// </summary>
        public EnumListItem<YesNoNAOptions> AdjustSTP30
        {
            get { return _adjustSTP30; }
            set
            {
                _adjustSTP30 = value;
                RaisePropertiesChange();
            }
        }

        /// <summary>
        /// Fails on No. Save then sets ApproachDepartNotMeetsReq.
        /// </summary>
        public EnumListItem<YesNoOptions> ApproachDepartureSTP7
        {
            get { return _approachDepartureSTP7; }
            set
            {
                _approachDepartureSTP7 = value;
                RaisePropertiesChange();
            }
        }

        /// <summary>
        /// Read from the certificate's device on every access and never cached, so no change
        /// notification follows a device change; CurrentCertificate and its Device must be
        /// non-null.
        /// </summary>
        public DeviceSubType? CurrentDeviceSubType
        {
            get { return CurrentCertificate.Device.DeviceSubType; }
        }

        public DeviceType? CurrentDeviceType
        {
            get { return CurrentCertificate.Device.DeviceType; }
        }

        /// <summary>
        /// Fails on No, but Save raises no DeviceCommentsRun flag for it.
        /// </summary>
        public EnumListItem<YesNoOptions> DeviceLevel
        {
            get { return _deviceLevel; }
            set
            {
                _deviceLevel = value;
                RaisePropertiesChange();
            }
        }

        /// <summary>
        /// Fails on No. Save then sets DisplayIndicationNotMeetsReq.
        /// </summary>
        public EnumListItem<YesNoOptions> DisplayIndicationSTP5
        {
            get { return _displayIndicationSTP5; }
            set
            {
                _displayIndicationSTP5 = value;
                RaisePropertiesChange();
            }
        }

        /// <summary>
        /// False only when type and subtype are both known and form one of two pairs. For example,
        /// VehicleScales_9 with NonAutoSingleDeck_30 gives false, so UpdateLists leaves NA out of
        /// the PrinterPresent choices. VehicleScales_9 with NonAutomatic_10, or a null type, gives
        /// true and NA is offered. It is read only when the lists are rebuilt.
        /// </summary>
        public bool DisplayPrinterPresentNA
        {
            get
            {
                return !(CurrentDeviceType.HasValue && CurrentDeviceSubType.HasValue 
                    && 
                    ((CurrentDeviceType == DeviceType.WeighingMechanism_1 && CurrentDeviceSubType == DeviceSubType.NonAutoPOS_20)
                    ||
                    (CurrentDeviceType == DeviceType.VehicleScales_9 && CurrentDeviceSubType == DeviceSubType.NonAutoSingleDeck_30)));
            }
        }

        /// <summary>
        /// Uses the PassFail list, so the failing value is Fail rather than No.
        /// </summary>
        public EnumListItem<PassFail> DisplaySTP5
        {
            get { return _displaySTP5; }
            set
            {
                _displaySTP5 = value;
                RaisePropertiesChange();
            }
        }

        /// <summary>
        /// Reading combines the base flag with two certificate failure flags, while writing sets
        /// only the base flag. Setting true can therefore still read back false on a failed
        /// certificate, and MoveNext then skips its failure check.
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
        private bool _isFocusValid;
        /// <summary>
        /// Change notification is raised on every assignment, but ValidateProperty runs only when
        /// the new value differs from the previous one, which the local holds. For example, setting
        /// true twice validates once.
        /// </summary>
        public bool IsFocusValid
        {
            get { return _isFocusValid; }
            set
            {
                bool wasChanged = _isFocusValid;
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);
                if (wasChanged != value)
                {
                    ValidateProperty(() => IsFocusValid);
                }
            }
        }

        /// <summary>
        /// This flag and the two below share one test: PrinterPresent must be exactly Yes. No,
        /// Pending, NA or a null selection hide the printer follow-up questions. Because they are
        /// computed, the PrinterPresent setter raises their notifications itself.
        /// </summary>
        public bool IsPrinterValuesSTP6Visible
        {
            get { return PrinterPresent != null && PrinterPresent.Value == NorreRo.CLV.Models.YesNoNAPending.Yes; }
        }

        /// <summary>
        /// Same PrinterPresent-is-Yes test; it gates PrintNewTicket in MoveNext.
        /// </summary>
        public bool IsPrintNewTicketVisible
        {
            get { return PrinterPresent != null && PrinterPresent.Value == NorreRo.CLV.Models.YesNoNAPending.Yes; }
        }

        /// <summary>
        /// True for VehicleScales_9 or RailwayScales_10 regardless of subtype; a null type gives
        /// false.
        /// </summary>
        public bool IsRailOrVehicleScale
        {
            get
            {
                return CurrentDeviceType.HasValue &&
                       (CurrentDeviceType == DeviceType.VehicleScales_9 || CurrentDeviceType == DeviceType.RailwayScales_10);
            }
        }

        /// <summary>
        /// True only for listed type and subtype pairs: PlatformScales_3 with NonAutomatic_10;
        /// WeighingMechanism_1 with NonAutomatic_10 or NonAutoPrepack_30; and VehicleScales_9 with
        /// any of four subtypes. For example, PlatformScales_3 with NonAutoPrepack_30 gives false.
        /// MoveNext uses it to skip ReceivingElement, but VisualExamFailed does not consult it.
        /// </summary>
        public bool IsReceivingElementVisible
        {
            get
            {
                return CurrentDeviceType.HasValue && CurrentDeviceSubType.HasValue && ((CurrentDeviceType == DeviceType.PlatformScales_3 && CurrentDeviceSubType == DeviceSubType.NonAutomatic_10) || (
                    (CurrentDeviceType == DeviceType.WeighingMechanism_1 && (CurrentDeviceSubType == DeviceSubType.NonAutomatic_10 || CurrentDeviceSubType == DeviceSubType.NonAutoPrepack_30)) || (CurrentDeviceType == DeviceType.VehicleScales_9 && (CurrentDeviceSubType == DeviceSubType.NonAutomatic_10 || CurrentDeviceSubType == DeviceSubType.NonAutoMultiDeck_20 || CurrentDeviceSubType == DeviceSubType.NonAutoSingleDeck_30 || CurrentDeviceSubType == DeviceSubType.NonAutoMultiDeckVS_40))));
            }
        }

        /// <summary>
        /// Same PrinterPresent-is-Yes test; it gates RegisterTapeSTP6 in MoveNext.
        /// </summary>
        public bool IsRegisterTapeSTP6Visible
        {
            get { return PrinterPresent != null && PrinterPresent.Value == NorreRo.CLV.Models.YesNoNAPending.Yes; }
        }

        /// <summary>
        /// Draws from YesNoNA and fails only on No. Save then sets LeversAdequateNotMeetsReq.
        /// </summary>
        public EnumListItem<YesNoNAOptions> LeversSTP7
        {
            get { return _leversSTP7; }
            set
            {
                _leversSTP7 = value;
                RaisePropertiesChange();
            }
        }

        /// <summary>
        /// The one answer not counted by VisualExamFailed or MoveNext and tied to no
        /// DeviceCommentsRun flag; it is only saved, restored and compared for changes.
        /// </summary>
        public EnumListItem<YesNoPending> MarkingPermanent
        {
            get { return _markingPermanent; }
            set
            {
                _markingPermanent = value;
                RaisePropertiesChange();
            }
        }

        /// <summary>
        /// Choice list for DisplaySTP5, holding Pass then Fail once UpdateLists has run.
        /// </summary>
        public ObservableCollection<EnumListItem<NorreRo.CLV.Models.PassFail>> PassFail { get; set; }
        /// <summary>
        /// Choice list for RegisterTapeSTP6, holding Pass, Fail and Pending.
        /// </summary>
        public ObservableCollection<EnumListItem<PassFailPending>> PassFailPending { get; set; }

        /// <summary>
        /// Draws from YesNoNA and fails only on No. Save then sets
        /// PositionedForCustomerNotMeetsReq.
        /// </summary>
        public EnumListItem<YesNoNAOptions> PositionedSTP7
        {
            get { return _positionedSTP7; }
            set
            {
                _positionedSTP7 = value;
                RaisePropertiesChange();
            }
        }

        /// <summary>
        /// The visibility notifications go out before RaisePropertiesChange so the view can show or
        /// hide the three printer follow-ups. Leaving Yes does not clear those follow-ups in their
        /// fields: VisualExamFailed still counts them, while Save writes null for them to
        /// VisualExamRun.
        /// </summary>
        public EnumListItem<YesNoNAPending> PrinterPresent
        {
            get { return _printerPresent; }
            set
            {
                _printerPresent = value;
                RaisePropertyChanged(() => IsRegisterTapeSTP6Visible);
                RaisePropertyChanged(() => IsPrinterValuesSTP6Visible);
                RaisePropertyChanged(() => IsPrintNewTicketVisible);
                RaisePropertyChanged(() => IsPrintNewTicketVisible);
                RaisePropertiesChange();
            }
        }

        /// <summary>
        /// Printer follow-up that fails on No and is saved only when PrinterPresent is Yes.
        /// </summary>
        public EnumListItem<YesNoPending> PrinterValuesSTP6
        {
            get { return _printerValuesSTP6; }
            set
            {
                _printerValuesSTP6 = value;
                RaisePropertiesChange();
            }
        }

        /// <summary>
        /// Printer follow-up that fails on No and is saved only when PrinterPresent is Yes.
        /// </summary>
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
        /// Fails on No. Save then sets DeviceProtectedNotMeetsReq.
        /// </summary>
        public EnumListItem<YesNoOptions> ProtectedSTP7
        {
            get { return _protectedSTP7; }
            set
            {
                _protectedSTP7 = value;
                RaisePropertiesChange();
            }
        }

        /// <summary>
        /// Fails on No. MoveNext reports it only when IsReceivingElementVisible is true.
        /// </summary>
        public EnumListItem<YesNoOptions> ReceivingElement
        {
            get { return _receivingElement; }
            set
            {
                _receivingElement = value;
                RaisePropertiesChange();
            }
        }

        /// <summary>
        /// Printer follow-up that fails on Fail and is saved only when PrinterPresent is Yes.
        /// </summary>
        public EnumListItem<PassFailPending> RegisterTapeSTP6
        {
            get { return _registerTapeSTP6; }
            set
            {
                _registerTapeSTP6 = value;
                RaisePropertiesChange();
            }
        }

        /// <summary>
        /// Fails on No. Save then sets ReturnToZeroNotMeetsReq.
        /// </summary>
        public EnumListItem<YesNoOptions> ReturnToZeroSTP25
        {
            get { return _returnToZeroSTP25; }
            set
            {
                _returnToZeroSTP25 = value;
                RaisePropertiesChange();
            }
        }

        /// <summary>
        /// Draws from YesNoNA and fails only on No. Save then sets ScaleMarksNotMeetsReq.
        /// </summary>
        public EnumListItem<YesNoNAOptions> ScaleMarksSTP30
        {
            get { return _scaleMarksSTP30; }
            set
            {
                _scaleMarksSTP30 = value;
                RaisePropertiesChange();
            }
        }

        public IDsmUtilitiesWrapper UtilitiesWrapper
        {
            // The null-coalescing assignment fetches the wrapper from ProxyAccess on the first
            // read and caches it. If Get returns null, the next read tries again.
            get { return _utilitiesWrapper ?? (_utilitiesWrapper = ProxyAccess.Get<IDsmUtilitiesWrapper>()); }
        }

        /// <summary>
        /// True when any of 17 answers holds its failing value, which is No, or Fail for
        /// DisplaySTP5 and RegisterTapeSTP6. Null, Yes, Pass, NA and Pending never fail. For
        /// example, with everything null except WordsSTP5 = No, the inner conjunction is false and
        /// the result is true. Unlike MoveNext, it ignores the visibility flags and reads the
        /// fields, not the properties.
        /// </summary>
        public bool VisualExamFailed
        {
            get
            {
                return
                    !(
                        (_accessToPit == null || _accessToPit.Value != YesNoOptions.No) &&
                        (_adjustSTP30 == null || _adjustSTP30.Value != YesNoNAOptions.No) &&
                        (_approachDepartureSTP7 == null || _approachDepartureSTP7.Value != YesNoOptions.No) &&
                        (_deviceLevel == null || _deviceLevel.Value != YesNoOptions.No) &&
                        (_displayIndicationSTP5 == null || _displayIndicationSTP5.Value != YesNoOptions.No) &&
                        (_displaySTP5 == null || _displaySTP5.Value != NorreRo.CLV.Models.PassFail.Fail) &&
                        (_leversSTP7 == null || _leversSTP7.Value != YesNoNAOptions.No) &&
                        (_positionedSTP7 == null || _positionedSTP7.Value != YesNoNAOptions.No) &&
                        (_printNewTicket == null || _printNewTicket.Value != NorreRo.CLV.Models.YesNoPending.No) &&
                        (_printerPresent == null || _printerPresent.Value != NorreRo.CLV.Models.YesNoNAPending.No) &&
                        (_printerValuesSTP6 == null || _printerValuesSTP6.Value != NorreRo.CLV.Models.YesNoPending.No) &&
                        (_protectedSTP7 == null || _protectedSTP7.Value != YesNoOptions.No) &&
                        (_receivingElement == null || _receivingElement.Value != YesNoOptions.No) &&
                        (_registerTapeSTP6 == null || _registerTapeSTP6.Value != NorreRo.CLV.Models.PassFailPending.Fail) &&
                        (_returnToZeroSTP25 == null || _returnToZeroSTP25.Value != YesNoOptions.No) &&
                        (_scaleMarksSTP30 == null || _scaleMarksSTP30.Value != YesNoNAOptions.No) &&
                        (_wordsSTP5 == null || _wordsSTP5.Value != YesNoNAOptions.No));
            }
        }

        /// <summary>
        /// Draws from YesNoNA and fails only on No. Save then sets WordsSymbolsNotMeetsReq.
        /// </summary>
        public EnumListItem<YesNoNAOptions> WordsSTP5
        {
            get { return _wordsSTP5; }
            set
            {
                _wordsSTP5 = value;
                RaisePropertiesChange();
            }
        }

        /// <summary>
        /// These four lists and the two above are the items the answers must be chosen from.
        /// UpdateLists replaces their items with new instances, so answers are re-matched by Value
        /// rather than by reference.
        /// </summary>
        public ObservableCollection<EnumListItem<YesNoOptions>> YesNo { get; set; }
        public ObservableCollection<EnumListItem<YesNoNAOptions>> YesNoNA { get; set; }
        public ObservableCollection<EnumListItem<YesNoNAPending>> YesNoNAPending { get; set; }
        public ObservableCollection<EnumListItem<YesNoPending>> YesNoPending { get; set; }

        /// <summary>
        /// Save runs before the flag is set, so the answers are persisted even though the screen is
        /// being left as failed. Calling base.MoveNext bypasses this class's MoveNext, so the
        /// failure prompt is not shown again.
        /// </summary>
        public void FailCert(object obj)
        {
            Save();
            CurrentCertificate.IsVisualEximinationFailed = true;

            base.MoveNext(obj);
        }

        /// <summary>
        /// Only sets the certificate's failure flag; it neither saves the answers nor navigates.
        /// </summary>
        public override void FailScreen()
        {
            CurrentCertificate.IsVisualEximinationFailed = true;
        }

        /// <summary>
        /// The screen has no child view models, so it contributes no messages.
        /// </summary>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        /// <summary>
        /// Read-only screens move on without checks. Otherwise the translated labels of failing
        /// answers are collected in a fixed order, skipping the printer follow-ups and
        /// ReceivingElement while they are hidden. Any hit opens a verify prompt and stops normal
        /// navigation. With none, base.MoveNext proceeds directly.
        /// </summary>
        public override void MoveNext(object obj)
        {
            if (IsEditingEnabled)
            {
                List<string> itemsToFail = new List<string>();

                if (_accessToPit != null && _accessToPit.Value == YesNoOptions.No)
                    itemsToFail.Add(Translations["AccessToPitSTP7Label"]);

                if (_deviceLevel != null && _deviceLevel.Value == YesNoOptions.No)
                    itemsToFail.Add(Translations["DeviceLevelSTP7Label"]);

                if (_leversSTP7 != null && _leversSTP7.Value == YesNoNAOptions.No)
                    itemsToFail.Add(Translations["LeversSTP7Label"]);

                if (_protectedSTP7 != null && _protectedSTP7.Value == YesNoOptions.No)
                    itemsToFail.Add(Translations["ProtectedSTP7Label"]);

                if (_approachDepartureSTP7 != null && _approachDepartureSTP7.Value == YesNoOptions.No)
                    itemsToFail.Add(Translations["ApproachDepartureLabel"]);

                if (_adjustSTP30 != null && _adjustSTP30.Value == YesNoNAOptions.No)
                    itemsToFail.Add(Translations["AdjustingSTP30Label"]);

                if (_scaleMarksSTP30 != null && _scaleMarksSTP30.Value == YesNoNAOptions.No)
                    itemsToFail.Add(Translations["ScaleMarksSTP30Label"]);

                if (_wordsSTP5 != null && _wordsSTP5.Value == YesNoNAOptions.No)
                    itemsToFail.Add(Translations["WordsSTP5Label"]);

                if (_returnToZeroSTP25 != null && _returnToZeroSTP25.Value == YesNoOptions.No)
                    itemsToFail.Add(Translations["ReturnToZeroSTP25Label"]);

                if (_displaySTP5 != null && _displaySTP5.Value == NorreRo.CLV.Models.PassFail.Fail)
                    itemsToFail.Add(Translations["DisplaySTP5Label"]);

                if (_displayIndicationSTP5 != null && _displayIndicationSTP5.Value == YesNoOptions.No)
                    itemsToFail.Add(Translations["DisplayIndicationSTP5Label"]);

                if (_positionedSTP7 != null && _positionedSTP7.Value == YesNoNAOptions.No)
                    itemsToFail.Add(Translations["PositionedSTP7Label"]);

                if (_printerPresent != null && _printerPresent.Value == NorreRo.CLV.Models.YesNoNAPending.No)
                    itemsToFail.Add(Translations["PrinterPresentLabel"]);

                // The visibility check here means a Fail left over from a time when PrinterPresent
                // was Yes is not reported once PrinterPresent has changed.
                if (IsRegisterTapeSTP6Visible && _registerTapeSTP6 != null && _registerTapeSTP6.Value == NorreRo.CLV.Models.PassFailPending.Fail)
                    itemsToFail.Add(Translations["RegisterTapeSTP6Label"]);

                if (IsPrinterValuesSTP6Visible && _printerValuesSTP6 != null && _printerValuesSTP6.Value == NorreRo.CLV.Models.YesNoPending.No)
                    itemsToFail.Add(Translations["PrinterValuesSTP6Label"]);

                if (IsPrintNewTicketVisible && _printNewTicket != null && _printNewTicket.Value == NorreRo.CLV.Models.YesNoPending.No)
                    itemsToFail.Add(Translations["PrintNewTicketLabel"]);

                // ReceivingElement is reported only for the device pairs accepted by
                // IsReceivingElementVisible.
                if (IsReceivingElementVisible && _receivingElement != null && _receivingElement.Value == YesNoOptions.No)
                    itemsToFail.Add(Translations["ReceivingElementLabel"]);

                // For example, WordsSTP5 = No and DisplaySTP5 = Fail produce both labels joined
                // with ", " and inserted into the "VerifyFailedTest" format. The prompt gets an
                // empty action and one that calls FailCert, so only that path marks the
                // certificate and navigates.
                if (itemsToFail.Count() > 0)
                {
                    ScreenEventManager.RaiseVerifyChange(string.Format(Translations["VerifyFailedTest"], string.Join(", ", itemsToFail)), () => { }, () => FailCert(obj), false);
                }
                else
                {
                    base.MoveNext(obj);
                }
            }
            else
            {
                base.MoveNext(obj);
            }
        }

        /// <summary>
        /// Shown only when the base allows it, an inspection type is set and is not
        /// Deactivate_Skip, and device information has not failed. A null TypeOfInspection hides
        /// the screen.
        /// </summary>
        public override bool ShouldDisplay()
        {
            if (base.ShouldDisplay())
            {
                return CurrentCertificate.Device.TypeOfInspection.HasValue 
                    && CurrentCertificate.Device.TypeOfInspection.Value != TypeOfInspection.Deactivate_Skip
                    && !CurrentCertificate.DeviceInformationFailed;
            }
            return false;
        }

        

        /// <summary>
        /// Left empty, so this screen pushes no errors to a parent.
        /// </summary>
        public override void UpdateParentErrors()
        {
        }

        /// <summary>
        /// Left empty, so this screen pushes no messages to a parent.
        /// </summary>
        public override void UpdateParentMessages()
        {
        }

        /// <summary>
        /// Notifies all 18 answer properties whichever one changed, then keeps the
        /// "VisualExamFailed" error in step with VisualExamFailed. Every answer setter calls it, so
        /// UpdateTranslationsLocal and Restore, which assign 18 answers, run it 18 times. It does
        /// not notify VisualExamFailed itself.
        /// </summary>
        internal void RaisePropertiesChange()
        {
            RaisePropertyChanged(() => AccessToPit);
            RaisePropertyChanged(() => DeviceLevel);
            RaisePropertyChanged(() => LeversSTP7);
            RaisePropertyChanged(() => ProtectedSTP7);
            RaisePropertyChanged(() => ApproachDepartureSTP7);
            RaisePropertyChanged(() => AdjustSTP30);
            RaisePropertyChanged(() => MarkingPermanent);
            RaisePropertyChanged(() => ScaleMarksSTP30);
            RaisePropertyChanged(() => WordsSTP5);
            RaisePropertyChanged(() => ReturnToZeroSTP25);
            RaisePropertyChanged(() => DisplaySTP5);
            RaisePropertyChanged(() => DisplayIndicationSTP5);
            RaisePropertyChanged(() => PositionedSTP7);
            RaisePropertyChanged(() => PrinterPresent);
            RaisePropertyChanged(() => RegisterTapeSTP6);
            RaisePropertyChanged(() => PrinterValuesSTP6);
            RaisePropertyChanged(() => PrintNewTicket);
            RaisePropertyChanged(() => ReceivingElement);

            if (VisualExamFailed)
            {
                AddError("VisualExamFailed");
            }
            else
            {
                RemoveMessage("VisualExamFailed");
            }
        }
        /// <summary>
        /// Backing fields for the answers; null means unanswered, and VisualExamFailed and MoveNext
        /// read these fields directly.
        /// </summary>
        private EnumListItem<YesNoOptions> _accessToPit;
        private EnumListItem<YesNoNAOptions> _adjustSTP30;
        private EnumListItem<YesNoOptions> _approachDepartureSTP7;
        private EnumListItem<YesNoOptions> _deviceLevel;
        private EnumListItem<YesNoOptions> _displayIndicationSTP5;
        private EnumListItem<PassFail> _displaySTP5;
        private EnumListItem<YesNoNAOptions> _leversSTP7;
        private EnumListItem<YesNoPending> _markingPermanent;
        private EnumListItem<YesNoNAOptions> _positionedSTP7;
        private EnumListItem<YesNoNAPending> _printerPresent;
        private EnumListItem<YesNoPending> _printerValuesSTP6;
        private EnumListItem<YesNoPending> _printNewTicket;
        private EnumListItem<YesNoOptions> _protectedSTP7;
        private EnumListItem<YesNoOptions> _receivingElement;
        private EnumListItem<PassFailPending> _registerTapeSTP6;
        private EnumListItem<YesNoOptions> _returnToZeroSTP25;
        private EnumListItem<YesNoNAOptions> _scaleMarksSTP30;
        private EnumListItem<YesNoNAOptions> _wordsSTP5;

        /// <summary>
        /// Rebuilds the lists and reselects only once Translations is non-null, since UpdateLists
        /// indexes into it for every label.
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
        /// Each list is cleared and refilled in a fixed order, with labels looked up by enum name.
        /// For example, YesNoOptions.No reads Translations["No"]. Clearing drops the items the
        /// answers currently point to, so callers must capture the values first. The Pass and Fail
        /// items of PassFailPending take their labels from the PassFail names.
        /// </summary>
        private void UpdateLists()
        {
            YesNoNA.Clear();
            YesNoNA.Add(new EnumListItem<YesNoNAOptions>(YesNoNAOptions.Yes, Translations[YesNoNAOptions.Yes.ToString()]));
            YesNoNA.Add(new EnumListItem<YesNoNAOptions>(YesNoNAOptions.No, Translations[YesNoNAOptions.No.ToString()]));
            YesNoNA.Add(new EnumListItem<YesNoNAOptions>(YesNoNAOptions.NA, Translations[YesNoNAOptions.NA.ToString()]));

            YesNo.Clear();
            YesNo.Add(new EnumListItem<YesNoOptions>(YesNoOptions.Yes, Translations[YesNoOptions.Yes.ToString()]));
            YesNo.Add(new EnumListItem<YesNoOptions>(YesNoOptions.No, Translations[YesNoOptions.No.ToString()]));

            YesNoPending.Clear();
            YesNoPending.Add(new EnumListItem<YesNoPending>(NorreRo.CLV.Models.YesNoPending.Yes, Translations[NorreRo.CLV.Models.YesNoPending.Yes.ToString()]));
            YesNoPending.Add(new EnumListItem<YesNoPending>(NorreRo.CLV.Models.YesNoPending.No, Translations[NorreRo.CLV.Models.YesNoPending.No.ToString()]));
            YesNoPending.Add(new EnumListItem<YesNoPending>(NorreRo.CLV.Models.YesNoPending.Pending, Translations[NorreRo.CLV.Models.YesNoPending.Pending.ToString()]));

            PassFail.Clear();
            PassFail.Add(new EnumListItem<PassFail>(NorreRo.CLV.Models.PassFail.Pass, Translations[NorreRo.CLV.Models.PassFail.Pass.ToString()]));
            PassFail.Add(new EnumListItem<PassFail>(NorreRo.CLV.Models.PassFail.Fail, Translations[NorreRo.CLV.Models.PassFail.Fail.ToString()]));

            PassFailPending.Clear();
            PassFailPending.Add(new EnumListItem<PassFailPending>(NorreRo.CLV.Models.PassFailPending.Pass, Translations[NorreRo.CLV.Models.PassFail.Pass.ToString()]));
            PassFailPending.Add(new EnumListItem<PassFailPending>(NorreRo.CLV.Models.PassFailPending.Fail, Translations[NorreRo.CLV.Models.PassFail.Fail.ToString()]));
            PassFailPending.Add(new EnumListItem<PassFailPending>(NorreRo.CLV.Models.PassFailPending.Pending, Translations[NorreRo.CLV.Models.PassFailPending.Pending.ToString()]));

            YesNoNAPending.Clear();
            YesNoNAPending.Add(new EnumListItem<YesNoNAPending>(NorreRo.CLV.Models.YesNoNAPending.Yes, Translations[NorreRo.CLV.Models.YesNoNAPending.Yes.ToString()]));
            YesNoNAPending.Add(new EnumListItem<YesNoNAPending>(NorreRo.CLV.Models.YesNoNAPending.No, Translations[NorreRo.CLV.Models.YesNoNAPending.No.ToString()]));
            YesNoNAPending.Add(new EnumListItem<YesNoNAPending>(NorreRo.CLV.Models.YesNoNAPending.Pending, Translations[NorreRo.CLV.Models.YesNoNAPending.Pending.ToString()]));
            // NA is appended last, and only when DisplayPrinterPresentNA is true, so its presence
            // depends on the device at rebuild time.
            if (DisplayPrinterPresentNA)
                YesNoNAPending.Add(new EnumListItem<YesNoNAPending>(NorreRo.CLV.Models.YesNoNAPending.NA, Translations[NorreRo.CLV.Models.YesNoNAPending.NA.ToString()]));
        }

        /// <summary>
        /// Each answer's value is captured before UpdateLists replaces the items; when nothing is
        /// selected, the saved VisualExamRun value is used instead, so VisualExamRun must be
        /// non-null in that case. The answers are then re-pointed at the new items with the same
        /// Value.
        /// </summary>
        private void UpdateTranslationsLocal()
        {
            var currentAccesToPIT = AccessToPit != null ? AccessToPit.Value : CurrentCertificate.VisualExamRun.AccessToPit;
            var currentDeviceLevel = DeviceLevel != null ? DeviceLevel.Value : CurrentCertificate.VisualExamRun.DeviceLevel;
            var currentLeversSTP7 = LeversSTP7 != null ? LeversSTP7.Value : CurrentCertificate.VisualExamRun.LeversSTP7;
            var currentProtectedSTP7 = ProtectedSTP7 != null ? ProtectedSTP7.Value : CurrentCertificate.VisualExamRun.ProtectedSTP7;
            var currentApproachDepartureSTP7 = ApproachDepartureSTP7 != null ? ApproachDepartureSTP7.Value : CurrentCertificate.VisualExamRun.ApproachDepartureSTP7;
            var currentAdjustingSTP30 = AdjustSTP30 != null ? AdjustSTP30.Value : CurrentCertificate.VisualExamRun.AdjustSTP30;
            var currentScaleMarksSTP30 = ScaleMarksSTP30 != null ? ScaleMarksSTP30.Value : CurrentCertificate.VisualExamRun.ScaleMarksSTP30;
            var currentWordsSTP5 = WordsSTP5 != null ? WordsSTP5.Value : CurrentCertificate.VisualExamRun.WordsSTP5;
            var currentReturnToZeroSTP25 = ReturnToZeroSTP25 != null ? ReturnToZeroSTP25.Value : CurrentCertificate.VisualExamRun.ReturnToZeroSTP25;
            var currentDisplaySTP5 = DisplaySTP5 != null ? DisplaySTP5.Value : CurrentCertificate.VisualExamRun.DisplaySTP5;
            var currentDisplayIndicationSTP5 = DisplayIndicationSTP5 != null ? DisplayIndicationSTP5.Value : CurrentCertificate.VisualExamRun.DisplayIndicationSTP5;
            var currentPositionedSTP7 = PositionedSTP7 != null ? PositionedSTP7.Value : CurrentCertificate.VisualExamRun.PositionedSTP7;
            var currentPrinterPresent = PrinterPresent != null ? PrinterPresent.Value : CurrentCertificate.VisualExamRun.PrinterPresent;
            var currentRegisterTapeSTP6 = RegisterTapeSTP6 != null ? RegisterTapeSTP6.Value : CurrentCertificate.VisualExamRun.RegisterTapeSTP6;
            var currentPrinterValuesSTP6 = PrinterValuesSTP6 != null ? PrinterValuesSTP6.Value : CurrentCertificate.VisualExamRun.PrinterValuesSTP6;
            var currentPrintNewTicket = PrintNewTicket != null ? PrintNewTicket.Value : CurrentCertificate.VisualExamRun.PrintNewTicket;
            var currentReceivingElement = ReceivingElement != null ? ReceivingElement.Value : CurrentCertificate.VisualExamRun.ReceivingElement;
            var currentMarkingPermanent = MarkingPermanent != null ? MarkingPermanent.Value : CurrentCertificate.VisualExamRun.MarkingPermanent;

            // For example, AccessToPit = No is captured as No and, after the rebuild, the new No
            // item with its new label is selected. A PrinterPresent of NA that is no longer
            // offered matches nothing, and FirstOrDefault clears it to null.
            UpdateLists();
            AccessToPit = currentAccesToPIT != null  ? YesNo.FirstOrDefault(x => x.Value == currentAccesToPIT) : null;
            DeviceLevel = currentDeviceLevel != null ? YesNo.FirstOrDefault(x => x.Value == currentDeviceLevel) : null;
            LeversSTP7 = currentLeversSTP7 != null ? YesNoNA.FirstOrDefault(x => x.Value == currentLeversSTP7) : null;
            ProtectedSTP7 = currentProtectedSTP7 != null ? YesNo.FirstOrDefault(x => x.Value == currentProtectedSTP7) : null;
            ApproachDepartureSTP7 = currentApproachDepartureSTP7 != null ? YesNo.FirstOrDefault(x => x.Value == currentApproachDepartureSTP7) : null;
            AdjustSTP30 = currentAdjustingSTP30 != null ? YesNoNA.FirstOrDefault(x => x.Value == currentAdjustingSTP30) : null;
            ScaleMarksSTP30 = currentScaleMarksSTP30 != null ? YesNoNA.FirstOrDefault(x => x.Value == currentScaleMarksSTP30) : null;
            WordsSTP5 = currentWordsSTP5 != null ? YesNoNA.FirstOrDefault(x => x.Value == currentWordsSTP5) : null;
            ReturnToZeroSTP25 = currentReturnToZeroSTP25 != null ? YesNo.FirstOrDefault(x => x.Value == currentReturnToZeroSTP25) : null;
            DisplaySTP5 = currentDisplaySTP5 != null ? PassFail.FirstOrDefault(x => x.Value == currentDisplaySTP5) : null;
            DisplayIndicationSTP5 = currentDisplayIndicationSTP5 != null ? YesNo.FirstOrDefault(x => x.Value == currentDisplayIndicationSTP5) : null;
            PositionedSTP7 = currentPositionedSTP7 != null ? YesNoNA.FirstOrDefault(x => x.Value == currentPositionedSTP7) : null;
            PrinterPresent = currentPrinterPresent != null ? YesNoNAPending.FirstOrDefault(x => x.Value == currentPrinterPresent) : null;
            RegisterTapeSTP6 = currentRegisterTapeSTP6 != null ? PassFailPending.FirstOrDefault(x => x.Value == currentRegisterTapeSTP6) : null;
            PrinterValuesSTP6 = currentPrinterValuesSTP6 != null ? YesNoPending.FirstOrDefault(x => x.Value == currentPrinterValuesSTP6) : null;
            PrintNewTicket = currentPrintNewTicket != null ? YesNoPending.FirstOrDefault(x => x.Value == currentPrintNewTicket) : null;
            ReceivingElement = currentReceivingElement != null ? YesNo.FirstOrDefault(x => x.Value == currentReceivingElement) : null;
            MarkingPermanent = currentMarkingPermanent != null ? YesNoPending.FirstOrDefault(x => x.Value == currentMarkingPermanent) : null;

        }

        /// <summary>
        /// The base is initialised before the lists are filled, and the collection-change
        /// subscription is added last so that any later add, remove or replace in Translations
        /// rebuilds the lists.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            UpdateTranslationsLocal();

            /*
             * Subscribe to translation changes
             */
            Translations.CollectionChanged += TranslationsCollectionChanged;
        }

        /// <summary>
        /// Runs for every collection-change event, so a bulk update that raises many events
        /// rebuilds the lists and reselects the answers once per event.
        /// </summary>
        private void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateTranslationsLocal();
        }

        /// <summary>
        /// After the base save, each answer is written to VisualExamRun as a nullable enum, with
        /// null for unanswered.
        /// </summary>
        protected override void Save()
        {
            base.Save();
            CurrentCertificate.VisualExamRun.AccessToPit = AccessToPit != null ? (YesNoOptions?) AccessToPit.Value : null;
            CurrentCertificate.VisualExamRun.DeviceLevel = DeviceLevel != null ? (YesNoOptions?)DeviceLevel.Value : null;
            CurrentCertificate.VisualExamRun.LeversSTP7 = LeversSTP7 != null ? (YesNoNAOptions?)LeversSTP7.Value : null;
            CurrentCertificate.VisualExamRun.ProtectedSTP7 = ProtectedSTP7 != null ? (YesNoOptions?)ProtectedSTP7.Value : null;
            CurrentCertificate.VisualExamRun.ApproachDepartureSTP7 = ApproachDepartureSTP7 != null ? (YesNoOptions?)ApproachDepartureSTP7.Value : null;
            CurrentCertificate.VisualExamRun.AdjustSTP30 = AdjustSTP30 != null ? (YesNoNAOptions?)AdjustSTP30.Value : null;
            CurrentCertificate.VisualExamRun.ScaleMarksSTP30 = ScaleMarksSTP30 != null ? (YesNoNAOptions?)ScaleMarksSTP30.Value : null;
            CurrentCertificate.VisualExamRun.WordsSTP5 = WordsSTP5 != null ? (YesNoNAOptions?)WordsSTP5.Value : null;
            CurrentCertificate.VisualExamRun.ReturnToZeroSTP25 = ReturnToZeroSTP25 != null ? (YesNoOptions?)ReturnToZeroSTP25.Value : null;
            CurrentCertificate.VisualExamRun.DisplaySTP5 = DisplaySTP5 != null ? (PassFail?)DisplaySTP5.Value : null;
            CurrentCertificate.VisualExamRun.DisplayIndicationSTP5 = DisplayIndicationSTP5 != null ? (YesNoOptions?)DisplayIndicationSTP5.Value : null;
            CurrentCertificate.VisualExamRun.PositionedSTP7 = PositionedSTP7 != null ? (YesNoNAOptions?)PositionedSTP7.Value : null;
            CurrentCertificate.VisualExamRun.PrinterPresent = PrinterPresent != null ? (YesNoNAPending?)PrinterPresent.Value : null;
            CurrentCertificate.VisualExamRun.ReceivingElement = ReceivingElement != null ? (YesNoOptions?)ReceivingElement.Value : null;
            CurrentCertificate.VisualExamRun.MarkingPermanent = MarkingPermanent != null ? (YesNoPending?)MarkingPermanent.Value : null;            
            // The three printer follow-ups are stored only when PrinterPresent is Yes; otherwise
            // they are written as null, even if the fields still hold values.
            if (PrinterPresent != null && PrinterPresent.Value == NorreRo.CLV.Models.YesNoNAPending.Yes)
            {
                CurrentCertificate.VisualExamRun.RegisterTapeSTP6 = RegisterTapeSTP6 != null ? (PassFailPending?)RegisterTapeSTP6.Value : null;
                CurrentCertificate.VisualExamRun.PrinterValuesSTP6 = PrinterValuesSTP6 != null ? (YesNoPending?)PrinterValuesSTP6.Value : null;
                CurrentCertificate.VisualExamRun.PrintNewTicket = PrintNewTicket != null ? (YesNoPending?)PrintNewTicket.Value : null;
            }
            else
            {
                CurrentCertificate.VisualExamRun.RegisterTapeSTP6 = null;
                CurrentCertificate.VisualExamRun.PrinterValuesSTP6 = null;
                CurrentCertificate.VisualExamRun.PrintNewTicket = null;                
            }
            // The DeviceCommentsRun flags are only ever set to true here, never back to false, so
            // correcting an answer and saving again leaves an earlier flag raised. AccessToPit,
            // DeviceLevel, AdjustSTP30 and MarkingPermanent set no flag.
            if (LeversSTP7 != null && LeversSTP7.Value == YesNoNAOptions.No)
                CurrentCertificate.DeviceCommentsRun.LeversAdequateNotMeetsReq = true;
            if (ProtectedSTP7 != null && ProtectedSTP7.Value == YesNoOptions.No)
                CurrentCertificate.DeviceCommentsRun.DeviceProtectedNotMeetsReq = true;
            if (ApproachDepartureSTP7 != null && ApproachDepartureSTP7.Value == YesNoOptions.No)
                CurrentCertificate.DeviceCommentsRun.ApproachDepartNotMeetsReq = true;
            if (ScaleMarksSTP30 != null && ScaleMarksSTP30.Value == YesNoNAOptions.No)
                CurrentCertificate.DeviceCommentsRun.ScaleMarksNotMeetsReq = true;
            if (WordsSTP5 != null && WordsSTP5.Value == YesNoNAOptions.No)
                CurrentCertificate.DeviceCommentsRun.WordsSymbolsNotMeetsReq = true;
            if (ReturnToZeroSTP25 != null && ReturnToZeroSTP25.Value == YesNoOptions.No)
                CurrentCertificate.DeviceCommentsRun.ReturnToZeroNotMeetsReq = true;
            if (DisplaySTP5 != null && DisplaySTP5.Value == NorreRo.CLV.Models.PassFail.Fail)
                CurrentCertificate.DeviceCommentsRun.DisplayWorkingNotMeetsReq = true;
            if (DisplayIndicationSTP5 != null && DisplayIndicationSTP5.Value == YesNoOptions.No)
                CurrentCertificate.DeviceCommentsRun.DisplayIndicationNotMeetsReq = true;
            if (PositionedSTP7 != null && PositionedSTP7.Value == YesNoNAOptions.No)
                CurrentCertificate.DeviceCommentsRun.PositionedForCustomerNotMeetsReq = true;
            if (PrinterPresent != null && PrinterPresent.Value == NorreRo.CLV.Models.YesNoNAPending.No)
                CurrentCertificate.DeviceCommentsRun.PrinterPresentNotMeetsReq = true;
            // These three checks do not consult PrinterPresent, so a follow-up left failing while
            // hidden still raises its flag even though its stored value was just cleared.
            if (RegisterTapeSTP6 != null && RegisterTapeSTP6.Value == NorreRo.CLV.Models.PassFailPending.Fail)
                CurrentCertificate.DeviceCommentsRun.RegisterTapeNotMeetsReq = true;
            if (PrinterValuesSTP6 != null && PrinterValuesSTP6.Value == NorreRo.CLV.Models.YesNoPending.No)
                CurrentCertificate.DeviceCommentsRun.PrinterValuesNotMeetsRequirement = true;
            if (PrintNewTicket != null && PrintNewTicket.Value == NorreRo.CLV.Models.YesNoPending.No)
                CurrentCertificate.DeviceCommentsRun.PrintNewTicketNotMeetsReq = true;
            if (ReceivingElement != null && ReceivingElement.Value == YesNoOptions.No)
                CurrentCertificate.DeviceCommentsRun.ReceivingElementNotMeetsReq = true;

            // Stores a clone of the just-saved state in PreviousCopy.
            PreviousCopy = this.Clone();
        }

        /// <summary>
        /// Unlike UpdateTranslationsLocal, this overwrites every selection from VisualExamRun with
        /// no fallback. A stored null matches no item, because the items hold non-null values, so
        /// that answer becomes null. The lists must already be filled or every answer ends up null.
        /// </summary>
        public override void Restore(Options option)
        {
            base.Restore(option);
            AccessToPit = YesNo.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.AccessToPit);
            DeviceLevel = YesNo.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.DeviceLevel);
            LeversSTP7 = YesNoNA.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.LeversSTP7);
            ProtectedSTP7 = YesNo.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.ProtectedSTP7);
            ApproachDepartureSTP7 = YesNo.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.ApproachDepartureSTP7);
            AdjustSTP30 = YesNoNA.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.AdjustSTP30);
            ScaleMarksSTP30 = YesNoNA.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.ScaleMarksSTP30);
            WordsSTP5 = YesNoNA.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.WordsSTP5);
            ReturnToZeroSTP25 = YesNo.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.ReturnToZeroSTP25);
            DisplaySTP5 = PassFail.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.DisplaySTP5);
            DisplayIndicationSTP5 = YesNo.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.DisplayIndicationSTP5);
            PositionedSTP7 = YesNoNA.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.PositionedSTP7);
            PrinterPresent = YesNoNAPending.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.PrinterPresent);
            RegisterTapeSTP6 = PassFailPending.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.RegisterTapeSTP6);
            PrinterValuesSTP6 = YesNoPending.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.PrinterValuesSTP6);
            PrintNewTicket = YesNoPending.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.PrintNewTicket);
            ReceivingElement = YesNo.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.ReceivingElement);
            MarkingPermanent = YesNoPending.FirstOrDefault(x => x.Value == CurrentCertificate.VisualExamRun.MarkingPermanent);
        }

        /// <summary>
        /// If the copy is not a VisualExamViewModel, the result is false even when the base
        /// reported a change. Otherwise the base result is ORed with a per-answer test that counts
        /// a difference only when both sides are non-null and their values differ. For example, No
        /// against a copy's Yes gives true, while null against Yes does not.
        /// </summary>
        public override bool HaveChangesBeenMade<T>(T copy)
        {
            var failed = base.HaveChangesBeenMade(copy);
            var copyVisualExam = copy as VisualExamViewModel;
            if (copyVisualExam == null) return false;
            failed |=  MarkingPermanent != null && copyVisualExam.MarkingPermanent != null && MarkingPermanent.Value != copyVisualExam.MarkingPermanent.Value;
            failed |= AccessToPit != null && copyVisualExam.AccessToPit != null && AccessToPit.Value != copyVisualExam.AccessToPit.Value;
            failed |= DeviceLevel != null && copyVisualExam.DeviceLevel != null && DeviceLevel.Value != copyVisualExam.DeviceLevel.Value;
            failed |= LeversSTP7 != null && copyVisualExam.LeversSTP7 != null && LeversSTP7.Value != copyVisualExam.LeversSTP7.Value;
            failed |= ProtectedSTP7 != null && copyVisualExam.ProtectedSTP7 != null && ProtectedSTP7.Value != copyVisualExam.ProtectedSTP7.Value;
            failed |= ApproachDepartureSTP7 != null && copyVisualExam.ApproachDepartureSTP7 != null && ApproachDepartureSTP7.Value != copyVisualExam.ApproachDepartureSTP7.Value;
            failed |= ScaleMarksSTP30 != null && copyVisualExam.ScaleMarksSTP30 != null && ScaleMarksSTP30.Value != copyVisualExam.ScaleMarksSTP30.Value;
            failed |= WordsSTP5 != null && copyVisualExam.WordsSTP5 != null && WordsSTP5.Value != copyVisualExam.WordsSTP5.Value;
            failed |= ReturnToZeroSTP25 != null && copyVisualExam.ReturnToZeroSTP25 != null && ReturnToZeroSTP25.Value != copyVisualExam.ReturnToZeroSTP25.Value;
            failed |= DisplaySTP5 != null && copyVisualExam.DisplaySTP5 != null && DisplaySTP5.Value != copyVisualExam.DisplaySTP5.Value;
            failed |= DisplayIndicationSTP5 != null && copyVisualExam.DisplayIndicationSTP5 != null && DisplayIndicationSTP5.Value != copyVisualExam.DisplayIndicationSTP5.Value;
            failed |= PositionedSTP7 != null && copyVisualExam.PositionedSTP7 != null && PositionedSTP7.Value != copyVisualExam.PositionedSTP7.Value;
            failed |= PrinterPresent != null && copyVisualExam.PrinterPresent != null && PrinterPresent.Value != copyVisualExam.PrinterPresent.Value;
            failed |= RegisterTapeSTP6 != null && copyVisualExam.RegisterTapeSTP6 != null && RegisterTapeSTP6.Value != copyVisualExam.RegisterTapeSTP6.Value;
            failed |= PrinterValuesSTP6 != null && copyVisualExam.PrinterValuesSTP6 != null && PrinterValuesSTP6.Value != copyVisualExam.PrinterValuesSTP6.Value;
            failed |= PrintNewTicket != null && copyVisualExam.PrintNewTicket != null && PrintNewTicket.Value != copyVisualExam.PrintNewTicket.Value;
            failed |= AdjustSTP30 != null && copyVisualExam.AdjustSTP30 != null && AdjustSTP30.Value != copyVisualExam.AdjustSTP30.Value;
            failed |= PrintNewTicket != null && copyVisualExam.PrintNewTicket != null && PrintNewTicket.Value != copyVisualExam.PrintNewTicket.Value;
            failed |= ReceivingElement != null && copyVisualExam.ReceivingElement != null && ReceivingElement.Value != copyVisualExam.ReceivingElement.Value;
          
            return failed;
        }
    }
}
