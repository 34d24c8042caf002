/*
 * Prints one inspection sticker for an FLV certificate and records which sticker was applied. The
 * certificate's inspection type and IsNonConform flag select the sticker type and the counter to
 * use. The number comes from a leased counter value, is drawn into an SVG template and is sent to
 * a label printer asynchronously. InitializeViewModel must run first: it resolves every service,
 * registers and leases the counter, and starts a timer that keeps the lease alive. After printing,
 * the user marks the result correct or incorrect, retries, or changes the size, which takes a new
 * number; Save accepts the lease and writes the sticker data.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Castle.Core.Logging;
using ISFS.WPF.Core;
using CommonServiceLocator;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Service.Clients;
using NorreRo.Core.ViewModels;
using NorreRo.FLV.Graphics;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.TD.Contracts.Counters;
using PRIRONOR.TD.Contracts.Printing;

namespace NorreRo.FLV.ViewModels
{
    public class StickerPrintingViewModel : FLVBaseViewModel
    {
        /// <summary>
        /// Starts true so the first Print is enabled and logs STICKER-GENERATION. ChangeStickerSize
        /// sets it back to true once a new number has been leased.
        /// </summary>
        private bool _isInitialPrinting = true;
        private ICommand _printCommand;

        /// <summary>
        /// Footer must exist before any sticker number is built, because StickerPrefix reads the
        /// last four characters of Footer.TechnicianNumber.
        /// </summary>
        public StickerPrintingViewModel(IFLVCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new FLVCertificateHeaderViewModel(this, screenName);
            Footer = new FinalFooterViewModel(this);
        }

        public ICommand PrintCommand
        {
            // Built lazily. Whether it is enabled follows IsInitialPrinting, whose setter raises a
            // change for PrintCommand so the view re-queries CanPrint.
            get { return _printCommand ?? (_printCommand = new DelegateCommand(Print, CanPrint)); }
        }

        public IMiraCalApp App
        {
            // Resolved on first use. AppName, together with CounterName, identifies the counter
            // that is registered, leased and renewed.
            get { return _app ?? (_app = ServiceLocator.Current.GetInstance<IMiraCalApp>()); }
        }

        private const string BigStickerPageSizeName = "Big Sticker";
        private const string SmallStickerPageSizeName = "Small Sticker";
        private const string LegacyLabelPrinterName = "RJ-4040";
        private const string LabelPrinterName = "RJ-4230";
        private IMiraCalApp _app;

        private PrinterInfo FindPrinter()
        {
            // Only printers that are not flagged unavailable, offline, pending deletion or
            // server-unknown are candidates.
            var printers = _printingService.GetPrinters().Where((p) => !p.IsNotAvailable && !p.IsOffline && !p.IsPendingDeletion && !p.IsServerUnknown).ToArray();
            // Preference order is a name containing LabelPrinterName, then one containing
            // LegacyLabelPrinterName (both case-insensitive), then the available default. Printers
            // with a null name fail the == true test. A null result makes InternalPrinting show
            // PrinterNotFound.
            return printers.FirstOrDefault((p) => (p.Name?.Contains(LabelPrinterName, StringComparison.InvariantCultureIgnoreCase) == true)) ??
                    printers.FirstOrDefault((p) => (p.Name?.Contains(LegacyLabelPrinterName, StringComparison.InvariantCultureIgnoreCase) == true)) ??
                    printers.FirstOrDefault((p) => p.IsDefault);
        }

        private PrinterInfo _selectedPrinter;

        public PrinterInfo SelectedPrinter
        {
            get { return _selectedPrinter; }
            // Raises the change on every set. InternalPrinting assigns it again on each attempt,
            // so the printer is searched afresh every time.
            set { _selectedPrinter = value; RaisePropertyChanged(); }
        }

        private PrinterResolutionCapability FindPrintingResolution(PrinterInfo printer)
        {
            // Takes the lowest advertised X resolution that is at least 200. For example, X values
            // 600, 150 and 300 sort to 150, 300, 600, giving 300. A null printer, no capabilities
            // or none at 200 or above fall back to 203 by 203.
            var result = printer?.ResolutionCapabilities?.OrderBy(r => r.X).FirstOrDefault(r => r.X >= 200);
            if (result == null)
            {
                result = new PrinterResolutionCapability { X = 203, Y = 203 };
            }
            return result;
        }

        private PrinterPageSize FindPrinterPageSize(PrinterInfo printer, bool bigSticker)
        {
            // Uses a three-step lookup: first the page size named by the constant, then any size
            // whose width matches (169 for big, 90 for small), and otherwise a new size with
            // height 2000. The small branch below mirrors this one.
            if (bigSticker)
            {
                var result = printer?.PageSizes?.FirstOrDefault((s) => string.Equals(s.Name, BigStickerPageSizeName, StringComparison.InvariantCultureIgnoreCase));
                if (result == null)
                {
                    result = printer?.PageSizes?.FirstOrDefault((s) => s.Width == 169);
                    if (result == null)
                    {
                        result = new PrinterPageSize { Name = BigStickerPageSizeName, Width = 169, Height = 2000 };
                    }
                }
                return result;
            }
            else
            {
                var result = printer?.PageSizes?.FirstOrDefault((s) => string.Equals(s.Name, SmallStickerPageSizeName, StringComparison.InvariantCultureIgnoreCase));
                if (result == null)
                {
                    result = printer?.PageSizes?.FirstOrDefault((s) => s.Width == 90);
                    if (result == null)
                    {
                        result = new PrinterPageSize { Name = SmallStickerPageSizeName, Width = 90, Height = 2000 };
                    }
                }
                return result;
            }
        }

        private string GenerateSvgSticker(StickerType type, double pixelsPerInch)
        {
            // pixelsPerInch arrives already halved for big stickers. StickerNumber is read from
            // the current lease when the sticker is rendered, so a lease replaced earlier changes
            // the printed digits.
            var template = _stickerResolver.GeTemplate(type, IsBigSticker, pixelsPerInch);
            template.SetStickerNumber(StickerNumber);
            // Year and month are set only when a next inspection date exists. Without one, the
            // template's own year and month content is left as it is.
            if (CurrentCertificate.ResultsScreenRun.NextInspectionDate.HasValue)
            {
                template.SetYear(CurrentCertificate.ResultsScreenRun.NextInspectionDate.Value, "yyyy");
                template.SetMonth(CurrentCertificate.ResultsScreenRun.NextInspectionDate.Value);
            }
            template.HideBorder();
            return template.SaveToSvg();
        }

        private void Print()
        {
            // STICKER-GENERATION is logged only on the first print of a number. Reprints go
            // through TryAgain, which logs STICKER-PRINT with Fail instead.
            if (IsInitialPrinting)
            {
                _eventLoggingFacade.Log("STICKER-GENERATION", new
                {
                    StickerNumber,
                    CertificateNumber = CurrentCertificate.CertificateId,
                    CustomerName = CurrentCertificate.Customer.Name,
                    LocationNumber = CurrentCertificate.Customer.LocationNumber,
                    StickerType = StickerType.ToString(),
                    StickerSize = IsBigSticker ? "Big" : "Small",
                });
            }
            // Cleared before printing, even if the attempt then fails. CanPrint then stays false,
            // so the only ways forward are TryAgain (after PrintedIncorrectly) or
            // ChangeStickerSize.
            IsInitialPrinting = false;
            InternalPrinting();
        }

        private static bool HasPrinterProblem(PrintingResult result)
        {
            // Any printing message counts as a problem, and so does any printer status flag, even
            // when Success is true. A null result makes every null-conditional comparison false,
            // so this returns false.
            return result?.PrintingMessage != null || (result?.PrinterInfo?.IsPendingDeletion == true || result?.PrinterInfo?.IsOffline == true
                || result?.PrinterInfo?.IsNotAvailable == true || result?.PrinterInfo?.IsServerUnknown == true || result?.PrinterInfo?.HasPaperProblem == true
                || result?.PrinterInfo?.IsBusy == true || result?.PrinterInfo?.IsDoorOpened == true || result?.PrinterInfo?.IsIOActive == true
                || result?.PrinterInfo?.IsInError == true || result?.PrinterInfo?.IsOutOfMemory == true || result?.PrinterInfo?.IsOutOfPaper == true
                || result?.PrinterInfo?.IsOffline == true || result?.PrinterInfo?.IsOutputBinFull == true || result?.PrinterInfo?.IsPaperJammed == true
                || result?.PrinterInfo?.IsPaused == true || result?.PrinterInfo?.IsPowerSaveOn == true);
        }

        private void InternalPrinting()
        {
            try
            {
                // Clears any manually entered number before each attempt. Its setter re-runs
                // validation for both this property and IsPrintedCorrectly.
                PrePrintedStickerNumber = null;
                SelectedPrinter = FindPrinter();
                if (SelectedPrinter == null)
                {
                    DialogVM = new StickerPrintingResultViewModel(this, new PrintingResult { PrintingMessage = Translations["PrinterNotFound"] });
                    return;
                }
                var resolution = FindPrintingResolution(SelectedPrinter);
                // The template gets the printer's X resolution, halved for big stickers. With X =
                // 300, a big sticker renders at 150 and a small one at 300. The full resolution
                // still goes into the request.
                var printingRequest = new PrintingRequest(GenerateSvgSticker(StickerType, resolution.X * (IsBigSticker ? 0.5 : 1)))
                {
                    PrinterName = SelectedPrinter.Name,
                    DataType = PrintingDataType.Xps,
                    Resolution = resolution,
                    PageSize = FindPrinterPageSize(SelectedPrinter, IsBigSticker),
                };
                // Returns immediately and HandleEndPrint runs on completion. Exceptions raised
                // while building the request land in the catch below; failures of the job itself
                // are reported through EndPrint.
                _printingService.BeginPrint(printingRequest, HandleEndPrint, _printingService);
            }
            catch (Exception e)
            {
                // The failure is shown through the same result dialog as printer problems. It
                // carries the printer chosen on this attempt (possibly null) and the exception
                // text.
                DialogVM = new StickerPrintingResultViewModel(this, new PrintingResult { PrinterInfo = SelectedPrinter, PrintingMessage = e.Message });
                _logger.Error("Error printing sticker", e);
            }
        }

        /// <summary>
        /// When the print succeeds with no problem flags, DialogVM is left unchanged here.
        /// </summary>
        private void HandleEndPrint(IAsyncResult ar)
        {
            try
            {
                var result = _printingService.EndPrint(ar);
                // A job that reports success is still treated as failed when the printer shows any
                // problem state.
                if (!result.Success || HasPrinterProblem(result))
                {
                    DialogVM = new StickerPrintingResultViewModel(this, result);
                }
            }
            catch (Exception e)
            {
                DialogVM = new StickerPrintingResultViewModel(this, new PrintingResult { PrinterInfo = SelectedPrinter, PrintingMessage = e.Message });
                _logger.Error("Error printing sticker", e);
            }
        }

        private bool CanPrint()
        {
            // Printing is enabled until the first Print call. After that it is enabled again only
            // by ChangeStickerSize.
            return IsInitialPrinting;
        }

        /// <summary>
        /// These services are null until InitializeViewModel resolves them, so no command or
        /// property that uses them may run before it.
        /// </summary>
        private IEventLoggingFacade _eventLoggingFacade;
        private IPrintingService _printingService;
        private ICounterManager _counterManager;
        /// <summary>
        /// Holds the current number. Accept is called when the number is used (saved or scrapped)
        /// and Cancel when the certificate is cancelled. It is replaced when the size changes and
        /// when renewal fails before printing, and it is null after cancel.
        /// </summary>
        private ICounterValueLease _counterLease;
        private ILogger _logger;
        private IStickerTemplateResolver _stickerResolver;
        private IDialogService _dialogService;
        private ICommand _changeStickerSizeCommand;
        private object _dialogVM;
        private ICommand _tryAgainCommand;
        private ICommand _printedCorrectlyCommand;
        private ICommand _printedIncorrectlyCommand;
        /// <summary>
        /// Null until the user judges the printed sticker. TryAgain resets it to null.
        /// </summary>
        private bool? _isPrintedCorrectly;
        /// <summary>
        /// Entered by the user when the printed sticker is not accepted. Save stores it as the
        /// serial number in that case.
        /// </summary>
        private string _prePrintedStickerNumber;
        private ITimer _timer;

        public ICommand ChangeStickerSizeCommand
        {
            get { return _changeStickerSizeCommand ?? (_changeStickerSizeCommand = new DelegateCommand(ChangeStickerSize, CanChangeStickerSize)); }
        }

        private void ChangeStickerSize()
        {
            // Nothing happens unless the user answers Yes.
            if (_dialogService.Show(Translations["NewStickerDataPrompt"], Translations["ChangeStickerSize"], MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // The number already leased is logged as scrapped and its lease accepted. A new
                // lease under the same app and counter name then supplies the next number.
                _eventLoggingFacade.Log("STICKER-SCRAP", new
                {
                    StickerNumber,
                    CertificateNumber = CurrentCertificate.CertificateId,
                    CustomerName = CurrentCertificate.Customer.Name,
                    LocationNumber = CurrentCertificate.Customer.LocationNumber,
                    StickerType = StickerType.ToString(),
                    StickerSize = IsBigSticker ? "Big" : "Small",
                });
                _counterLease.Accept();
                _counterLease = _counterManager.LeaseCounter(App.AppName, CounterName, false);
                // Re-enabling IsInitialPrinting makes the next Print log STICKER-GENERATION for
                // the new number. Clearing DialogVM closes whatever dialog opened this change.
                RaisePropertyChanged("StickerNumber");
                IsInitialPrinting = true;
                DialogVM = null;
            }
        }

        /// <summary>
        /// The dialog the view should show: a printing result or a size change. Null means no
        /// dialog is shown.
        /// </summary>
        public object DialogVM
        {
            get { return _dialogVM; }
            set { _dialogVM = value; RaisePropertyChanged(); }
        }

        private bool CanChangeStickerSize()
        {
            return true;
        }

        public ICommand TryAgainCommand
        {
            get { return _tryAgainCommand ?? (_tryAgainCommand = new DelegateCommand(TryAgain, CanTryAgain)); }
        }

        private void TryAgain()
        {
            // Records the previous attempt as failed before the same number is printed again.
            _eventLoggingFacade.Log("STICKER-PRINT", new
            {
                StickerNumber,
                CertificateNumber = CurrentCertificate.CertificateId,
                StickerPrintingResult = "Fail",
                CustomerName = CurrentCertificate.Customer.Name,
                LocationNumber = CurrentCertificate.Customer.LocationNumber,
                StickerType = StickerType.ToString(),
                StickerSize = IsBigSticker ? "Big" : "Small",
            });
            InternalPrinting();
            // Reset after the new print starts so the user must judge the new output. This also
            // disables TryAgain, which needs IsPrintedCorrectly to be false.
            IsPrintedCorrectly = null;
        }

        private bool CanTryAgain()
        {
            // Enabled only after the user has marked the print as incorrect.
            return IsPrintedCorrectly == false;
        }

        public ICommand PrintedCorrectlyCommand
        {
            get { return _printedCorrectlyCommand ?? (_printedCorrectlyCommand = new DelegateCommand(PrintedCorrectly, CanBePrintedCorrectly)); }
        }

        private void PrintedCorrectly()
        {
            // Closes the dialog. With true, saving depends on the lease still being valid, and for
            // a red sticker cancelling and going back are blocked.
            DialogVM = null;
            IsPrintedCorrectly = true;
        }

        private bool CanBePrintedCorrectly()
        {
            return true;
        }

        public ICommand PrintedIncorrectlyCommand
        {
            get { return _printedIncorrectlyCommand ?? (_printedIncorrectlyCommand = new DelegateCommand(PrintedIncorrectly, CanBePrintedIncorrectly)); }
        }

        private void PrintedIncorrectly()
        {
            // With false, TryAgain becomes available and saving requires a valid pre-printed
            // number.
            DialogVM = null;
            IsPrintedCorrectly = false;
        }

        private bool CanBePrintedIncorrectly()
        {
            return true;
        }

        public bool IsInitialPrinting
        {
            get { return _isInitialPrinting; }
            set { _isInitialPrinting = value; RaisePropertyChanged(); RaisePropertyChanged("PrintCommand"); }
        }

        public bool? IsPrintedCorrectly
        {
            get { return _isPrintedCorrectly; }
            // The command change notifications make the view re-query those commands. Both
            // properties are re-validated whenever either changes, because they are checked
            // together.
            set { _isPrintedCorrectly = value; RaisePropertyChanged(); RaisePropertyChanged("PrintedCorrectlyCommand"); RaisePropertyChanged("PrintedIncorrectlyCommand"); ValidateProperty(() => PrePrintedStickerNumber); ValidateProperty(() => IsPrintedCorrectly); }
        }

        public string PrePrintedStickerNumber
        {
            get { return _prePrintedStickerNumber; }
            // Re-validates IsPrintedCorrectly as well, so editing the number can clear or raise an
            // error on that property.
            set { _prePrintedStickerNumber = value; RaisePropertyChanged(); ValidateProperty(() => PrePrintedStickerNumber); ValidateProperty(() => IsPrintedCorrectly); }
        }

        public override FLVScreen ScreenType
        {
            get { return FLVScreen.StickerPrinting; }
        }

        public override bool IsSkippable
        {
            get { return false; }
        }


        public override bool CanCancelCertificate(object obj)
        {
            // Once a red sticker is confirmed as printed correctly, the certificate can no longer
            // be cancelled. CanMovePrevious below applies the same rule.
            return !IsStickerRedAndPrintedCorrectly;
        }

        public override bool CanMovePrevious(object obj)
        {
            return !IsStickerRedAndPrintedCorrectly;
        }

        public string StickerNumber
        {
            // Needs a current lease. The value is zero-padded to four digits (7 becomes "0007");
            // the counter is registered from 0 to 9999, so it always fits.
            get { return $"{StickerPrefix()}{_counterLease.Value:D4}"; }
        }

        public StickerType StickerType
        {
            get
            {
                // The first match wins, and Blue is the fallback, including when there is no
                // inspection type. Repair or quick repair without IsNonConform gives Gray,
                // periodic without it GreenMI78, initial or quick initial without it GreenMTF, and
                // periodic with it RedMI78. A repair or initial inspection with IsNonConform set
                // falls to Blue.
                return IsGrayStickerMI78 ? StickerType.Gray :
                        IsGreenStickerMI78 ? StickerType.GreenMI78 :
                        IsGreenStickerMTF ? StickerType.GreenMTF :
                        IsRedStickerMI78 ? StickerType.RedMI78 :
                        StickerType.Blue;
            }
        }

        public bool IsStickerRedAndPrintedCorrectly
        {
            get
            {
                return (StickerType == StickerType.RedMI78) && IsPrintedCorrectly.GetValueOrDefault();
            }
        }

        public bool IsTwoSizeSticker
        {
            get { return IsGreenStickerMI78 || IsGreenStickerMTF; }
        }

        public bool IsGreenStickerMI78
        {
            get
            {
                // Requires a periodic inspection with IsNonConform false. The red rule below is
                // the same except that IsNonConform must be true.
                var inspectionType = CurrentCertificate.InspectionData.InspectionType;
                var isConform = CurrentCertificate.IsNonConform;
                return inspectionType.HasValue && inspectionType.Value == TypeOfInspection.PeriodicInspection && !isConform;
            }
        }

        public bool IsRedStickerMI78
        {
            get
            {
                var inspectionType = CurrentCertificate.InspectionData.InspectionType;
                var isConform = CurrentCertificate.IsNonConform;
                return inspectionType.HasValue && inspectionType.Value == TypeOfInspection.PeriodicInspection && isConform;
            }
        }

        /// <summary>
        /// Covers both repair kinds and requires IsNonConform to be false.
        /// </summary>
        public bool IsGrayStickerMI78
        {
            get
            {
                var inspectionType = CurrentCertificate.InspectionData.InspectionType;
                var isConform = CurrentCertificate.IsNonConform;
                return inspectionType.HasValue &&
                    (
                        (inspectionType == TypeOfInspection.Repair && !isConform) ||
                        (inspectionType == TypeOfInspection.QuickRepair && !isConform)
                    );

            }
        }

        /// <summary>
        /// Covers both initial inspection kinds and requires IsNonConform to be false.
        /// </summary>
        public bool IsGreenStickerMTF
        {
            get
            {
                var inspectionType = CurrentCertificate.InspectionData.InspectionType;
                var isConform = CurrentCertificate.IsNonConform;
                return inspectionType.HasValue &&
                    (
                        (inspectionType == TypeOfInspection.InitialInspection && !isConform) ||
                        (inspectionType == TypeOfInspection.QuickInitialInspection && !isConform)
                    );
            }
        }

        /// <summary>
        /// Defaults to big, so the first sticker uses the big template and page size unless the
        /// size is changed.
        /// </summary>
        private bool _isBigSticker = true;

        public bool IsBigSticker
        {
            get { return _isBigSticker; }
            set
            {
                // Only a real change opens StickerSizeChangeViewModel, and the new size takes
                // effect at once. SetStickerSize changes the size without opening that dialog.
                if (value != _isBigSticker)
                {
                    DialogVM = new StickerSizeChangeViewModel(this, value);
                    _isBigSticker = value;
                    RaisePropertyChanged("IsBigSticker");
                }
            }
        }

        public void SetStickerSize(bool big)
        {
            _isBigSticker = big;
            RaisePropertyChanged("IsBigSticker");
        }

        public string WarrantyYear
        {
            // Null when there is no next inspection date.
            get { return CurrentCertificate.ResultsScreenRun.NextInspectionDate?.ToString("yyyy"); }
        }

        public override void InitializeViewModel()
        {
            // Services are resolved first because both the timer callback and the counter calls
            // depend on them.
            base.InitializeViewModel();
            _logger = ServiceLocator.Current.GetInstance<ILogger>();
            _stickerResolver = ServiceLocator.Current.GetInstance<IStickerTemplateResolver>();
            _eventLoggingFacade = ServiceLocator.Current.GetInstance<IEventLoggingFacade>();
            _printingService = ServiceLocator.Current.GetInstance<IPrintingService>();
            _counterManager = ServiceLocator.Current.GetInstance<ICounterManager>();
            _dialogService = ServiceLocator.Current.GetInstance<IDialogService>();
            _timer = ServiceLocator.Current.GetInstance<ITimer>();
            // The timer starts before the lease exists. CheckLease tolerates this by skipping work
            // while the lease is null.
            _timer.Start(CheckLease, 30000);
            if (!_counterManager.IsCounterRegistered(App.AppName, CounterName, false))
            {
                // Registers the counter once as non-global with the range 0 to 9999, matching the
                // four-digit number format.
                _counterManager.RegisterCounter(new CounterRegisterRequest { AppName = App.AppName, CounterName = CounterName, IsGlobal = false, MinimumValue = 0, MaximumValue = 9999 });
            }
            _counterLease = _counterManager.LeaseCounter(App.AppName, CounterName, false);
        }

        public string CounterName
        {
            get
            {
                // Each sticker type has its own counter, so numbers run separately per type. The
                // four conditions cannot overlap, so the order of these checks does not change the
                // result. A Blue sticker yields null.
                if (IsGreenStickerMI78)
                {
                    return "FLV-Conform";
                }
                if (IsRedStickerMI78)
                {
                    return "FLV-NonConform";
                }
                if (IsGreenStickerMTF)
                {
                    return "FLV-Initial";
                }
                if (IsGrayStickerMI78)
                {
                    return "FLV-Repair";
                }
                return null;
            }
        }

        protected override void OnCancelCertificate()
        {
            base.OnCancelCertificate();
            // Stops renewal and cancels the lease instead of accepting it. Nulling the field makes
            // later lease checks skip.
            _timer.Stop();
            _counterLease?.Cancel();
            _counterLease = null;
        }

        private string StickerPrefix()
        {
            // The prefix is the inspection digit (1 periodic, 2 repair, 3 initial, "-" otherwise),
            // then the calibration date's two-digit year, then the technician number's last four
            // characters. A periodic inspection, technician number ending "0042" and counter value
            // 7 give "1", the year digits, "0042" and "0007": 11 characters in all.
            var sb = new StringBuilder();
            switch (CurrentCertificate.InspectionData.InspectionType)
            {
                case TypeOfInspection.PeriodicInspection: sb.Append(1); break;
                case TypeOfInspection.Repair:
                case TypeOfInspection.QuickRepair: sb.Append(2); break;
                case TypeOfInspection.InitialInspection:
                case TypeOfInspection.QuickInitialInspection: sb.Append(3); break;
                default: sb.Append("-"); break;
            }
            sb.Append(CurrentCertificate.CalibrationDate.ToString("yy"));
            sb.Append(Footer.TechnicianNumber.Substring(Footer.TechnicianNumber.Length - 4));
            return sb.ToString();
        }

        public bool IsStickerValid(string stickerNumber)
        {
            // A pre-printed number must be 11 digits and start with the current 7-character
            // prefix. A "-" prefix can never match, because every character must be a digit.
            return !string.IsNullOrEmpty(stickerNumber) && stickerNumber.Length == 11 && stickerNumber.All(char.IsDigit) && stickerNumber.StartsWith(StickerPrefix());
        }

        protected override void Save()
        {
            base.Save();
            // The popup appears only for a red sticker confirmed as printed correctly.
            if (IsStickerRedAndPrintedCorrectly)
            {
                ShowPopup(new StickerPrintingPopupViewModel(null));
            }
            // The lease is accepted only when the print was confirmed. Otherwise the leased number
            // is not used up by Save.
            if (IsPrintedCorrectly.GetValueOrDefault())
            {
                _counterLease.Accept();
            }
            _timer.Stop();
            // Stores the leased number when the print was confirmed, otherwise the user's
            // pre-printed number, which CanSaveAndClose has already required to be valid.
            CurrentCertificate.ResultsScreenRun.StickerSerialNumber = IsPrintedCorrectly.GetValueOrDefault() ? StickerNumber : PrePrintedStickerNumber;
            CurrentCertificate.ResultsScreenRun.StickerType = StickerType;
            CurrentCertificate.ResultsScreenRun.StickerSize = IsBigSticker ? StickerSize.Big : StickerSize.Small;
            _eventLoggingFacade.Log("STICKER-SAVE", new
            {
                StickerNumber = IsPrintedCorrectly.GetValueOrDefault()?StickerNumber: PrePrintedStickerNumber,
                CertificateNumber = CurrentCertificate.CertificateId,
                StickerPrintingResult = IsPrintedCorrectly.GetValueOrDefault()?"OK":"PreprintedOK",
                CustomerName = CurrentCertificate.Customer.Name,
                LocationNumber = CurrentCertificate.Customer.LocationNumber,
                StickerType = StickerType.ToString(),
                StickerSize = IsBigSticker ? "Big" : "Small",
            });
            // The certificate is serialized after the sticker fields are set, so the checksum
            // includes them.
            var xmlDocument = CurrentCertificate.Serialize();
            CurrentCertificate.Checksum = xmlDocument.CalculateChecksum();
        }

        private void CheckLease()
        {
            if (_counterLease != null)
            {
                // The lease is renewed once it has less than 10 minutes left. If renewal fails before
                // any print, a fresh lease is taken and the sticker number shown may change.
                if (_counterLease.LeaseUntil < DateTime.UtcNow.AddMinutes(10))
                {
                    // After a print, a failed renewal keeps the old lease so the printed number
                    // stays. Once LeaseUntil passes, CanSaveAndClose blocks saving a confirmed
                    // print.
                    if (!_counterLease.Renew() && IsInitialPrinting)
                    {
                        _counterLease = _counterManager.LeaseCounter(App.AppName, CounterName, false);
                        RaisePropertyChanged("StickerNumber");
                    }
                }
            }
        }

        public override bool CanSaveAndClose(object obj)
        {
            // False and null are handled the same way: the pre-printed number must be valid.
            if (!IsPrintedCorrectly.GetValueOrDefault())
            {
                return IsStickerValid(PrePrintedStickerNumber);
            }
            else
            {
                // A confirmed print can be saved only while its lease is still valid, compared in
                // UTC.
                return _counterLease.LeaseUntil > DateTime.UtcNow;
            }
        }

        /// <summary>
        /// This screen reports no errors or messages to its parent. UpdateParentMessages and
        /// GetChildMessages below are empty in the same way.
        /// </summary>
        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }

        public override System.Collections.Generic.IEnumerable<NorreRo.Core.Models.Message> GetChildMessages()
        {
            return Enumerable.Empty<NorreRo.Core.Models.Message>();
        }

        /// <summary>
        /// Shown after the results only when a sticker applies (the blue fallback has none).
        /// </summary>
        public override bool ShouldDisplay()
        {
            return StickerType != StickerType.Blue;
        }
    }
}
