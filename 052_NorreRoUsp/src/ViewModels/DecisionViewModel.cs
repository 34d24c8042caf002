/*
 * Offers three choices for how to continue a certificate and applies the chosen one when the user
 * moves forward. InitializeViewModel builds the option list with translated names and keeps those
 * names current when translations change, and selecting an option toggles ContinuingVisibility.
 * Moving next calls Save(true), which marks the screen as proceeded and swaps OptionsPerformed in
 * or out for AsLeft. For AsLeft it also sets CurrentOption, for AsLeft and Suspend it disables
 * editing, and for Suspend it suspends the certificate. The screen is skipped for
 * single-calibration devices and once it is both completed and proceeded from.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using FluentValidation;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.USP.Models;

namespace NorreRo.Usp.ViewModels
{
    /// <summary>
    /// Lets the user decide how to continue with the certificate.
    /// </summary>
    public class DecisionViewModel : UspBaseViewModel
    {
        /// <summary>
        /// Holds the OptionsPerformed value that was in place before AsLeft replaced it with
        /// Calibration, so that choosing another option afterwards can restore it.
        /// </summary>
        private UniqueOption previousCertificateOption;

        /// <summary>
        /// True while previousCertificateOption holds a value saved by AsLeft that has not been put back.
        /// </summary>
        private bool hasPreviousCertificateOption;

        #region Fields

        private OptionItem _selectedOption;
        private Visibility _continuingVisibility;

        #endregion

        public DecisionViewModel(IUspCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new UspCertificateHeaderViewModel(this, screenName);
            Footer = new UspGenericFooterViewModel(this);

            // Only forward navigation applies the decision; Save(false) from backward navigation
            // changes nothing.
            OnMovingNext += () => { Save(true); };
            OnMovingPrevious += () => { Save(false); };
        }

        #region Properties

        public ObservableCollection<OptionItem> Options { get; set; }

        public OptionItem SelectedOption
        {
            get { return _selectedOption; }
            set
            {
                _selectedOption = value;
                RaisePropertyChanged(() => SelectedOption);
                ParseSelectedOption();
            }
        }

        private void ParseSelectedOption()
        {
            // Complete collapses the continuing section, while AsLeft and Suspend show it; this
            // expects SelectedOption to be set.
            ContinuingVisibility = SelectedOption.Option == DecisionOption.Complete
                ? Visibility.Collapsed
                : Visibility.Visible;
        }

        /// <summary>
        /// Set when the user moves forward from this screen; ShouldDisplay combines it with
        /// IsCompleted.
        /// </summary>
        private bool Proceeded { get; set; }

        public Visibility ContinuingVisibility
        {
            get { return _continuingVisibility; }
            set
            {
                _continuingVisibility = value;
                RaisePropertyChanged(() => ContinuingVisibility);
            }
        }

        #endregion

        private void Save(bool proceed)
        {
            if (proceed)
            {
                Proceeded = true;
                // OptionsPerformed is handled first for every option, so choosing another option
                // after an earlier AsLeft restores the saved value.
                SetCertificateOptionPerformed(SelectedOption.Option);

                switch (SelectedOption.Option)
                {
                    case DecisionOption.AsLeft:
                        CurrentCertificate.CurrentOption = PRIRONOR.Certificates.Common.Models.Options.AsLeft;
                        break;
                }

                // AsLeft and Suspend both end editing; Complete leaves the certificate editable.
                if (SelectedOption.Option == DecisionOption.AsLeft || SelectedOption.Option == DecisionOption.Suspend)
                {
                    CertificateNavigation.Current.DisableEditing();
                }

                if (SelectedOption.Option == DecisionOption.Suspend)
                {
                    SuspendCertificate();
                }
            }
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Order matters, because UpdateTranslations addresses these entries by index 0, 1 and
            // 2.
            Options = new ObservableCollection<OptionItem>
            {
                new OptionItem {Option = DecisionOption.AsLeft, Name = Translations["ProceedAsLeft"]},
                new OptionItem {Option = DecisionOption.Complete, Name = Translations["ProceedComplete"]},
                new OptionItem {Option = DecisionOption.Suspend, Name = Translations["ProceedSuspend"]}
            };
            // Any change to the translation collection renames all options, so a language switch
            // updates the list in place.
            Translations.CollectionChanged += (sender, args) => { UpdateTranslations(); };
        }

        public void UpdateTranslations()
        {
            Options[0].Name = Translations["ProceedAsLeft"];
            Options[1].Name = Translations["ProceedComplete"];
            if (Options.Count > 2)
                Options[2].Name = Translations["ProceedSuspend"];
        }

        public override bool ShouldDisplay()
        {
            // Example: completed and proceeded gives (false || false), which is false, so the
            // screen is hidden; completed but not yet proceeded still shows it. Single-calibration
            // devices never see it.
            return (!IsCompleted || !Proceeded) && !CurrentCertificate.Device.IsSingleCalibration;
        }

        /// <inheritdoc/>
        public override void UpdateParentErrors()
        {
        }

        /// <inheritdoc/>
        public override void UpdateParentMessages()
        {
            //There is no messages shown on this class
        }

        /// <inheritdoc/>
        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }

        private void SetCertificateOptionPerformed(DecisionOption value)
        {
            // Trace: with OptionsPerformed at X, picking AsLeft saves X and sets Calibration;
            // going back and picking Complete restores X and clears the flag. Picking Complete or
            // Suspend with nothing saved leaves OptionsPerformed unchanged.
            if (DecisionOption.AsLeft == value)
            {
                previousCertificateOption = CurrentCertificate.OptionsPerformed;
                hasPreviousCertificateOption = true;
                CurrentCertificate.OptionsPerformed = UniqueOption.Calibration; 
            }
            else if (hasPreviousCertificateOption)
            {
                CurrentCertificate.OptionsPerformed = previousCertificateOption;
                hasPreviousCertificateOption = false;
            }
        }
        
        #region Nested Classes

        public class OptionItem
        {
            public string Name { get; set; }
            public DecisionOption Option { get; set; }
        }

        #endregion

        #region Enums

        public enum DecisionOption
        {
            AsLeft,
            Complete,
            Suspend
        }

        #endregion
    }

    /// <inheritdoc/>
    public class DecisionViewModelValidator : MiraCalBaseValidator<DecisionViewModel>
    {
        public DecisionViewModelValidator()
        {
            // A choice must be made before moving on; no other check is applied to the value.
            RuleFor(x => x.SelectedOption).NotNull().WithMessage("OptionMustBeSelected");
        }
    }
}
