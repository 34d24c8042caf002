/*
 * Shows the screen where the user decides how to go on after the as-found readings: complete,
 * perform as-left, or suspend. One option view model is built for each DecisionOption value, and
 * each selection change calls ChildSelectedChanged, which revalidates AnyOptionSelected. Entering
 * the screen refreshes which options are enabled. Moving next writes the decision into the
 * certificate and hides the screen until Restore shows it again.
 */
using FluentValidation;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models;
using System.Collections.ObjectModel;
using System.Linq;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.ViewModel.Decision
{
    public class DecisionViewModel : DimensioningBaseViewModel
    {
        public DecisionViewModel()
        {
        }

        public DecisionViewModel(DimensioningCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            InitializeConstructor(screenName);
        }

        public bool AnyOptionSelected
        {
            // The null check covers the parameterless constructor, which never builds the options.
            get { return DecisionOptionViewModels != null && DecisionOptionViewModels.Any(x => x.Selected); }
        }

        public ObservableCollection<DecisionOptionViewModel> DecisionOptionViewModels { get; set; }

        private bool ShowScreen { get; set; }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Validating at once marks the screen invalid until an option is chosen.
            ChildSelectedChanged();
        }

        public override void Restore(Options option)
        {
            base.Restore(option);
            // Restore rebuilds the header, footer and options, so an earlier selection does not
            // carry over.
            InitializeConstructor(ScreenName);
            ShowScreen = true;
        }

        public override bool ShouldDisplay()
        {
            return ShowScreen;
        }

        private void ChildSelectedChanged()
        {
            RaisePropertyChanged("AnyOptionSelected");
            ValidateProperty(() => AnyOptionSelected);
        }

        private void InitializeConstructor(string screenName)
        {
            Header = new DimensioningCertificateHeaderViewModel(this, screenName);
            Footer = new DimensioningGenericCertificateFooterViewModel(this);
            OnMovingNext += SaveCollectedData;
            // Each option gets ChildSelectedChanged as its callback, so any Selected change
            // revalidates the screen.
            DecisionOptionViewModels = new ObservableCollection<DecisionOptionViewModel>(PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof (DecisionOption)).Select(x =>
                DecisionOptionViewModel.CreateOptionViewModel(this, (DecisionOption) x.Key, ChildSelectedChanged))
            );
            OnEntering += () =>
            {
                // PerformAnyAsFoundTest is read on each entry, so the Complete option follows the
                // current test configuration.
                DecisionOptionViewModels.ToList().ForEach(x => x.RaiseReadonlyProperties(CurrentCertificate.TestConfiguration.PerformAnyAsFoundTest));
            };
            ShowScreen = true;
        }

        private void SaveCollectedData()
        {
            // Once a decision is made, ShouldDisplay returns false and the screen is no longer
            // shown.
            ShowScreen = false;
            // First throws if nothing is selected; the validator rule on AnyOptionSelected is what
            // keeps that from happening. If several options are selected, the first in enum order
            // wins.
            var selectedDecisionOption = DecisionOptionViewModels.First(x => x.Selected).DecisionOption;
            if (selectedDecisionOption == DecisionOption.Complete)
            {
                // Accepting as found locks editing and records the as-found pass on the
                // certificate, whose GetCurrentMappedOptions then leaves the as-left screens out.
                CertificateNavigation.Current.DisableEditing();
                CurrentCertificate.OptionsPerformed = UniqueOption.AsFoundOnly;
                CurrentCertificate.CurrentOption = Options.AsFound;
                ShowScreen = false;
            }
            else if (selectedDecisionOption == DecisionOption.PerformAsLeft)
            {
                // The as-left pass follows the as-found one: its screens show and take the readings as left.
                CurrentCertificate.OptionsPerformed = UniqueOption.AsFoundAndAsLeft;
                CurrentCertificate.CurrentOption = Options.AsLeft;
            }
            else if (selectedDecisionOption == DecisionOption.Suspend)
            {
                // Suspend changes no options on the certificate and only suspends it.
                SuspendCertificate();
            }
        }
    }

    public class DecisionViewModelValidation : BaseValidator<DecisionViewModel>
    {
        public DecisionViewModelValidation()
        {
            // Fails with the message key "SelectDecisionValidation" while no option is selected.
            RuleFor(x => x.AnyOptionSelected).Equal(true).WithMessage("SelectDecisionValidation");
        }
    }
}
