/*
 * Backs an application-details screen for a dimensioning certificate. It copies device fields from
 * the certificate into bindable properties, lets the UI edit them, and writes them back in Save.
 * InitializeConstructor loads every editable value from CurrentCertificate.Device and rebuilds the
 * option lists and condition view models. It runs from the certificate constructor and again after
 * Restore, so a restore drops any unsaved edits. Save turns the nullable selections back into
 * translatable items and rebuilds the stored environment list from the checked conditions.
 * Validity and messages merge the base results with those of each condition view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ISFS.WPF.Core.DataModels;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Specification;

namespace NorreRo.Dimensioning.ViewModel.ApplicationDetails
{
    /// <summary>
    /// CurrentCertificate, Translations, ScreenName, Header, Footer and RaisePropertyChanged are
    /// inherited members, and the overrides below plug into the base class's save, restore,
    /// validation and translation flow.
    /// </summary>
    public class ApplicationDetailsViewModel : DimensioningBaseViewModel
    {
        /// <summary>
        /// Editable copies of device values, held apart from the certificate until Save writes them
        /// back.
        /// </summary>
        private double? approximateTemperature;
        private double? conveyorSpeed;
        private string firmwareVersion;
        private string sealedEventCounter;
        private YesNoNaOption? selectedHostOnlineOption;
        private PackageSplittingOption? selectedPackageSplittingOption;
        private YesNoNaOption? selectedSideBySideDetectionOption;
        private YesNoNaOption? selectedSortingOutputOption;
        private YesNoNaOption? selectedSystemSealedOnArrivalOption;
        private string selectedTemperatureUnitOfMeasure;
        private DateTime? softwareReleaseDate;
        private string softwareVersion;

        /// <summary>
        /// Sets nothing up: no certificate is loaded and every collection stays null until assigned
        /// from outside.
        /// </summary>
        public ApplicationDetailsViewModel() { }

        public ApplicationDetailsViewModel(DimensioningCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            // Runs after the base constructor has taken the certificate, because initialization
            // reads CurrentCertificate.Device throughout.
            InitializeConstructor(screenName);
        }

        public ObservableCollection<string> AllowableTemperatureUnitOfMeasure { get; set; }

        public double? ApproximateTemperature
        {
            get { return approximateTemperature; }
            set
            {
                approximateTemperature = value;
                RaisePropertyChanged(nameof(ApproximateTemperature));
                // Also notifies the unit property, so bindings on the temperature unit are
                // re-evaluated whenever the temperature changes.
                RaisePropertyChanged(nameof(SelectedTemperatureUnitOfMeasure));
            }
        }

        /// <summary>
        /// Static dimensioners have no belt speed, which matches Save and InitializeConstructor
        /// forcing ConveyorSpeed to null for them.
        /// </summary>
        public bool BeltSpeedEnabled
        {
            get { return !CurrentCertificate.Device.Configuration.IsStaticDimensioner; }
        }

        /// <summary>
        /// Building, Floor, Location and Room are read-only pass-throughs to the device; this
        /// screen never saves them.
        /// </summary>
        public string Building
        {
            get { return CurrentCertificate.Device.Building; }
        }

        public double? ConveyorSpeed
        {
            get { return conveyorSpeed; }
            set
            {
                conveyorSpeed = value;
                RaisePropertyChanged(nameof(ConveyorSpeed));
            }
        }

        public string ConveyorSpeedUnitOfMeasure
        {
            get { return CurrentCertificate.Device.Configuration.ConveyorSpeedUnitOfMeasure; }
        }

        public string DimensionerType
        {
            get { return CurrentCertificate.Device.Configuration.DimensionerType; }
        }

        public string DimensionerTypeTranslation
        {
            // The translation key is the dimensioner type with all spaces removed, so a type "A B"
            // is looked up as "AB".
            [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1404:CodeAnalysisSuppressionMustHaveJustification", Justification = "Checked")]
            get { return Translations[DimensionerType.Replace(" ", "")]; }
        }

        public ObservableCollection<ConditionViewModel> EnvironmentalConditionsCollection { get; set; }

        public string FirmwareVersion
        {
            get { return firmwareVersion; }
            set
            {
                firmwareVersion = value;
                RaisePropertyChanged(nameof(FirmwareVersion));
            }
        }

        public string Floor
        {
            get { return CurrentCertificate.Device.Floor; }
        }

        public override bool IsValid
        {
            get
            {
                // Valid only when the base checks pass and every condition view model is valid; an
                // empty condition collection adds no failures.
                return base.IsValid && EnvironmentalConditionsCollection.All(x => x.IsValid);
            }
        }

        public string Location
        {
            get { return CurrentCertificate.Device.Location; }
        }

        public ObservableCollection<EnumListItem<PackageSplittingOption>> PackageSplittingOptionsCollection { get; set; }

        public string Room
        {
            get { return CurrentCertificate.Device.Room; }
        }

        public string SealedEventCounter
        {
            get { return sealedEventCounter; }
            set
            {
                sealedEventCounter = value;
                RaisePropertyChanged(nameof(SealedEventCounter));
            }
        }

        public YesNoNaOption? SelectedHostOnlineOption
        {
            get { return selectedHostOnlineOption; }
            set
            {
                selectedHostOnlineOption = value;
                RaisePropertyChanged(nameof(SelectedHostOnlineOption));
            }
        }

        public PackageSplittingOption? SelectedPackageSplittingOption
        {
            get { return selectedPackageSplittingOption; }
            set
            {
                selectedPackageSplittingOption = value;
                RaisePropertyChanged(nameof(SelectedPackageSplittingOption));
            }
        }

        public YesNoNaOption? SelectedSideBySideDetectionOption
        {
            get { return selectedSideBySideDetectionOption; }
            set
            {
                selectedSideBySideDetectionOption = value;
                RaisePropertyChanged(nameof(SelectedSideBySideDetectionOption));
            }
        }

        public YesNoNaOption? SelectedSortingOutputOption
        {
            get { return selectedSortingOutputOption; }
            set
            {
                selectedSortingOutputOption = value;
                RaisePropertyChanged(nameof(SelectedSortingOutputOption));
            }
        }

        public YesNoNaOption? SelectedSystemSealedOnArrivalOption
        {
            get { return selectedSystemSealedOnArrivalOption; }
            set
            {
                selectedSystemSealedOnArrivalOption = value;
                RaisePropertyChanged(nameof(SelectedSystemSealedOnArrivalOption));
            }
        }

        public string SelectedTemperatureUnitOfMeasure
        {
            get { return selectedTemperatureUnitOfMeasure; }
            set
            {
                selectedTemperatureUnitOfMeasure = value;
                RaisePropertyChanged(nameof(SelectedTemperatureUnitOfMeasure));
            }
        }

        public DateTime? SoftwareReleaseDate
        {
            get { return softwareReleaseDate; }
            set
            {
                softwareReleaseDate = value;
                RaisePropertyChanged(nameof(SoftwareReleaseDate));
            }
        }

        public string SoftwareVersion
        {
            get { return softwareVersion; }
            set
            {
                softwareVersion = value;
                RaisePropertyChanged(nameof(SoftwareVersion));
            }
        }

        public ObservableCollection<EnumListItem<YesNoNaOption>> YesNoNaOptionsCollection { get; set; }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Base messages come first, followed by each condition's messages in collection order.
            return base.GetChildMessages().Concat(EnvironmentalConditionsCollection.SelectMany((x) => x.Messages));
        }

        public override void Restore(Options option)
        {
            // base.Restore runs first, then every property and collection is re-read from
            // CurrentCertificate. Edits made since the last save are therefore replaced, and
            // Header, Footer and the option lists are created anew.
            base.Restore(option);
            InitializeConstructor(ScreenName);
        }

        protected override void Save()
        {
            // base.Save runs before any device field is written. Conveyor speed is stored as null
            // for static dimensioners or when empty. Otherwise it is rounded with RoundTo to the
            // count that GetFullDecimalCount returns for the value.
            base.Save();

            // software & firmware
            CurrentCertificate.Device.SoftwareVersion = SoftwareVersion;
            // Software and firmware text and the release date are copied unchanged, nulls
            // included.
            CurrentCertificate.Device.SoftwareReleaseDate = SoftwareReleaseDate;
            CurrentCertificate.Device.FirmwareVersion = FirmwareVersion;

            // process details
            CurrentCertificate.Device.ConveyorSpeed = CurrentCertificate.Device.Configuration.IsStaticDimensioner
                ? null
                : ConveyorSpeed == null
                    ? null
                    : ConveyorSpeed.Value.RoundTo(ConveyorSpeed.Value.GetFullDecimalCount());

            CurrentCertificate.Device.SealedEventCounter = SealedEventCounter;
            // Each nullable selection follows the same pattern: null stays null, and otherwise the
            // enum value is wrapped with GenericTranslatableItem.Create. This reverses the ?.Value
            // reads in InitializeConstructor.
            CurrentCertificate.Device.HostOnline = SelectedHostOnlineOption == null ? null : GenericTranslatableItem<YesNoNaOption>.Create(SelectedHostOnlineOption.Value);
            CurrentCertificate.Device.SystemSealedOnArrival = SelectedSystemSealedOnArrivalOption == null ? null : GenericTranslatableItem<YesNoNaOption>.Create(SelectedSystemSealedOnArrivalOption.Value);
            // Package splitting uses its own enum, so it is wrapped as PackageSplittingOption
            // rather than YesNoNaOption.
            CurrentCertificate.Device.PackageSplitting = SelectedPackageSplittingOption == null ? null : GenericTranslatableItem<PackageSplittingOption>.Create(SelectedPackageSplittingOption.Value);
            CurrentCertificate.Device.SortingOutput = SelectedSortingOutputOption == null ? null : GenericTranslatableItem<YesNoNaOption>.Create(SelectedSortingOutputOption.Value);
            CurrentCertificate.Device.SideBySideDetection = SelectedSideBySideDetectionOption == null ? null : GenericTranslatableItem<YesNoNaOption>.Create(SelectedSideBySideDetectionOption.Value);

            // environment
            CurrentCertificate.Device.EnvironmentCondition = new List<GenericTranslatableItem<ConditionOption>>(
                                                                                                               EnvironmentalConditionsCollection.Where(x => x.IsChecked)
                                                                                                                                                .Select(x => GenericTranslatableItem<ConditionOption>.Create(x.EnvironmentCondition)));
            // The stored condition list above is replaced by the checked entries, kept in
            // collection order. The collection holds one entry per key from
            // GetEnumStringValues(typeof(ConditionOption)), and First throws if none of them is
            // Other.
            var others = EnvironmentalConditionsCollection.First(x => x.EnvironmentCondition == ConditionOption.Other);
            // The free-text description is kept only while Other is checked; unchecking Other
            // clears it to null even if text was typed.
            CurrentCertificate.Device.OtherEnvironmentConditionDescription = others.IsChecked ? others.OtherDescription : null;

            // Temperature is rounded the same way as conveyor speed, and null stays null.
            CurrentCertificate.Device.ApproximateTemperature = ApproximateTemperature == null
                                                                   ? null
                                                                   : ApproximateTemperature?.RoundTo(ApproximateTemperature?.GetFullDecimalCount() ?? 0);
            // A null unit is stored as an empty string, so the device's unit is never null after
            // Save.
            CurrentCertificate.Device.TemperatureUnitOfMeasure = SelectedTemperatureUnitOfMeasure ?? string.Empty;
        }

        protected override void TranslationsUpdated(object sender, EventArgs e)
        {
            // The dimensioner label and both enum lists are refreshed after the base handler, so
            // the lists pick up the new Translations in place without being rebuilt.
            base.TranslationsUpdated(sender, e);
            RaisePropertyChanged(nameof(DimensionerTypeTranslation));
            Extensions.UpdateEnumListTranslations(YesNoNaOptionsCollection, Translations);
            Extensions.UpdateEnumListTranslations(PackageSplittingOptionsCollection, Translations);
        }

        /// <summary>
        /// Builds the header and footer, the option lists and the condition view models, then loads
        /// each editable value from the device. The order matters because the property setters
        /// raise change notifications as values are assigned. Conveyor speed is loaded as null for
        /// static dimensioners, mirroring Save.
        /// </summary>
        private void InitializeConstructor(string screenName)
        {
            // New header and footer objects are created on every call, including after Restore.
            Header = new DimensioningCertificateHeaderViewModel(this, screenName);
            Footer = new DimensioningGenericCertificateFooterViewModel(this);

            // initializing YesNoNaOptions collection
            YesNoNaOptionsCollection = new ObservableCollection<EnumListItem<YesNoNaOption>>(
                                                                                             PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof(YesNoNaOption))
                                                                                                       .Select(x => new EnumListItem<YesNoNaOption>((YesNoNaOption)x.Key, x.Value)));

            // initializing PackageSplittingOptions collection
            PackageSplittingOptionsCollection = new ObservableCollection<EnumListItem<PackageSplittingOption>>(
                                                                                                               PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof(PackageSplittingOption))
                                                                                                                         .Select(
                                                                                                                                 x =>
                                                                                                                                     new EnumListItem<PackageSplittingOption>(
                                                                                                                                                                              (PackageSplittingOption)x.Key,
                                                                                                                                                                              x.Value)));

            // environmental indications
            EnvironmentalConditionsCollection = new ObservableCollection<ConditionViewModel>(
                                                                                             InitializeEnvironmentalIndications(CurrentCertificate.Device.EnvironmentCondition
                                                                                                                                                  .Select(x => x.Value),
                                                                                                                                CurrentCertificate.Device
                                                                                                                                                  .OtherEnvironmentConditionDescription));

            // Only these two temperature units are offered. A unit loaded from the certificate
            // that is not in this list, such as the empty string Save writes for null, matches no
            // entry.
            AllowableTemperatureUnitOfMeasure = new ObservableCollection<string>() { "°C", "°F" };

            // Current translations are applied to the freshly built lists so their display text
            // matches the active language before the view binds.
            Extensions.UpdateEnumListTranslations(YesNoNaOptionsCollection, Translations);
            Extensions.UpdateEnumListTranslations(PackageSplittingOptionsCollection, Translations);

            // software & firmware
            SoftwareVersion = CurrentCertificate.Device.SoftwareVersion;
            // Software and firmware fields are read straight from the device with no defaults.
            SoftwareReleaseDate = CurrentCertificate.Device.SoftwareReleaseDate;
            FirmwareVersion = CurrentCertificate.Device.FirmwareVersion;

            // process details
            ConveyorSpeed = CurrentCertificate.Device.Configuration.IsStaticDimensioner ? null : CurrentCertificate.Device.ConveyorSpeed;
            SealedEventCounter = CurrentCertificate.Device.SealedEventCounter;
            // A missing translatable item gives a null selection, so the matching selector starts
            // with nothing chosen.
            SelectedHostOnlineOption = CurrentCertificate.Device.HostOnline?.Value;
            SelectedSystemSealedOnArrivalOption = CurrentCertificate.Device.SystemSealedOnArrival?.Value;
            SelectedPackageSplittingOption = CurrentCertificate.Device.PackageSplitting?.Value;
            SelectedSortingOutputOption = CurrentCertificate.Device.SortingOutput?.Value;
            SelectedSideBySideDetectionOption = CurrentCertificate.Device.SideBySideDetection?.Value;

            // environment
            ApproximateTemperature = CurrentCertificate.Device.ApproximateTemperature;
            // Loaded as stored, which after Save is never null but may be empty.
            SelectedTemperatureUnitOfMeasure = CurrentCertificate.Device.TemperatureUnitOfMeasure;
        }

        /// <summary>
        /// Left outer join of every ConditionOption key against the selected conditions, matched by
        /// upper-cased ToString names. For example, with keys A, B and C and a selection of [B], it
        /// yields A unchecked, B checked and C unchecked. If the selection repeats B, the join
        /// returns B twice and two B view models are created. Every view model receives the same
        /// other-conditions description. The result is lazy and is enumerated when the
        /// ObservableCollection constructor copies it.
        /// </summary>
        private IEnumerable<ConditionViewModel> InitializeEnvironmentalIndications(IEnumerable<ConditionOption> selectedConditions, string otherConditionsDescription)
        {
            return PRIRONOR.Certificates.Common.Utils.Extensions.GetEnumStringValues(typeof(ConditionOption))
                             .Select(x => x.Key)
                             .Select(condition => new
                             {
                                 typedCondition = (ConditionOption)condition,
                                 condition
                             })
                             .GroupJoin(
                                 selectedConditions.Select(x => x.ToString()),
                                 d => d.typedCondition.ToString().ToUpperInvariant(),
                                 selectedCondition => selectedCondition.ToUpperInvariant(),
                                 (d, gj) => new
                                 {
                                     d,
                                     gj
                                 })
                             .SelectMany(d => d.gj.DefaultIfEmpty(),
                                         (dd, joined) => new
                                         {
                                             dd.d.typedCondition,
                                             IsSelected = joined != null
                                         })
                             .Select(condition => ConditionViewModel.CreateConditionViewModel(this, condition.typedCondition, condition.IsSelected, otherConditionsDescription));
        }
    }
}
