/*
 * Lets the user choose which certificate tests to run as Yes or No selections.
 * InitializeConstructor loads the selections from the certificate's TestConfiguration, and Save
 * writes them back. HaveChangesBeenMade compares the selections with an earlier snapshot and
 * records in configurationChanged whether the configuration counts as changed. Save reads that
 * field, so its effect depends on the comparison having run for the current navigation. When
 * moving forward with a changed or unfinished configuration, Save marks it finished and resets the
 * certificate, and both Save and Restore store a fresh snapshot in PreviousCopy.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using NorreRo.Core.ViewModels;
using NorreRo.Dimensioning.ViewModel.SystemDetails;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models;
namespace NorreRo.Dimensioning.ViewModel.TestSelection
{
    using PRIRONOR.Certificates.Common.Utils;
    using Extensions = PRIRONOR.Certificates.Common.Utils.Extensions;

    public class TestSelectionViewModel: DimensioningBaseViewModel
    {
        #region e.ctor

        /// <summary>
        /// Builds no header, footer, option list or selections; only the other constructor and
        /// Restore fill those.
        /// </summary>
        public TestSelectionViewModel()
        {
        }

        public TestSelectionViewModel(DimensioningCertificate certificate, string screenName)
            :base(certificate, screenName)
        {
            // Runs after the base constructor, so InitializeConstructor reads CurrentCertificate.
            InitializeConstructor(screenName);
        }
        #endregion e.ctor
        #region properties

        /// <summary>
        /// Holds only Yes and No, because InitializeConstructor filters out Na. TranslationsUpdated
        /// refreshes the labels.
        /// </summary>
        public ObservableCollection<EnumListItem<YesNoNaOption>> YesNoOptionList { get; set; }

        /// <summary>
        /// A test the configuration marks as required is locked, and every Enabled property below
        /// follows the same rule for its own test.
        /// </summary>
        public bool SystemConditionEnabled => !CurrentCertificate.TestConfiguration.SystemConditionRequired;
        public YesNoNaOption SystemConditionSelection
        {
            get
            {
                return systemConditionSelection;
            }
            set
            {
                systemConditionSelection = value;
                RaisePropertyChanged(nameof(SystemConditionSelection));
            }
        }

        public bool ServiceRecommendationsEnabled => !CurrentCertificate.TestConfiguration.ServiceRecommendationsRequired;
        public YesNoNaOption ServiceRecommendationsSelection
        {
            get
            {
                return serviceRecommendationsSelection;
            }
            set
            {
                serviceRecommendationsSelection = value;
                RaisePropertyChanged(nameof(ServiceRecommendationsSelection));
            }
        }
        public bool DimensionalPerformanceEnabled => !CurrentCertificate.TestConfiguration.DimensionalPerformanceRequired;
        public YesNoNaOption DimensionalPerformanceSelection
        {
            get
            {
                return dimensionalPerformanceSelection;
            }
            set
            {
                dimensionalPerformanceSelection = value;
                RaisePropertyChanged(nameof(DimensionalPerformanceSelection));
            }
        }

        public bool DimensionalAccuracyEnabled => !CurrentCertificate.TestConfiguration.DimensionalAccuracyRequired;
        public YesNoNaOption DimensionalAccuracySelection
        {
            get
            {
                return dimensionalAccuracySelection;
            }
            set
            {
                dimensionalAccuracySelection = value;
                RaisePropertyChanged(nameof(DimensionalAccuracySelection));
                // The count and its enabled flag both depend on this selection, so both are
                // announced again here.
                RaisePropertyChanged(nameof(DimensionalAccuracyTestCount));
                RaisePropertyChanged(nameof(IsDimensionalAccuracyTestCountEnabled));
            }
        }

        public int? DimensionalAccuracyTestCount
        {
            get { return dimensionalAccuracyTestCount; }
            set
            {
                dimensionalAccuracyTestCount = value;
                RaisePropertyChanged(nameof(DimensionalAccuracyTestCount));
            }
        }

        /// <summary>
        /// Only a Yes selection enables the count, and Save also drops the count unless accuracy is
        /// selected.
        /// </summary>
        public bool IsDimensionalAccuracyTestCountEnabled => DimensionalAccuracySelection == YesNoNaOption.Yes;

        public bool FieldOfViewClippingEnabled => !CurrentCertificate.TestConfiguration.FieldOfViewClippingRequired;
        public YesNoNaOption FieldOfViewClippingSelection
        {
            get
            {
                return fieldOfViewClippingSelection;
            }
            set
            {
                fieldOfViewClippingSelection = value;
                RaisePropertyChanged(nameof(FieldOfViewClippingSelection));
            }
        }

        public bool AdditionalTestingProceduresEnabled => !CurrentCertificate.TestConfiguration.AdditionalTestingProceduresRequired;
        public YesNoNaOption AdditionalTestingProceduresSelection
        {
            get { return additionalTestingProceduresSelection; }
            set
            {
                additionalTestingProceduresSelection = value;
                RaisePropertyChanged(nameof(AdditionalTestingProceduresSelection));
            }
        }

        #endregion properties

        public override bool HaveChangesBeenMade<T>(T copy)
        {
            // The base result is OR-ed with each selection comparison below, so any one difference
            // makes the result true.
            var haveChangesToTestSelectionBeenMade = base.HaveChangesBeenMade(copy);
            var otherViewModel = copy as TestSelectionViewModel;
            // With a snapshot of another type, the configuration is marked as changed and false is
            // returned, so the base result is not used.
            if (otherViewModel == null)
            {
                configurationChanged = true;
                return false;
            }

            haveChangesToTestSelectionBeenMade |= otherViewModel.SystemConditionSelection != SystemConditionSelection;
            haveChangesToTestSelectionBeenMade |= otherViewModel.DimensionalAccuracySelection != DimensionalAccuracySelection;
            haveChangesToTestSelectionBeenMade |= otherViewModel.DimensionalAccuracyTestCount !=
                                                  DimensionalAccuracyTestCount;
            haveChangesToTestSelectionBeenMade |= otherViewModel.ServiceRecommendationsSelection != ServiceRecommendationsSelection;
            haveChangesToTestSelectionBeenMade |= otherViewModel.DimensionalPerformanceSelection != DimensionalPerformanceSelection;
            haveChangesToTestSelectionBeenMade |= otherViewModel.FieldOfViewClippingSelection != FieldOfViewClippingSelection;
            haveChangesToTestSelectionBeenMade |= otherViewModel.AdditionalTestingProceduresSelection != AdditionalTestingProceduresSelection;


            // Going back sets the flag to null, which Save treats like a change. Only going
            // forward stores the comparison, so the flag is false only after a forward move with
            // no differences.
            if (NavigationDirection == NavigationDirection.Previous)
            {
                configurationChanged = null;
            }
            if (NavigationDirection == NavigationDirection.Next)
            {
                configurationChanged = haveChangesToTestSelectionBeenMade;
            }
            return haveChangesToTestSelectionBeenMade;
        }

        public override void Restore(Options option)
        {
            base.Restore(option);
            // Reloads the selections from the certificate after the base restore. It then
            // snapshots them, so a later comparison starts from the restored state.
            InitializeConstructor(ScreenName);
            PreviousCopy = Extensions.Clone(this);
        }

        protected override void Save()
        {
            base.Save();
            // The tests selected start on the as-found pass, the option the test screens are logged and restored under.
            CurrentCertificate.CurrentOption = Options.AsFound;
            // Only Yes saves as true; No and Na both save as false.
            CurrentCertificate.TestConfiguration.SystemConditionReport = SystemConditionSelection == YesNoNaOption.Yes;
            CurrentCertificate.TestConfiguration.DimensionalAccuracy = DimensionalAccuracySelection == YesNoNaOption.Yes;
            CurrentCertificate.TestConfiguration.ServiceRecommendations = ServiceRecommendationsSelection == YesNoNaOption.Yes;
            CurrentCertificate.TestConfiguration.DimensionalPerformance = DimensionalPerformanceSelection == YesNoNaOption.Yes;
            CurrentCertificate.TestConfiguration.FieldOfViewClipping = FieldOfViewClippingSelection == YesNoNaOption.Yes;
            CurrentCertificate.TestConfiguration.AdditionalTestingProcedures = AdditionalTestingProceduresSelection == YesNoNaOption.Yes;
            // Reads the DimensionalAccuracy value written just above. For example, a No selection
            // with a count of 2 saves null.
            CurrentCertificate.TestConfiguration.DimensionalAccuracyTestCount = CurrentCertificate.TestConfiguration.DimensionalAccuracy ? DimensionalAccuracyTestCount : null;
            // If the configuration is finished and configurationChanged is false, nothing is
            // reset. If the flag is true or null, or the configuration is unfinished, a Next move
            // marks the configuration finished and runs ResetAfterConfigurationChange. A Previous
            // move never resets here.
            if (CurrentCertificate.TestConfiguration.ConfigurationFinished == false ||
                configurationChanged != false)
            {
                if (NavigationDirection == NavigationDirection.Next)
                {
                    CurrentCertificate.TestConfiguration.ConfigurationFinished = true;
                    CurrentCertificate.ResetAfterConfigurationChange();
                }
            }
            // The snapshot is taken after saving, so the next comparison is made against the
            // stored values.
            PreviousCopy = Extensions.Clone(this);
        }

        protected override void TranslationsUpdated(object sender, EventArgs e)
        {
            base.TranslationsUpdated(sender, e);
            // Updates the Yes and No labels with the new translations.
            Extensions.UpdateEnumListTranslations(YesNoOptionList, Translations);
        }
        #region private

        /// <summary>
        /// Null before any comparison or after a Previous move. True when a change or a snapshot of
        /// another type was seen. False after a forward move with no change.
        /// </summary>
        private bool? configurationChanged;

        private void InitializeConstructor(string screenName)
        {
            // New header and footer objects are made on each call, so Restore replaces them too.
            Header = new DimensioningCertificateHeaderViewModel(this, screenName, true);
            Footer = new DimensioningGenericCertificateFooterViewModel(this);
            YesNoOptionList =
                   new ObservableCollection<EnumListItem<YesNoNaOption>>(
                       PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof(YesNoNaOption))
                           .Where(x => (YesNoNaOption)x.Key != YesNoNaOption.Na)
                           .Select(x => new EnumListItem<YesNoNaOption>((YesNoNaOption)x.Key, x.Value)));

            // The properties are set rather than the fields, so each raises its change
            // notification, including the accuracy count notifications.
            SystemConditionSelection = CurrentCertificate.TestConfiguration.SystemConditionReport ? YesNoNaOption.Yes : YesNoNaOption.No;
            ServiceRecommendationsSelection = CurrentCertificate.TestConfiguration.ServiceRecommendations ? YesNoNaOption.Yes : YesNoNaOption.No;
            DimensionalAccuracySelection = CurrentCertificate.TestConfiguration.DimensionalAccuracy ? YesNoNaOption.Yes : YesNoNaOption.No;
            DimensionalPerformanceSelection = CurrentCertificate.TestConfiguration.DimensionalPerformance ? YesNoNaOption.Yes : YesNoNaOption.No;
            FieldOfViewClippingSelection = CurrentCertificate.TestConfiguration.FieldOfViewClipping ? YesNoNaOption.Yes : YesNoNaOption.No;
            AdditionalTestingProceduresSelection = CurrentCertificate.TestConfiguration.AdditionalTestingProcedures ? YesNoNaOption.Yes : YesNoNaOption.No;
            // Copied as stored, null included; the validator asks for a value only when accuracy
            // is Yes.
            DimensionalAccuracyTestCount = CurrentCertificate.TestConfiguration.DimensionalAccuracyTestCount;
        }

        private YesNoNaOption systemConditionSelection;
        private YesNoNaOption serviceRecommendationsSelection;
        private YesNoNaOption dimensionalPerformanceSelection;
        private YesNoNaOption dimensionalAccuracySelection;

        int? dimensionalAccuracyTestCount;

        private YesNoNaOption fieldOfViewClippingSelection;
        private YesNoNaOption additionalTestingProceduresSelection;
        #endregion private
    }
}
