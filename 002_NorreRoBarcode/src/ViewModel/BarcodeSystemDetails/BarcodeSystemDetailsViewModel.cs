/*
 * Holds the system-details screen of a barcode certificate: it copies the certificate's device
 * record into bindable properties and pick lists, and Save writes them back. The constructor and
 * Restore both run InitializeConstructor. It builds the enum lists, the environmental condition
 * rows and the speed units from the ARM service, then matches stored values to list items. Save
 * does the reverse: it turns selections back into translatable items and keeps only checked
 * conditions. Validation and messages combine the base screen with each condition row, and
 * equality and hashing use the same thirteen backing fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CommonServiceLocator;
using NorreRo.Barcode.Model;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Barcode.ViewModel.BarcodeSystemDetails
{
    public class BarcodeSystemDetailsViewModel : BarcodeBaseViewModel
    {
        /// <summary>
        /// Leaves every collection, selection, Header and Footer unset. GetChildMessages, Save and
        /// IsValid read EnvironmentalConditionsCollection, so an instance made this way needs
        /// Restore before those are used.
        /// </summary>
        public BarcodeSystemDetailsViewModel()
        {
        }

        /// <summary>
        /// InitializeConstructor reads CurrentCertificate.Device, so it can only run after the base
        /// constructor has taken the certificate.
        /// </summary>
        public BarcodeSystemDetailsViewModel(BarcodeCertificate certificate, string screenName)
            : base(certificate, screenName)
        {

            InitializeConstructor(screenName);
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // Messages from the base screen come first, followed by those of each condition row in
            // collection order.
            return base.GetChildMessages().Concat(EnvironmentalConditionsCollection.SelectMany(x => x.Messages));
        }

        public override void Restore(Options option)
        {
            // The base restore runs first so that CurrentCertificate holds the restored data.
            // InitializeConstructor then replaces Header, Footer, all lists and all selections
            // with new ones built from it.
            base.Restore(option);
            InitializeConstructor(ScreenName);
        }

        protected override void Save()
        {
            // The base part is saved before the device fields below are overwritten from this
            // screen's properties.
            base.Save();

            CurrentCertificate.Device.BCSoftwareVersion = BCSoftwareVersion;
            CurrentCertificate.Device.SoftwareReleaseDate = SoftwareReleaseDate;
            CurrentCertificate.Device.BCFirmwareVersion = BCFirmwareVersion;
            // A null speed is stored as null. Otherwise the value is passed through RoundTo with
            // the count its own GetFullDecimalCount returns.
            CurrentCertificate.Device.BeltSpeed = BeltSpeed != null ? BeltSpeed.Value.RoundTo(BeltSpeed.Value.GetFullDecimalCount()) :(double?) null;
            CurrentCertificate.Device.BeltSpeedUnitOfMeasure = SelectedBeltSpeedUnitOfMeasure;
            // An unselected item is stored as null, not as a default enum value. The same rule
            // applies to sample, host-online and resolution.
            CurrentCertificate.Device.ApplicationSoftware = ApplicationSoftware == null ? null : GenericTranslatableItem<BarcodeApplicationSoftware>.Create(ApplicationSoftware.Value);
            CurrentCertificate.Device.BarcodeSample = SelectedBarcodeSample == null ? null : GenericTranslatableItem<BarcodeSample>.Create(SelectedBarcodeSample.Value);
            CurrentCertificate.Device.CustomApplicationSoftware = CustomApplicationSoftware;
            CurrentCertificate.Device.CustomBarcodeSample = CustomBarcodeSample;
            CurrentCertificate.Device.Location = Location;
            CurrentCertificate.Device.AssetNumber = AssetNumber;
            CurrentCertificate.Device.HostOnline = SelectedHostOnlineOption == null ? null : GenericTranslatableItem<YesNoNaOption>.Create(SelectedHostOnlineOption.Value);
            CurrentCertificate.Device.BarcodeResolution = SelectedResolution == null ? null : GenericTranslatableItem<BarcodeResolution>.Create(SelectedResolution.Value);
            // Only checked rows go in, in collection order. For example, if only Other and one
            // further row are ticked, the list holds those two types and nothing else.
            CurrentCertificate.Device.Conditions =
                new List<GenericTranslatableItem<BarcodeConditionType>>(EnvironmentalConditionsCollection.Where(x => x.IsChecked)
                .Select(x =>
                    GenericTranslatableItem<BarcodeConditionType>.Create(x.EnvironmentCondition)));
            // First throws if no row has the Other type. The rows come from GetEnumStringValues of
            // BarcodeConditionType in InitializeEnvironmentalIndications.
            var x1 = EnvironmentalConditionsCollection
                .First(x => x.EnvironmentCondition == BarcodeConditionType.Other);
            // Text typed under Other is dropped (stored as null) whenever the Other row is
            // unchecked.
            CurrentCertificate.Device.OtherConditionText = (x1.IsChecked) ? x1.OtherDescription : null;
            CurrentCertificate.Device.ApproximateTemperature = ApproximateTemperature != null ? ApproximateTemperature.Value.RoundTo(ApproximateTemperature?.GetFullDecimalCount() ?? 0) : (double?)null;
            // A missing temperature unit is saved as an empty string, whereas a missing belt speed
            // unit above is saved as null.
            CurrentCertificate.Device.TemperatureUnitOfMeasure = SelectedTemperatureUnitOfMeasure ?? string.Empty;
        }

        protected override void TranslationsUpdated(object sender, EventArgs e)
        {
            base.TranslationsUpdated(sender, e);
            // Re-applies the current translations to the four enum pick lists. The condition rows
            // and the unit lists are not touched here.
            YesNoNaOptionsCollection.UpdateEnumListTranslations(Translations);
            BarcodeResolutionsCollection.UpdateEnumListTranslations(Translations);
            ApplicationSoftwareCollection.UpdateEnumListTranslations(Translations);
            BarcodeSampleCollection.UpdateEnumListTranslations(Translations);
        }

        private void InitializeConstructor(string screenName)
        {
            // Header and footer get this view model as their owner, and the header gets the screen
            // name as well.
            Header = new BarcodeCertificateHeaderViewModel(this, screenName);
            Footer = new BarcodeGenericCertificateFooterViewModel(this);

            // Each list pairs an enum value, cast from the numeric key of GetEnumStringValues,
            // with that entry's string as display text.
            YesNoNaOptionsCollection =
                new ObservableCollection<EnumListItem<YesNoNaOption>>(
                    Extensions.GetEnumStringValues(typeof(YesNoNaOption))
                        .Select(x => new EnumListItem<YesNoNaOption>(((YesNoNaOption)x.Key), x.Value)));
            BarcodeResolutionsCollection =
                new ObservableCollection<EnumListItem<BarcodeResolution>>(
                    Extensions.GetEnumStringValues(typeof(BarcodeResolution))
                        .Select(x => new EnumListItem<BarcodeResolution>(((BarcodeResolution)x.Key), x.Value)));
            BarcodeSampleCollection =
                new ObservableCollection<EnumListItem<BarcodeSample>>(
                    Extensions.GetEnumStringValues(typeof(BarcodeSample))
                        .Select(x => new EnumListItem<BarcodeSample>(((BarcodeSample)x.Key), x.Value)));

            ApplicationSoftwareCollection = new ObservableCollection<EnumListItem<BarcodeApplicationSoftware>>(
                Extensions.GetEnumStringValues(typeof(BarcodeApplicationSoftware))
                        .Select(x => new EnumListItem<BarcodeApplicationSoftware>(((BarcodeApplicationSoftware)x.Key), x.Value)));
            // The rows are marked checked from the saved condition types, and each receives the
            // saved Other text.
            EnvironmentalConditionsCollection =
                new ObservableCollection<ConditionViewModel>(
                    InitializeEnvironmentalIndications(CurrentCertificate.Device.Conditions.Select(x => x.Value),
                    CurrentCertificate.Device.OtherConditionText));

            // The temperature units are a fixed pair. Belt speed units come from the service
            // further down.
            AllowableTemperatureUnitOfMeasure = new ObservableCollection<string>{"°C", "°F"};

            // Only the host-online and resolution lists are translated here. The sample and
            // software lists keep their GetEnumStringValues text until TranslationsUpdated runs.
            YesNoNaOptionsCollection.UpdateEnumListTranslations(Translations);
            BarcodeResolutionsCollection.UpdateEnumListTranslations(Translations);
            BCSoftwareVersion = CurrentCertificate.Device.BCSoftwareVersion;
            SoftwareReleaseDate = CurrentCertificate.Device.SoftwareReleaseDate;
            BCFirmwareVersion = CurrentCertificate.Device.BCFirmwareVersion;
            BeltSpeed = CurrentCertificate.Device.BeltSpeed;
            // Selections are matched on the enum value against the stored value. An
            // unknown or missing key leaves the selection null, and Save stores null.
            ApplicationSoftware =
                ApplicationSoftwareCollection.FirstOrDefault(
                    x => x.Value == CurrentCertificate.Device.ApplicationSoftware?.Value);
            // The custom texts are plain auto-properties, so assigning them raises no change
            // notification.
            CustomApplicationSoftware = CurrentCertificate.Device.CustomApplicationSoftware;
            CustomBarcodeSample = CurrentCertificate.Device.CustomBarcodeSample;
            SelectedBarcodeSample =
                BarcodeSampleCollection.FirstOrDefault(
                    x => x.Value == CurrentCertificate.Device.BarcodeSample?.Value);

            SelectedHostOnlineOption =
                YesNoNaOptionsCollection.FirstOrDefault(
                    x => x.Value == CurrentCertificate.Device.HostOnline?.Value);

            SelectedResolution =
                BarcodeResolutionsCollection.FirstOrDefault(
                    x => x.Value == CurrentCertificate.Device.BarcodeResolution?.Value);
            Location = CurrentCertificate.Device.Location;
            AssetNumber = CurrentCertificate.Device.AssetNumber;
            ApproximateTemperature = CurrentCertificate.Device.ApproximateTemperature;
            // Copied as stored, without matching against AllowableTemperatureUnitOfMeasure, so a
            // unit outside that pair is kept as is.
            SelectedTemperatureUnitOfMeasure = CurrentCertificate.Device.TemperatureUnitOfMeasure;

            // The service is resolved through the global ServiceLocator at each initialisation. A
            // null result gives an empty unit list.
            var unitOfMeasure = ServiceLocator.Current.GetInstance<IArmService>().GetAllSpeedUnitsOfMeasure();
            SpeedUnitOfMeasureCollection = unitOfMeasure != null
                ? new ObservableCollection<string>(unitOfMeasure.Select(x => x.Name))
                : new ObservableCollection<string>();
            // Matching is exact string equality. A stored unit such as "m/s" that is missing from
            // the service list leaves the selection null, and the next Save writes null over it.
            SelectedBeltSpeedUnitOfMeasure =
                SpeedUnitOfMeasureCollection.FirstOrDefault(x => x == CurrentCertificate.Device.BeltSpeedUnitOfMeasure);
        }

        /// <summary>
        /// Performs a left outer join of every BarcodeConditionType value against the saved types,
        /// comparing their names upper-cased invariantly. Each value gives one row with IsSelected
        /// true when matched: saved [Other] yields an Other row checked and all others unchecked. A
        /// type saved twice produces two rows, because the group is flattened. The query is lazy
        /// and is materialised by the ObservableCollection constructor.
        /// </summary>
        private IEnumerable<ConditionViewModel> InitializeEnvironmentalIndications(IEnumerable<BarcodeConditionType> selectedConditions, string otherConditionsDescription)
        {
            
            return
                (from condition in Extensions.GetEnumStringValues(typeof(BarcodeConditionType)).Select(x => x.Key).Select(condition => new { Condition = condition, TypedCondition = (BarcodeConditionType)condition })
                 join selectedCondition in selectedConditions.Select(x => x.ToString()) on condition.TypedCondition
                     .ToString()
                     .ToUpperInvariant() equals selectedCondition.ToUpperInvariant() into gj
                 from gjResult in gj.DefaultIfEmpty()
                 select
                     new { Condition = condition.TypedCondition, IsSelected = gjResult != null })
                    .Select(condition => ConditionViewModel.CreateConditionViewModel(this, condition.Condition, condition.IsSelected, otherConditionsDescription));

        }

        /// <summary>
        /// Any object that is not a BarcodeSystemDetailsViewModel, including null, is unequal.
        /// Otherwise the field-by-field Compare decides.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            BarcodeSystemDetailsViewModel bsdVM = obj as BarcodeSystemDetailsViewModel;
            if (bsdVM == null)
            {
                return false;
            }

            return Compare(bsdVM);
        }

        /// <summary>
        /// The typed overload skips the cast but applies the same Compare rule.
        /// </summary>
        public bool Equals(BarcodeSystemDetailsViewModel p)
        {
            if (p == null)
            {
                return false;
            }

            return Compare(p);
        }

        /// <summary>
        /// Nullable doubles and dates compare by value, with two nulls counting as equal, and
        /// strings compare ordinally. The selections compare with the == of EnumListItem. Custom
        /// texts, conditions and the lists take no part, so two screens differing only there are
        /// equal.
        /// </summary>
        private bool Compare(BarcodeSystemDetailsViewModel p)
        {
            return (approximateTemperature == p.approximateTemperature
                && selectedTemperatureUnitOfMeasure == p.selectedTemperatureUnitOfMeasure
                && selectedBeltSpeedUnitOfMeasure == p.selectedBeltSpeedUnitOfMeasure
                && beltSpeed == p.beltSpeed
                && bcFirmwareVersion == p.bcFirmwareVersion
                && softwareReleaseDate == p.softwareReleaseDate
                && _bcSoftwareVersion == p._bcSoftwareVersion
                && applicationSoftware == p.applicationSoftware
                && selectedHostOnlineOption == p.selectedHostOnlineOption
                && selectedBarcodeSample == p.selectedBarcodeSample
                && assetNumber == p.assetNumber
                && selectedResolution == p.selectedResolution
                && location == p.location);

        }

        public override int GetHashCode()
        {
            // The same fields as Compare are combined, each with the same multiplier, so field
            // order does not change the result; an empty field counts 0. The sum wraps on int
            // overflow in the default unchecked context.
            int hash = this.approximateTemperature.GetHashCode() * multiplier;
            hash += (this.selectedTemperatureUnitOfMeasure?.GetHashCode() ?? 0) * multiplier;
            hash += (this.selectedBeltSpeedUnitOfMeasure?.GetHashCode() ?? 0) * multiplier;
            hash += this.beltSpeed.GetHashCode() * multiplier;
            hash += (this.bcFirmwareVersion?.GetHashCode() ?? 0) * multiplier;
            hash += this.softwareReleaseDate.GetHashCode() * multiplier;
            hash += (this._bcSoftwareVersion?.GetHashCode() ?? 0) * multiplier;
            hash += (this.applicationSoftware?.GetHashCode() ?? 0) * multiplier;
            hash += (this.selectedHostOnlineOption?.GetHashCode() ?? 0) * multiplier;
            hash += (this.selectedBarcodeSample?.GetHashCode() ?? 0) * multiplier;
            hash += (this.assetNumber?.GetHashCode() ?? 0) * multiplier;
            hash += (this.selectedResolution?.GetHashCode() ?? 0) * multiplier; 
            hash += (this.location?.GetHashCode() ?? 0) * multiplier;
            return hash;
        }

        /// <summary>
        /// A per-instance field, read only by GetHashCode, which multiplies every field hash by it.
        /// </summary>
        private int multiplier = 7;
        #region Fields

        private double? approximateTemperature;
        /// <summary>
        /// Besides its own change, setting the temperature raises one for
        /// SelectedTemperatureUnitOfMeasure, so bindings on the unit re-evaluate whenever the
        /// temperature changes.
        /// </summary>
        public double? ApproximateTemperature
        {
            get { return approximateTemperature; }
            set
            {
                approximateTemperature = value;
                RaisePropertyChanged(() => ApproximateTemperature);
                RaisePropertyChanged(() => SelectedTemperatureUnitOfMeasure);
            }
        }
        private double? beltSpeed;
        /// <summary>
        /// Like the other setters here, this one raises the change event on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public double? BeltSpeed
        {
            get { return beltSpeed; }
            set
            {
                beltSpeed = value;
                RaisePropertyChanged(() => BeltSpeed);
            }
        }

        private string selectedBeltSpeedUnitOfMeasure;
        public string SelectedBeltSpeedUnitOfMeasure
        {
            get { return selectedBeltSpeedUnitOfMeasure; }
            set
            {
                selectedBeltSpeedUnitOfMeasure = value;
                RaisePropertyChanged(() => SelectedBeltSpeedUnitOfMeasure);
            }
        }

        private string bcFirmwareVersion;
        public string BCFirmwareVersion
        {
            get { return bcFirmwareVersion; }
            set
            {
                bcFirmwareVersion = value;
                RaisePropertyChanged(() => BCFirmwareVersion);
            }
        }

        private string selectedTemperatureUnitOfMeasure;
        public string SelectedTemperatureUnitOfMeasure
        {
            get { return selectedTemperatureUnitOfMeasure; }
            set
            {
                selectedTemperatureUnitOfMeasure = value;
                RaisePropertyChanged(() => SelectedTemperatureUnitOfMeasure);
            }
        }

        /// <summary>
        /// Starts null, which Save passes on as no release date.
        /// </summary>
        private DateTime? softwareReleaseDate = null;

        public DateTime? SoftwareReleaseDate
        {
            get { return softwareReleaseDate; }
            set
            {
                softwareReleaseDate = value;
                RaisePropertyChanged(() => SoftwareReleaseDate);
            }
        }

        private string _bcSoftwareVersion;
        public string BCSoftwareVersion
        {
            get { return _bcSoftwareVersion; }
            set
            {
                _bcSoftwareVersion = value;
                RaisePropertyChanged(() => BCSoftwareVersion);
            }
        }

        /// <summary>
        /// The list is replaced by InitializeConstructor on construction and on Restore. Its setter
        /// raises no change notification.
        /// </summary>
        public ObservableCollection<EnumListItem<BarcodeApplicationSoftware>> ApplicationSoftwareCollection { get; set; }

        public string CustomApplicationSoftware { get; set; }

        private EnumListItem<BarcodeApplicationSoftware> applicationSoftware;

        public EnumListItem<BarcodeApplicationSoftware> ApplicationSoftware
        {
            get { return applicationSoftware; }
            set
            {
                applicationSoftware = value;
                RaisePropertyChanged(() => ApplicationSoftware);
            }
        }

        private EnumListItem<YesNoNaOption> selectedHostOnlineOption;

        public EnumListItem<YesNoNaOption> SelectedHostOnlineOption
        {
            get { return selectedHostOnlineOption; }
            set
            {
                selectedHostOnlineOption = value;
                RaisePropertyChanged(() => SelectedHostOnlineOption);
            }
        }

        public ObservableCollection<EnumListItem<BarcodeSample>> BarcodeSampleCollection { get; set; }

        public string CustomBarcodeSample { get; set; }

        private EnumListItem<BarcodeSample> selectedBarcodeSample;

        public EnumListItem<BarcodeSample> SelectedBarcodeSample
        {
            get
            {
                return selectedBarcodeSample;
            }
            set
            {
                selectedBarcodeSample = value;
                RaisePropertyChanged(() => SelectedBarcodeSample);
            }
        }


        private string assetNumber;

        public string AssetNumber
        {
            get { return assetNumber; }
            set
            {
                assetNumber = value;
                RaisePropertyChanged(() => AssetNumber);
            }
        }

        private EnumListItem<BarcodeResolution> selectedResolution;

        public EnumListItem<BarcodeResolution> SelectedResolution
        {
            get { return selectedResolution; }
            set { selectedResolution = value;
            RaisePropertyChanged(()=>SelectedResolution);
            }
        }

        public ObservableCollection<EnumListItem<BarcodeResolution>> BarcodeResolutionsCollection { get; set; }

        private string location;

        public string Location
        {
            get { return location;}
            set
            {
                location = value;
                RaisePropertyChanged(() => Location);
            }
        }

        public ObservableCollection<string> AllowableTemperatureUnitOfMeasure { get; set; }

        /// <summary>
        /// One row exists per BarcodeConditionType value. Save, GetChildMessages and IsValid all
        /// read it, and Save needs its Other row.
        /// </summary>
        public ObservableCollection<ConditionViewModel> EnvironmentalConditionsCollection { get; set; }
        /// <summary>
        /// Holds the Name of each unit the ARM service returned, and is empty if the service
        /// returned null.
        /// </summary>
        public ObservableCollection<string> SpeedUnitOfMeasureCollection { get; set; }

        #endregion Fields


        public ObservableCollection<EnumListItem<YesNoNaOption>> YesNoNaOptionsCollection { get; set; }

        /// <summary>
        /// The screen is valid only when the base is valid and every condition row is valid. An
        /// empty row collection passes, because All returns true on no elements.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return base.IsValid && EnvironmentalConditionsCollection.All(x => x.IsValid);
            }
        }
    }
}
