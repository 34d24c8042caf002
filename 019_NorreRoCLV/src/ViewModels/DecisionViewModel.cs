/*
 * Lets the user decide, after the as-found tests of a CLV certificate, whether to go on to as-left
 * testing, complete the certificate or suspend it. The choice list is rebuilt from translations
 * whenever they change, and suspension is offered only for certain inspection types. Nothing is
 * committed until the user moves to the next screen. Save(true) then records the option on the
 * certificate, sets its current option and skip flags, may disable editing or suspend, and marks
 * the screen as proceeded so ShouldDisplay hides it afterwards. TestFailed gives the reason shown
 * for the as-found failure.
 */
namespace NorreRo.CLV.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;

    using NorreRo.CLV.Models;
    using NorreRo.Core;
    using NorreRo.Core.ViewModels;

    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;

    public class DecisionViewModel : CLVBaseViewModel
    {
        private OptionItem _selectedOption;
        private UniqueOption previousCertificateOption;

        public DecisionViewModel(ICLVCertificate certificate, string screenName) : base(certificate, screenName)
        {
            this.Header = new CLVCertificateHeaderViewModel(this, screenName);
            this.Footer = new FooterViewModel(this);
            // Moving back calls Save(false), which changes nothing; only moving forward commits
            // the selection.
            this.OnMovingNext += () => this.Save(true);
            this.OnMovingPrevious += () => this.Save(false);
            this.Options = new ObservableCollection<OptionItem>();
        }

        /// <summary>
        /// Reports the first failing test in a fixed order and returns an empty string when none of
        /// the checks fails. Eccentricity and repeatability count only when they were performed.
        /// Device configuration, performance and, for non-vehicle devices, error of indication
        /// strain are checked without a perform flag.
        /// </summary>
        public string TestFailed
        {
            get
            {
                if (this.CurrentCertificate.PerformEccentricity && !this.CurrentCertificate.Eccentricity.Passed)
                    return string.Format(this.Translations["TestFailed"], this.Translations["EccentricityTest"]);

                if (this.CurrentCertificate.PerformRepeatability && !this.CurrentCertificate.Repeatability.Test.AsFoundPassed)
                    return string.Format(this.Translations["TestFailed"], this.Translations["RepeatabilityTest"]);

                if (!this.CurrentCertificate.DeviceConfigurationRun.DeviceConfigurationAsFound.Passed)
                    return string.Format(this.Translations["TestFailed"], this.Translations["DeviceConfigurationTest"]);

                if (!this.CurrentCertificate.Device.IsVehicleDevice && !this.CurrentCertificate.ErrorOfIndicationStrain.Test.Passed)
                {
                    // Within the strain test, a specific sub-result (sensitivity at zero, then at
                    // max, then scale blanks) replaces the generic test name when that result is
                    // present and Fail. Null results are skipped.
                    if (this.CurrentCertificate.ErrorOfIndicationStrain.Test.AsFoundResults != null)
                        if (this.CurrentCertificate.ErrorOfIndicationStrain.Test.AsFoundResults.SensivityAtZero != null)
                            if (this.CurrentCertificate.ErrorOfIndicationStrain.Test.AsFoundResults.SensivityAtZero.Value == PassFail.Fail)
                                return string.Format(this.Translations["TestFailed"], this.Translations["SensivityAtZero"]);
                    if (this.CurrentCertificate.ErrorOfIndicationStrain.Test.AsFoundResults != null)
                        if (this.CurrentCertificate.ErrorOfIndicationStrain.Test.AsFoundResults.SensitivityAtMax != null)
                            if (this.CurrentCertificate.ErrorOfIndicationStrain.Test.AsFoundResults.SensitivityAtMax.Value == PassFail.Fail)
                                return string.Format(this.Translations["TestFailed"], this.Translations["SensivityAtMax"]);
                    if (this.CurrentCertificate.ErrorOfIndicationStrain.Test.AsFoundResults != null)
                        if (this.CurrentCertificate.ErrorOfIndicationStrain.Test.AsFoundResults.ScaleBlanksSTP18Option != null)
                            if (this.CurrentCertificate.ErrorOfIndicationStrain.Test.AsFoundResults.ScaleBlanksSTP18Option.Value == PassFail.Fail)
                                return string.Format(this.Translations["TestFailed"], this.Translations["ScaleBlanks"]);

                    return string.Format(this.Translations["TestFailed"], this.Translations["ErrorOfIndicationStrainTest"]);
                }

                // For vehicle devices, error of indication is reported with sensitivity at zero as
                // its only specific sub-result, and strain load is checked after it.
                if (this.CurrentCertificate.Device.IsVehicleDevice && this.CurrentCertificate.PerformErrorOfIndication && !this.CurrentCertificate.ErrorOfIndication.Test.Passed && this.CurrentCertificate.PerformErrorOfIndication)
                {
                    if (this.CurrentCertificate.ErrorOfIndication.Test.SensivityAtZeroAsFound != null)
                        if (this.CurrentCertificate.ErrorOfIndication.Test.SensivityAtZeroAsFound.Value == PassFail.Fail)
                            return string.Format(this.Translations["TestFailed"], this.Translations["SensivityAtZero"]);

                    return string.Format(this.Translations["TestFailed"], this.Translations["ErrorOfIndication"]);
                }

                if (this.CurrentCertificate.Device.IsVehicleDevice && this.CurrentCertificate.PerformStrainLoad && !this.CurrentCertificate.StrainLoad.Test.Passed)
                    return string.Format(this.Translations["TestFailed"], this.Translations["StrainLoad"]);

                if (!this.CurrentCertificate.PerformanceRun.PerformanceAsFound.Passed)
                    return string.Format(this.Translations["TestFailed"], this.Translations["Performance"]);

                return string.Empty;
            }
        }

        public bool CanSuspendCert
        {
            get
            {
                // Suspension is offered only when an inspection type is set and it is none of the
                // four subsequent or re-examination types. With no type set it is not offered.
                if (this.CurrentCertificate.Device.TypeOfInspection != null)
                    if (this.CurrentCertificate.Device.TypeOfInspection.Value != TypeOfInspection.Subsequent_M3)
                        if (this.CurrentCertificate.Device.TypeOfInspection.Value != TypeOfInspection.Subsequent_A3)
                            if (this.CurrentCertificate.Device.TypeOfInspection.Value != TypeOfInspection.Reeximination_A7)
                                return this.CurrentCertificate.Device.TypeOfInspection.Value != TypeOfInspection.ReExam_M7;

                return false;
            }
        }

        /// <summary>
        /// Set once the user has moved on from this screen. Nothing here resets it, so
        /// ShouldDisplay keeps the screen hidden from then on.
        /// </summary>
        private bool Proceeded { get; set; }

        public ObservableCollection<OptionItem> Options { get; set; }

        public OptionItem SelectedOption
        {
            get
            {
                return this._selectedOption;
            }
            set
            {
                this._selectedOption = value;

                this.RaisePropertyChanged(() => this.SelectedOption);
            }
        }

        protected override void TranslationsChanged(ObservableDictionary<string, string> translations)
        {
            base.TranslationsChanged(translations);

            // Rebuilding waits until both the translation dictionary and the option collection
            // exist.
            if (this.Translations != null && this.Options != null)
            {
                this.UpdateTranslationsLocal();
            }
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            this.UpdateTranslationsLocal();

            // Changes to the dictionary's entries, not only its replacement, rebuild the labels.
            this.Translations.CollectionChanged += (sender, args) => this.UpdateTranslationsLocal();

            // The first option is AsLeft, so that is the default choice.
            this.SelectedOption = this.Options[0];
        }

        public override bool ShouldDisplay()
        {
            // The decision screen is skipped once the decision has been made, and also whenever
            // the certificate has already failed or is set to go straight to results.
            return base.ShouldDisplay() && !this.Proceeded && !this.CurrentCertificate.IsCertificateFailed && !this.CurrentCertificate.FailToResultsScreen;
        }

        /// <summary>
        /// This screen reports no errors or messages to its parent, and GetChildMessages likewise
        /// returns none.
        /// </summary>
        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }

        public override IEnumerable<NorreRo.Core.Models.Message> GetChildMessages()
        {
            return Enumerable.Empty<NorreRo.Core.Models.Message>();
        }

        /// <summary>
        /// Commits the chosen option. Only AsLeft leads to option 2 (the as-left pass); both
        /// Complete and Suspend leave the certificate on the as-found pass.
        /// </summary>
        private void Save(bool proceed)
        {
            if (proceed)
            {
                this.Proceeded = true;

                this.SetCertificateOptionPerformed(this.SelectedOption.Option);
                this.CurrentCertificate.CurrentOption = this.SelectedOption.Option == DecisionOption.AsLeft ? PRIRONOR.Certificates.Common.Models.Options.Option2 : PRIRONOR.Certificates.Common.Models.Options.AsFound;

                // AsLeft and Suspend lock the earlier screens against editing; Complete leaves
                // them editable.
                if(this.SelectedOption.Option == DecisionOption.AsLeft || this.SelectedOption.Option == DecisionOption.Suspend)
                {
                    CertificateNavigation.Current.DisableEditing();
                }

                if (this.SelectedOption.Option == DecisionOption.Suspend)
                {
                    this.SuspendCertificate();
                }

                if (this.SelectedOption.Option == DecisionOption.Complete)
                {
                    // Complete marks every as-left test as skipped; the as-left screens are not
                    // shown, as the options performed stay on the as-found pass (the certificate's
                    // GetCurrentMappedOptions).
                    this.CurrentCertificate.SkipAsLeftTests = true;
                    this.CurrentCertificate.SkipAsLeftDeviceConfiguration =
                        this.CurrentCertificate.SkipAsLeftRepeatability =
                        this.CurrentCertificate.SkipAsLeftStrainLoad =
                        this.CurrentCertificate.SkipAsLeftErrorOfIndicationStrain =
                        this.CurrentCertificate.SkipAsLeftPerformance = this.CurrentCertificate.SkipAsLeftTests;
                }
            }
        }

        public void UpdateTranslationsLocal()
        {
            var currentOptionItem = this.SelectedOption;
            // The items are replaced rather than renamed, so the previous selection has to be
            // matched again by its Option value below.
            this.Options.Clear();
            this.Options.Add(new OptionItem { Option = DecisionOption.AsLeft, Name = this.Translations["ProceedAsLeft"] });
            this.Options.Add(new OptionItem { Option = DecisionOption.Complete, Name = this.Translations["ProceedComplete"] });

            if (this.CanSuspendCert)
            {
                this.Options.Add(new OptionItem { Option = DecisionOption.Suspend, Name = this.Translations["ProceedSuspend"] });
            }

            // Make sure the UI gets updated, however we only need to update it if there is an actual Option selected
            if (currentOptionItem != null)
            {
                // If Suspend was selected and is no longer offered, no item matches and
                // SelectedOption becomes null.
                this.SelectedOption = this.Options.FirstOrDefault(x => x.Option == currentOptionItem.Option);
            }
        }

        private void SetCertificateOptionPerformed(DecisionOption value)
        {
            // Remembers the certificate's options performed before overwriting them with
            // OptionAsLeft, so a later non-AsLeft commit can put that value back.
            if (value == DecisionOption.AsLeft)
            {
                this.previousCertificateOption = this.CurrentCertificate.OptionsPerformed;
                this.CurrentCertificate.OptionsPerformed = UniqueOption.OptionAsLeft;
            }
            else if (value != DecisionOption.AsLeft)
            {
                // Restores the value saved by the last AsLeft choice on this instance. If AsLeft
                // was never chosen, this is the field's default value.
                this.CurrentCertificate.OptionsPerformed = this.previousCertificateOption;
            }
        }

        public enum DecisionOption
        {
            AsLeft,
            Complete,
            Suspend
        }

        /// <summary>
        /// Pairs a decision with its translated label for display in the option list.
        /// </summary>
        public class OptionItem
        {
            public string Name { get; set; }

            public DecisionOption Option { get; set; }
        }
    }
}
