/*
 * Drives the decision screen where the user chooses to proceed with as left, to complete, or to
 * suspend the certificate. InitializeViewModel builds the option list and a temperature window
 * around the stored starting temperature. EnteringView runs on each entry and recomputes the
 * measurement uncertainty at one percent of capacity, the minimum sample weights, and a pass,
 * warning or fail verdict. Moving forward calls Save, which writes the choice, the as found date
 * and the ending temperature into the shared CurrentCertificate, and may disable editing or
 * suspend the certificate. DecisionViewModelValidator checks the bound fields: the verification
 * flag while the continuing section shows, the temperature window, and a chosen option.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Collections.Specialized;
using FluentValidation;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Calculations;
using NorreRo.Dkd.Models;

namespace NorreRo.Dkd.ViewModels
{
    /// <summary>
    /// Holds the decision state for one certificate. The injected services are resolved lazily, and
    /// every bindable property raises change notification so the view and the validator stay in
    /// step.
    /// </summary>
    public class DecisionViewModel : DkdBaseViewModel
    {
        /// <summary>
        /// Bound to the temperature verification check; the validator requires it to be true while
        /// ContinuingVisibility is Visible.
        /// </summary>
        private bool _isFocusValid;
        /// <summary>
        /// One percent: the share of maximum capacity used as the test load for the uncertainty
        /// check, and also the warning threshold in the high resolution branch of EnteringView.
        /// </summary>
        private const double UncertaintyFactor = 0.01;
        private IUncertaintyCalculations _uncertaintyCalculations;
        private INominalUomProcess _nominalUomProcess;
        private IWeightUnitConversion _unitConverstion;
        private UniqueOption previousCertificateOption;

        /// <summary>
        /// Change notification is raised on every set, but validation runs only when the value
        /// actually flips, so setting the same value again does not re-run the rules.
        /// </summary>
        public bool IsFocusValid
        {
            get { return _isFocusValid; }
            set
            {
                var oldValue = _isFocusValid;
                _isFocusValid = value;
                RaisePropertyChanged(() => IsFocusValid);
                if (oldValue != value)
                {
                    ValidateProperty(() => IsFocusValid);

                }
            }
        }

        public DecisionViewModel(IDkdCertificate certificate, string screenName) :
            base(certificate, screenName)
        {
            // Both constructors end in the same setup, so header, footer and navigation hooks
            // exist whichever one the caller uses.
            InitializeConstructor(screenName);
        }

        public DecisionViewModel(IDkdCertificate certificate, IProxy proxy, ICertificateNavigation navigation, ILanguageInstance language, string screenName) :
            base(certificate, proxy, navigation, language, screenName)
        {
            InitializeConstructor(screenName);
        }

        private void InitializeConstructor(string screenName)
        {
            Header = new DkdCertificateHeaderViewModel(this, screenName);
            Footer = new DkdGenericFooterViewModel(this);

            // Only the forward move saves anything; Save(false) returns without changes, so moving
            // back leaves the certificate untouched.
            OnMovingNext += () => Save(true);
            OnMovingPrevious += () => Save(false);
            // EnteringView recalculates on every entry, not just once, so results follow changes
            // made on earlier screens.
            OnEntering += EnteringView;
        }

        /// <summary>
        /// Resolved from Proxy.Current on first use and cached in the backing field; the three
        /// service properties share this pattern.
        /// </summary>
        private IUncertaintyCalculations UncertaintyCalculations
        {
            get { return _uncertaintyCalculations ?? (_uncertaintyCalculations = Proxy.Current.Get<IUncertaintyCalculations>()); }
        }

        private INominalUomProcess NominalUomProcess
        {
            get { return _nominalUomProcess ?? (_nominalUomProcess = Proxy.Current.Get<INominalUomProcess>()); }
        }

        private IWeightUnitConversion UnitConverstion
        {
            get { return _unitConverstion ?? (_unitConverstion = Proxy.Current.Get<IWeightUnitConversion>()); }
        }

        public ObservableCollection<OptionItem> Options { get; set; }
        public OptionItem SelectedOption
        {
            get { return _selectedOption; }
            set
            {
                _selectedOption = value;
                RaisePropertyChanged(() => SelectedOption);
                // The continuing section's visibility is derived on every selection change, which
                // in turn re-runs validation of IsFocusValid.
                ParseSelectedOption();
            }
        }

        private void ParseSelectedOption()
        {
            // Complete hides the continuing (temperature) section, and AsLeft and Suspend show it.
            // This decides whether the IsFocusValid rule applies.
            ContinuingVisibility = (SelectedOption.Option == DecisionOption.Complete)
                                    ? Visibility.Collapsed
                                    : Visibility.Visible;
        }

        private void SetCertificateOptionPerformed(DecisionOption value)
        {
            switch (value)
            {
                case DecisionOption.AsLeft:
                    // The current value is kept before switching to both passes. Any other choice
                    // writes back the value saved by the last AsLeft save, else the one the screen
                    // was initialized with (a single calibration's as left only).
                    previousCertificateOption = CurrentCertificate.OptionsPerformed;
                    CurrentCertificate.OptionsPerformed = UniqueOption.AsFoundAndAsLeft;
                    break;
                default:
                    CurrentCertificate.OptionsPerformed = previousCertificateOption;
                    break;
            }
        }

        /// <summary>
        /// Flag to determine if the user has taken an option b4 traveling to the next page
        /// </summary>
        private bool Proceeded { get; set; }


        public string WeighingUnitOfMeasure
        {
            get { return _weighingUnitOfMeasure; }
            set { _weighingUnitOfMeasure = value; RaisePropertyChanged(() => WeighingUnitOfMeasure); }
        }

        public string MinWeightUnitOfMeasure
        {
            get { return _minWeightUnitOfMeasure; }
            set { _minWeightUnitOfMeasure = value; RaisePropertyChanged(() => MinWeightUnitOfMeasure); }
        }

        public string TemperatureUnitOfMeasure
        {
            get { return _temperatureUnitOfMeasure; }
            set { _temperatureUnitOfMeasure = value;RaisePropertyChanged(() => TemperatureUnitOfMeasure); }
        }

        public Visibility ContinuingVisibility
        {
            get { return _continuingVisibility; }
            set
            {
                _continuingVisibility = value;
                RaisePropertyChanged(() => ContinuingVisibility);
                // The IsFocusValid rule is conditional on this visibility, so it must be
                // re-checked whenever the visibility changes, or a stale error could remain after
                // Complete is chosen.
                ValidateProperty(() => IsFocusValid);
            }
        }

        public string OperatingRange
        {
            get { return _operatingRange; }
            set
            {
                _operatingRange = value; RaisePropertyChanged(() => OperatingRange);
            }
        }

        public int ActualTemperature
        {
            get { return _actualTemperature; }
            set
            {
                _actualTemperature = value; RaisePropertyChanged(() => ActualTemperature);
            }
        }

        public int MinTemperature
        {
            get { return _minTemperature; }
            set
            {
                _minTemperature = value; RaisePropertyChanged(() => MinTemperature);
            }
        }

        public int MaxTemperature
        {
            get { return _maxTemperature; }
            set
            {
                _maxTemperature = value; RaisePropertyChanged(() => MaxTemperature);
            }
        }

        public double UncertaintyWeighingRange
        {
            get { return _uncertaintyWeighingRange; }
            set { _uncertaintyWeighingRange = value; RaisePropertyChanged(() => UncertaintyWeighingRange); }
        }

        public IndicationResult UncertaintyResult
        {
            get { return _uncertaintyResult; }
            set { _uncertaintyResult = value; RaisePropertyChanged(() => UncertaintyResult); }
        }

        public string UncertaintyFormatString
        {
            get { return _uncertaintyFormatString; }
            set { _uncertaintyFormatString = value; RaisePropertyChanged(() => UncertaintyFormatString); }
        }

        public double? MinimumWeightSafetyFactor
        {
            get { return _minimumWeightSafetyFactor; }
            set { _minimumWeightSafetyFactor = value; RaisePropertyChanged(() => MinimumWeightSafetyFactor); }
        }

        public string MinimumWeightFormatString
        {
            get { return _minimumWeightFormatString; }
            set { _minimumWeightFormatString = value; RaisePropertyChanged(() => MinimumWeightFormatString); }
        }
        
        public double? CustomMinimumWeightSafetyFactor
        {
            get { return _customMinimumWeightSafetyFactor; }
            set { _customMinimumWeightSafetyFactor = value; RaisePropertyChanged(() => CustomMinimumWeightSafetyFactor); }
        }

        public string MinimumWeightTranslation
        {
            get { return _minimumWeightTranslation; }
            set { _minimumWeightTranslation = value; RaisePropertyChanged(() => MinimumWeightTranslation); }
        }

        public string CustomMinimumWeightTranslation
        {
            get { return _customMinimumWeightTranslation; }
            set { _customMinimumWeightTranslation = value; RaisePropertyChanged(() => CustomMinimumWeightTranslation); }
        }

        public bool CustomMinimumWeightVisible
        {
            get { return _customMinimumWeightVisible; }
            set { _customMinimumWeightVisible = value; RaisePropertyChanged(() => CustomMinimumWeightVisible); }
        }

        /// Called by OnMovingNext and OnMovingPrevious, this method saves the
        /// option selected by the user, if moving forward. Sets the As Found
        /// Date and Temperature if there is any.
        private void Save(bool proceed)
        {
            if (proceed)
            {
                Proceeded = true;
                // Updates OptionsPerformed before any other field, so the AsLeft switch to both
                // passes happens on every forward move that picks it.
                SetCertificateOptionPerformed(SelectedOption.Option);

                // Set only when empty, so the first forward move fixes the as found date and later
                // passes through this screen keep it.
                if (!CurrentCertificate.AsFoundCalibrationDate.HasValue)
                {
                    CurrentCertificate.AsFoundCalibrationDate = DateTime.Now;
                }

                if (SelectedOption.Option == DecisionOption.AsLeft)
                {
                    // Switches the certificate's current option to the as left pass; Complete and
                    // Suspend leave it as it was.
                    CurrentCertificate.CurrentOption = PRIRONOR.Certificates.Common.Models.Options.AsLeft;
                }

                if ( // Is AsLeft or Suspended
                    SelectedOption.Option == DecisionOption.AsLeft ||
                    SelectedOption.Option == DecisionOption.Suspend)
                {
                    // The entered temperature becomes the as found ending temperature;
                    // InitializeViewModel reads it back as ActualTemperature when the screen is
                    // rebuilt.
                    CurrentCertificate.AsFoundEndingTemperature = ActualTemperature;
                    CertificateNavigation.Current.DisableEditing();
                }

                if (SelectedOption.Option == DecisionOption.Suspend)
                {
                    // Runs after the ending temperature is stored and editing is disabled, so the
                    // suspended certificate keeps the entered temperature.
                    SuspendCertificate();
                }
            }
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Baseline for SetCertificateOptionPerformed, taken before any save on this screen can
            // change OptionsPerformed.
            previousCertificateOption = CurrentCertificate.OptionsPerformed;
            Options = new ObservableCollection<OptionItem>
            {
                new OptionItem {Option = DecisionOption.AsLeft, Name = Translations["ProceedAsLeft"]},
                new OptionItem {Option = DecisionOption.Complete, Name = Translations["ProceedComplete"]},
            };

            // Suspend is offered only for certificates that are neither worksheets nor samples, so
            // Options holds two or three items in a fixed order that UpdateTranslations relies on.
            if (!CurrentCertificate.IsWorksheet && !CurrentCertificate.IsSample)
            {
                Options.Add(new OptionItem() { Option = DecisionOption.Suspend, Name = Translations["ProceedSuspend"] });
            }

            // Relabels the options when the translation set changes, without rebuilding the
            // collection or losing the selection.
            Translations.CollectionChanged += (sender, args) => UpdateTranslations();

            TemperatureUnitOfMeasure = "°C";

            // The reference is the starting temperature of the pass named by StoredOption, or 0
            // when that temperature is missing.
            var referenceTemperature = (StoredOption == PRIRONOR.Certificates.Common.Models.Options.AsFound ?
                CurrentCertificate.AsFoundStartingTemperature :
                CurrentCertificate.AsLeftStartingTemperature) ?? 0;

            // Centred on the reference with half the configured range on each side; a reference of
            // 20 with a range of 5 gives "17.5 - 22.5".
            OperatingRange = string.Format("{0} - {1}",
                referenceTemperature - CurrentCertificate.TemperatureRange/2.0,
                referenceTemperature + CurrentCertificate.TemperatureRange/2.0);

            // The ending temperature this screen stored (a suspended certificate resumed), else the reference.
            ActualTemperature = CurrentCertificate.AsFoundEndingTemperature ?? referenceTemperature;
            // A fixed window of plus or minus 5 around the reference, for example 15 to 25 for a
            // reference of 20. The validator requires ActualTemperature to fall inside it, bounds
            // included.
            MinTemperature = referenceTemperature - 5;
            MaxTemperature = referenceTemperature + 5;
        }

        public void EnteringView()
        {
            var maxCapacity = CurrentCertificate.Device.GetMaxCapacity(0);
            
            // The test load: for a maximum capacity of 200 this is 2.
            var assignedPercentage = maxCapacity * UncertaintyFactor;
            
            // Readability at the test load, used below only to pick the display precision of the
            // uncertainty.
            var readability = CurrentCertificate.Device.GetReadability(assignedPercentage);
            var uncertainty = UncertaintyCalculations.GetMeasurementUncertaintyAtFactor(CurrentCertificate, StoredOption, UncertaintyFactor);
            // Item1 is the unit name used for conversion and display, and Item2 is the divisor
            // that rescales the readability step below.
            var lower = NominalUomProcess.GetLowerUom(CurrentCertificate.Device.UnitOfMeasure, "Metric");
            
            // The uncertainty is shown in the lower unit, while the pass, warning or fail check
            // further down uses the unconverted value.
            UncertaintyWeighingRange = UnitConverstion.Convert(uncertainty, CurrentCertificate.Device.UnitOfMeasure, lower.Item1);
            
            // One tenth of the readability, rescaled by Item2, sets how many decimals the
            // uncertainty is shown with.
            var oneTenth = (readability * 0.1)/lower.Item2;

            UncertaintyFormatString = oneTenth.GetFormatString();

            // Readability is reassigned to that of the first range; from here on it bounds the
            // minimum weight values and sets their precision.
            readability = CurrentCertificate.Device.GetReadability(RangeOption.First);
            // A value below the first range's readability or above its maximum capacity is dropped
            // to null. A null result stays null because lifted comparisons with null are false.
            MinimumWeightSafetyFactor = UncertaintyCalculations.GetMinimumSampleWeightForPlausibilityCheck(CurrentCertificate, StoredOption);
            //Discard value if not applicable
            if (MinimumWeightSafetyFactor < readability || MinimumWeightSafetyFactor > CurrentCertificate.Device.GetMaxCapacity(RangeOption.First))
                MinimumWeightSafetyFactor = null;
            // Minimum weights are shown with one decimal more than the first range's readability
            // step, in the device's own unit.
            var onePoint = readability*0.1;
            MinimumWeightFormatString = onePoint.GetFormatString();

            WeighingUnitOfMeasure = lower.Item1;
            MinWeightUnitOfMeasure = CurrentCertificate.Device.UnitOfMeasure;

            // Reset on every entry so that a custom value from an earlier entry disappears when
            // the annex or its inputs are no longer set.
            CustomMinimumWeightSafetyFactor = null;
            CustomMinimumWeightVisible = false;
            //NTEP Related.
            if (CurrentCertificate.SelectedAnnexes.Contains(Annex.MinimumWeight) &&
                CurrentCertificate.SafetyFactor != null && CurrentCertificate.RequiredWeighingAccuracy != null)
            {
                // Shown only when the minimum weight annex is selected and both the safety factor
                // and the required accuracy are present, the same condition
                // TranslationsOnCollectionChanged uses.
                CustomMinimumWeightVisible = true;
                CustomMinimumWeightSafetyFactor = UncertaintyCalculations.GetMinimumSampleWeightForPlausibilityCheck(CurrentCertificate, StoredOption, (double)CurrentCertificate.SafetyFactor, (double)CurrentCertificate.RequiredWeighingAccuracy);
                //Discard value if not applicable
                if (CustomMinimumWeightSafetyFactor < readability || CustomMinimumWeightSafetyFactor > CurrentCertificate.Device.GetMaxCapacity(RangeOption.First))
                    CustomMinimumWeightSafetyFactor = null;
            }

            Translations.CollectionChanged += TranslationsOnCollectionChanged;
            // Called once directly, with null arguments that the handler ignores, so the labels
            // are filled now and not just after the next translation change.
            TranslationsOnCollectionChanged(null, null);

            // The uncertainty as a fraction of the test load. An uncertainty of 0.15 at a load of
            // 2 gives 0.075, that is 7.5 percent.
            var actualUncertainty = uncertainty/assignedPercentage;

            var range = CurrentCertificate.Device.GetRange(RangeOption.First);
            // Cleared to the enum's default first, so an earlier warning or failure does not carry
            // over when neither threshold is crossed.
            UncertaintyResult = default(IndicationResult);
            // Coarse instruments, with fewer than 10000 divisions in the first range, fail above
            // 10 percent and warn above 5. A range of 200 with readability 0.1 has 2000 divisions,
            // so 0.075 is a Warning.
            if (range.MaxCapacity/range.Readability < 10000)
            {
                if (actualUncertainty > 0.1)
                {
                    UncertaintyResult = IndicationResult.Fail;
                    ScreenEventManager.RaiseMessage(Translations["UncertaintyGreaterThanTenPercent"]);
                }
                else if (actualUncertainty > 0.05)
                {
                    UncertaintyResult = IndicationResult.Warning;
                }
            }
            else
            {
                // Fine instruments fail above 5 percent and warn above 1 percent. A range of 200
                // with readability 0.0001 has 2,000,000 divisions, so the same 0.075 fails.
                if (actualUncertainty > 0.05)
                {
                    UncertaintyResult = IndicationResult.Fail;
                    ScreenEventManager.RaiseMessage(Translations["UncertaintyGreaterThanFivePercent"]);
                }
                else if (actualUncertainty > UncertaintyFactor)
                {
                    UncertaintyResult = IndicationResult.Warning;
                }
            }
        }

        private void TranslationsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Fixed label for the default minimum weight, with the 0.1 % and 1 values between the
            // translated prefix and postfix.
            MinimumWeightTranslation = string.Format("{0} 0.1 % {1} 1", Translations["MinimumWeightPrefix"], Translations["MinimumWeightPostfix"]);
            if (CurrentCertificate.SelectedAnnexes.Contains(Annex.MinimumWeight) &&
                CurrentCertificate.SafetyFactor != null && CurrentCertificate.RequiredWeighingAccuracy != null)
            {
                // Custom label built from the certificate's own required accuracy and safety
                // factor, each shown through its Display value.
                CustomMinimumWeightTranslation = string.Format("{0} {1} {2} {3}",
                    Translations["MinimumWeightPrefix"], CurrentCertificate.RequiredWeighingAccuracy.Display, Translations["MinimumWeightPostfix"], CurrentCertificate.SafetyFactor.Display);
            }
        }

        public void UpdateTranslations()
        {
            // Relies on the order set in InitializeViewModel: AsLeft at index 0, Complete at 1,
            // and Suspend at 2 only when it was added.
            Options[0].Name = Translations["ProceedAsLeft"];
            Options[1].Name = Translations["ProceedComplete"];
            if (Options.Count > 2)
            {
                Options[2].Name = Translations["ProceedSuspend"];
            }
        }

        public override bool ShouldDisplay()
        {
            // The screen is skipped for worksheets, and also once the certificate is completed
            // after a forward move through this screen.
            return !(IsCompleted && Proceeded) && !CurrentCertificate.IsWorksheet;
        }

        private OptionItem _selectedOption;
        private string _weighingUnitOfMeasure;
        private string _minWeightUnitOfMeasure;
        private string _temperatureUnitOfMeasure;
        private Visibility _continuingVisibility;
        private string _operatingRange;
        private int _actualTemperature;
        private int _minTemperature;
        private int _maxTemperature;
        private double _uncertaintyWeighingRange;
        private IndicationResult _uncertaintyResult;
        private string _uncertaintyFormatString;
        private double? _minimumWeightSafetyFactor;
        private string _minimumWeightFormatString;
        private double? _customMinimumWeightSafetyFactor;
        private string _minimumWeightTranslation;
        private string _customMinimumWeightTranslation;
        private bool _customMinimumWeightVisible;

        /// <summary>
        /// A row of the option list: a translated label paired with the decision it stands for.
        /// </summary>
        public class OptionItem
        {
            public String Name { get; set; }
            public DecisionOption Option { get; set; }
        }

        // ReSharper disable once RedundantOverridenMember
        public override bool IsEditingEnabled
        {
            // Always reports true, whatever is passed to the setter; the setter still forwards the
            // value to the base class.
            get { return true; }
            set { base.IsEditingEnabled = value; }
        }

        /// <summary>
        /// AsLeft and Suspend both store the ending temperature and disable editing on save; only
        /// AsLeft changes the performed options and the current option, and only Suspend suspends.
        /// </summary>
        public enum DecisionOption
        {
            AsLeft,
            Complete,
            Suspend
        }
    }

    /// <summary>
    /// Sets up the Validation and Errors on the properties bound on the You can ProceedView.xaml
    /// </summary>
    public class DecisionViewModelValidator : MiraCalBaseValidator<DecisionViewModel>
    {
        /// <summary>
        /// The messages are keys, not display text.
        /// </summary>
        public DecisionViewModelValidator()
        {
            // Applies only while the continuing section is visible, which is every option but
            // Complete.
            RuleFor(x => x.IsFocusValid).Equal(true).When(x => x.ContinuingVisibility == Visibility.Visible)
                .WithMessage("TemperatureFieldsRequireVerification");

            // Inclusive bounds, so with a reference of 20 both 15 and 25 pass, while 14 and 26
            // fail.
            RuleFor(x => x.ActualTemperature).Must((x, coef) =>
             {
                 return (coef >= x.MinTemperature && coef <= x.MaxTemperature);
             }).WithMessage("TemperatureOutsideRange");

            // Blocks moving on with no option, since ParseSelectedOption and Save read
            // SelectedOption.Option.
            RuleFor(x => x.SelectedOption).NotNull().WithMessage("OptionMustBeSelected");
        }
    }
}
