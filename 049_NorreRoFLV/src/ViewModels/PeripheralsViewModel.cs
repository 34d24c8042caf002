/*
 * Manages the peripherals screen of a certificate. The count in NumberOfPeripherals decides how
 * many PeripheralViewModel rows exist, and rows are rebuilt from the certificate's stored
 * peripherals on initialization and restore. Entering the screen limits the allowed counts by
 * device type. Saving writes the count and every row back, replaces this screen's failures and
 * recomputes the certificate's non-conformity flag. Screen validity requires both its own rules
 * and every row to pass, and row messages are gathered for the screen.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;

namespace NorreRo.FLV.ViewModels
{
    public class PeripheralsViewModel : FLVBaseViewModel
    {
        #region Variables

        private int? _numberOfPeripherals;
        private bool _isFocusValid;

        public ObservableCollection<PeripheralViewModel> Peripherals { get; } =
            new ObservableCollection<PeripheralViewModel>();

        #endregion

        #region Constructors

        public PeripheralsViewModel()
        {
        }

        public PeripheralsViewModel(IFLVCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            Header = new FLVCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
            OnEntering += Entering;
        }

        #endregion

        #region Properties

        public override FLVScreen ScreenType => FLVScreen.Peripherals;

        #endregion

        #region Methods

        /// <summary>
        /// Resizes for the current count first. For imported certificates, or ones whose
        /// specification has a peripherals section, it then takes the stored count and rebuilds the
        /// rows from the stored list, so the rows end up matching that list even if its length
        /// differs from the stored count.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            UpdatePeripheralsCount();

            if (CurrentCertificate.ImportedFromOtherCert ||
                CurrentCertificate.Specification?.PeripheralsSpec != null)
            {
                NumberOfPeripherals = CurrentCertificate.NumberOfPeripherals;
                Peripherals.Clear();
                foreach (Peripheral peripheral in CurrentCertificate.Peripherals)
                {
                    var peripheralViewModel = new PeripheralViewModel(this);
                    peripheralViewModel.LoadPeripheral(peripheral);
                    Peripherals.Add(peripheralViewModel);
                }
            }
        }

        private void Entering()
        {
            UpdateNumberOfPeripheralsOptions();
        }

        /// <summary>
        /// For a tax device the options omit 0. A count outside the new options is reset to null:
        /// on a tax device a count of 0 becomes null, which leaves the rows unchanged but fails the
        /// NumberOfPeripheralsRequired rule.
        /// </summary>
        private void UpdateNumberOfPeripheralsOptions()
        {
            DeviceType? deviceType = CurrentCertificate.Device.DeviceType;
            if (deviceType.HasValue && deviceType.Value == DeviceType.TaxDevice)
            {
                NumberOfPeripheralsOptions = new ObservableCollection<int?>(new int?[] {null, 1, 2, 3, 4});
            }
            else
            {
                NumberOfPeripheralsOptions = new ObservableCollection<int?>(new int?[] {null, 0, 1, 2, 3, 4});
            }

            if (!NumberOfPeripheralsOptions.Contains(NumberOfPeripherals))
            {
                NumberOfPeripherals = null;
            }
        }

        public ObservableCollection<int?> NumberOfPeripheralsOptions { get; private set; }

        /// <summary>
        /// Every assignment resizes the row list and renames the rows before notifying.
        /// </summary>
        public int? NumberOfPeripherals
        {
            get { return _numberOfPeripherals; }
            set
            {
                _numberOfPeripherals = value;
                UpdatePeripheralsCount();
                RaisePropertyChanged(() => NumberOfPeripherals);
                ResetFocus();
            }
        }

        /// <summary>
        /// Validation runs only when the value actually changes; the validator requires true while
        /// editing is enabled.
        /// </summary>
        public bool IsFocusValid
        {
            get { return _isFocusValid; }
            set
            {
                bool changed = _isFocusValid != value;
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);
                if (changed)
                {
                    ValidateProperty(() => IsFocusValid);
                }
            }
        }

        /// <summary>
        /// With no rows, All returns true, so only the screen's own rules decide.
        /// </summary>
        public override bool IsValid => base.IsValid && Peripherals.All(x => x.IsValid);

        private void UpdateTranslationsLocal()
        {
            RetranslatePeripheralNames();
        }

        /// <summary>
        /// Comparisons with a null count are false, so null leaves the rows as they are. Rows are
        /// added or removed only at the end: with 4 rows and a count of 1, i runs 4, 3, 2 and
        /// removes indexes 3, 2 and 1. All rows are renamed afterwards, so numbering stays
        /// consecutive.
        /// </summary>
        private void UpdatePeripheralsCount()
        {
            if (Peripherals.Count < NumberOfPeripherals)
            {
                for (int i = Peripherals.Count; i < NumberOfPeripherals; i++)
                {
                    Peripherals.Add(new PeripheralViewModel(this));
                }
            }
            else if (Peripherals.Count > NumberOfPeripherals)
            {
                for (int i = Peripherals.Count; i > NumberOfPeripherals; i--)
                {
                    Peripherals.RemoveAt(i - 1);
                }
            }

            RetranslatePeripheralNames();
        }

        private void RetranslatePeripheralNames()
        {
            for (int i = 0; i < Peripherals.Count; i++)
            {
                Peripherals[i].Name = $"{Translations["Peripheral"]} {i + 1}";
            }
        }

        #endregion

        #region Base class overrides

        /// <summary>
        /// Shown for certificates that were not imported, or for imported ones whose imported data
        /// was modified.
        /// </summary>
        public override bool ShouldDisplay()
        {
            return !CurrentCertificate.ImportedFromOtherCert ||
                   (CurrentCertificate.ImportedFromOtherCert && CurrentCertificate.ImportedDataModified);
        }

        /// <summary>
        /// Builds the new rows from the certificate before disposing the old ones, then runs the
        /// base restore last.
        /// </summary>
        public override void Restore(Options option)
        {
            NumberOfPeripherals = CurrentCertificate.NumberOfPeripherals;
            var oldList = Peripherals.ToList();
            Peripherals.Clear();
            foreach (Peripheral peripheral in CurrentCertificate.Peripherals)
            {
                var peripheralViewModel = new PeripheralViewModel(this);
                peripheralViewModel.LoadPeripheral(peripheral);
                Peripherals.Add(peripheralViewModel);
            }

            foreach (PeripheralViewModel peripheralViewModel in oldList)
            {
                peripheralViewModel.Dispose();
            }

            base.Restore(option);
        }

        /// <summary>
        /// Failures from this screen are removed before the check, so a save never leaves two
        /// MarkedNonConform entries for it. One failure is added if any row has no Conform choice
        /// or has Yes. IsNonConform reflects failures from every screen, not only this one.
        /// </summary>
        protected override void Save()
        {
            CurrentCertificate.NumberOfPeripherals = NumberOfPeripherals;
            CurrentCertificate.Peripherals = Peripherals.Select(x => x.GetPeripheral()).ToList();

            //Isclopeaza toate failureurile aferente acestui screen
            CurrentCertificate.Failures.RemoveAll(x => x.Screen == ScreenName);

            if (Peripherals.Any(x => x.Conform == null || x.Conform.Value == YesNo.Yes))
            {
                CurrentCertificate.Failures.Add(new Failure
                {
                    Screen = ScreenName,
                    Message = "MarkedNonConform"
                });
            }

            CurrentCertificate.IsNonConform = CurrentCertificate.Failures.Any();

            base.Save();
        }

        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);

            if (Translations != null)
            {
                UpdateTranslationsLocal();
            }
        }

        /// <summary>
        /// Flattens the Messages of every row into one sequence for the screen.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<Message> GetChildMessages()
        {
            if (Peripherals != null && Peripherals.Count > 0)
            {
                return Peripherals.SelectMany(h => h.Messages);
            }

            return Enumerable.Empty<Message>();
        }

        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }

        /// <summary>
        /// After the base disposal, disposes the header when it is disposable and every current
        /// row.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            if (isDisposing)
            {
                (Header as IDisposable)?.Dispose();
                foreach (var peripheralViewModel in Peripherals)
                {
                    peripheralViewModel.Dispose();
                }
            }
        }

        #endregion
    }

    #region Validator

    /// <summary>
    /// Requires IsFocusValid to be true while editing is enabled, and requires a count to be
    /// chosen.
    /// </summary>
    public class PeripheralsViewModelValidator : MiraCalBaseValidator<PeripheralsViewModel>
    {
        public PeripheralsViewModelValidator()
        {
            RuleFor(x => x.IsFocusValid)
                .Equal(true)
                .When(x => x.IsEditingEnabled)
                .WithMessage("AllFieldsRequireVerification");
            RuleFor(x => x.NumberOfPeripherals).NotEmpty().WithMessage("NumberOfPeripheralsRequired");
        }
    }

    #endregion
}
