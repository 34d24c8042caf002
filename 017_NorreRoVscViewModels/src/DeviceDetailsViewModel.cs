/*
 * Edits a vehicle scale certificate's device details. Values are loaded from the certificate's
 * Device, or from its Specification when that is marked for use, into bindable properties, and the
 * edited values are written back to Device on save. Enum choices are offered as translated list
 * items. InitializeViewModel must run first, because it creates the eight ObservableCollection
 * instances that UpdateTranslationsLocal clears and refills. Every later change to Translations
 * rebuilds all eight lists with fresh items and reselects each current choice by its enum value,
 * so selections survive a language change.
 */
namespace NorreRo.Vsc.ViewModels
{
    #region using statements

    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.VSC.Models;
    using PRIRONOR.Certificates.VSC.Models.Device;
    using NorreRo.Core.ViewModels;

    #endregion using statements

    /// <summary>
    /// The device detailsviewModel.
    /// </summary>
    public class DeviceDetailsViewModel : VsBaseViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDetailsViewModel"/> class.
        /// </summary>
        /// <param name="certificate">
        /// The certificate.
        /// </param>
        /// <param name="screenName">
        /// The screen Name.
        /// </param>
        public DeviceDetailsViewModel(IVsCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            // Header and footer are built once per instance and both receive this view model; only
            // the header also gets the screen name.
            Header = new VscCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
        }

        /// <summary>
        /// The initialize view model.
        /// </summary>
        public override void InitializeViewModel()
        {
            // Base initialization runs first, since everything below reads CurrentCertificate and
            // Translations, neither of which this class assigns itself.
            base.InitializeViewModel();

            // The two country flags have private setters and are computed only here, so they
            // follow the certificate type only as of the last InitializeViewModel call.
            IsCanadaCertificate = CurrentCertificate.VehicleScaleCertificateType == VehicleScaleCertificateTypes.Canada;
            IsMexicoCertificate = CurrentCertificate.VehicleScaleCertificateType == VehicleScaleCertificateTypes.Mexico;

            // The collections must exist before UpdateTranslationsLocal runs, because it calls
            // Clear and Add on each one; creating new instances here also discards items left from
            // any earlier initialization.
            YesNoOptions = new ObservableCollection<EnumListItem<YesNoOptions>>();
            PlatformUnitOfMeasures = new ObservableCollection<EnumListItem<PlatformUnitOfMeasures>>();
            DeckMaterials = new ObservableCollection<EnumListItem<DeckMaterials>>();
            ApproachMaterials = new ObservableCollection<EnumListItem<ApproachMaterials>>();
            FoundationTypes = new ObservableCollection<EnumListItem<FoundationTypes>>();
            TrucksPerDayOptions = new ObservableCollection<EnumListItem<TrucksPerDayOptions>>();
            TemperatureUnitOfMeasures = new ObservableCollection<EnumListItem<TemperatureUnitOfMeasures>>();
            AgeOfScaleOptions = new ObservableCollection<EnumListItem<AgeOfScaleOptions>>();

            // The first fill can run while the selection properties are still null, so each list's
            // selection falls back to the value stored on Device. For example, with no
            // DeckMaterial selected and Device.DeckMaterial equal to Asphalt, DeckMaterial ends up
            // as the newly created Asphalt item.
            UpdateTranslationsLocal();

            // Subscribing after the first fill means the lists are rebuilt on each later add,
            // remove, replace or reset of Translations.
            Translations.CollectionChanged += TranslationsCollectionChanged;

            // Location is read from Device only; the Specification block below does not touch it.
            Location = CurrentCertificate.Device.Location;

            // When ShouldUse is set, the Specification's values replace the Device-based
            // selections that UpdateTranslationsLocal just made. Of the weather section, only the
            // temperature unit is read in this method; the six weather flags and
            // ApproximateTemperature are not loaded here.
            if (CurrentCertificate.Specification.ShouldUse)
            {
                // PlatformSize, ScaleBlanksAt and MinimumWeight are plain strings copied as they
                // are, with no parsing or range check in this class.
                PlatformSize = CurrentCertificate.Specification.PlatformSize;
                // Each list selection is matched by enum Value against the freshly built items;
                // FirstOrDefault yields null when the Specification holds no value or one the list
                // lacks, which clears that selection.
                PlatformUnitOfMeasure =
                    PlatformUnitOfMeasures.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.PlatformUnitOfMeasure);
                ScaleBlanksAt = CurrentCertificate.Specification.ScaleBlanksAt;
                MinimumWeight = CurrentCertificate.Specification.MinimumWeight;
                // Sealed is filled from the Specification's SealedOnArrival, the field whose
                // Device counterpart Save later writes.
                Sealed = YesNoOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.SealedOnArrival);
                RfiEmiTests = YesNoOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.RfiEmiTests);
                ApproximateTemperatureUnitOfMeasure =
                    TemperatureUnitOfMeasures.FirstOrDefault(
                        x => x.Value == CurrentCertificate.Specification.ApproximateTemperatureUnitOfMeasure);
                DeckMaterial = DeckMaterials.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.DeckMaterial);
                // The custom material texts are copied whether or not the matching material
                // selection is Other; nothing here ties the two together.
                CustomDeckMaterial = CurrentCertificate.Specification.CustomDeckMaterial;
                ApproachMaterial = ApproachMaterials.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.ApproachMaterial);
                CustomApproachMaterial = CurrentCertificate.Specification.CustomApproachMaterial;
                FoundationType = FoundationTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.FoundationType);
                TrucksPerDay =
                    TrucksPerDayOptions.FirstOrDefault(
                        x => x.Value == CurrentCertificate.Specification.TrucksPerDay);
                AgeOfScale = AgeOfScaleOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.AgeOfScale);
            }
        }

        /// <summary>
        /// The restore.
        /// </summary>
        /// <param name="option">
        /// The option.
        /// </param>
        public override void Restore(Options option)
        {
            // The base restore runs first with the same option, but the option is not consulted
            // below, so every field listed here reloads from Device whatever its value.
            base.Restore(option);

            // Unlike InitializeViewModel, this path reads Device only, never the Specification,
            // and it leaves Location as it stands.
            PlatformSize = CurrentCertificate.Device.PlatformSize;
            // These lookups rely on InitializeViewModel having created and filled the lists; an
            // item is matched by enum Value, and a null stored value gives a null selection.
            PlatformUnitOfMeasure =
                PlatformUnitOfMeasures.FirstOrDefault(x => x.Value == CurrentCertificate.Device.PlatformUnitOfMeasure);
            ScaleBlanksAt = CurrentCertificate.Device.ScaleBlanksAt;
            MinimumWeight = CurrentCertificate.Device.MinimumWeight;
            Sealed = YesNoOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Device.SealedOnArrival);
            RfiEmiTests = YesNoOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Device.RfiEmiTests);
            ApproximateTemperatureUnitOfMeasure =
                TemperatureUnitOfMeasures.FirstOrDefault(
                    x => x.Value == CurrentCertificate.Device.ApproximateTemperatureUnitOfMeasure);
            DeckMaterial = DeckMaterials.FirstOrDefault(x => x.Value == CurrentCertificate.Device.DeckMaterial);
            CustomDeckMaterial = CurrentCertificate.Device.CustomDeckMaterial;
            ApproachMaterial = ApproachMaterials.FirstOrDefault(x => x.Value == CurrentCertificate.Device.ApproachMaterial);
            CustomApproachMaterial = CurrentCertificate.Device.CustomApproachMaterial;
            FoundationType = FoundationTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Device.FoundationType);
            TrucksPerDay =
                TrucksPerDayOptions.FirstOrDefault(
                    x => x.Value == CurrentCertificate.Device.TrucksPerDay);
            AgeOfScale = AgeOfScaleOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Device.AgeOfScale);
            // The six weather flags are copied straight from Device;
            // EnvironmentalConditionSelected follows them at once because it is computed on each
            // read.
            Calm = CurrentCertificate.Device.Calm;
            Wind = CurrentCertificate.Device.Wind;
            Rain = CurrentCertificate.Device.Rain;
            Snow = CurrentCertificate.Device.Snow;
            Ice = CurrentCertificate.Device.Ice;
            Sunny = CurrentCertificate.Device.Sunny;
            // ApproximateTemperature is a nullable int, so a stored empty temperature stays null
            // rather than becoming zero.
            ApproximateTemperature = CurrentCertificate.Device.ApproximateTemperature;
            // This later assignment decides the final unit: with no stored unit it sets null
            // explicitly, otherwise it selects the matching Celsius or Fahrenheit item.
            ApproximateTemperatureUnitOfMeasure =
                CurrentCertificate.Device.ApproximateTemperatureUnitOfMeasure.HasValue
                    ? TemperatureUnitOfMeasures.FirstOrDefault(x => x.Value == CurrentCertificate.Device.ApproximateTemperatureUnitOfMeasure)
                    : null;
        }

        /// <summary>
        /// The update parent errors.
        /// </summary>
        public override void UpdateParentErrors()
        {
        }

        /// <summary>
        /// The update parent messages.
        /// </summary>
        public override void UpdateParentMessages()
        {
        }

        /// <summary>
        /// The get child messages.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerable"/>.
        /// </returns>
        public override System.Collections.Generic.IEnumerable<NorreRo.Core.Models.Message> GetChildMessages()
        {
            // No child view models contribute messages, so this method always returns an empty,
            // non-null sequence.
            return Enumerable.Empty<NorreRo.Core.Models.Message>();
        }

        /// <summary>
        /// The translations collection changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Every kind of change to Translations triggers a full rebuild of all eight lists; the
            // event arguments are not inspected.
            UpdateTranslationsLocal();
        }

        /// <summary>
        /// Hack for the translations using the dynamic translations on the client.
        /// There is a bug with the automatic update translations for combo boxes.
        /// </summary>
        private void UpdateTranslationsLocal()
        {
            // The info message keyed CanTypeIntoDropDownTip is added on every rebuild, both at
            // initialization and after each translation change.
            AddInfo("CanTypeIntoDropDownTip");
            // Current choices are captured before Clear, because clearing and adding new item
            // objects leaves the old selected item outside the list. With nothing selected yet,
            // the value stored on Device is used instead, so the result is null only when both are
            // empty. For example, a selected Yes item gives Yes, and after the rebuild the new Yes
            // item is selected.
            var currentSealed = Sealed != null ? Sealed.Value : CurrentCertificate.Device.SealedOnArrival;
            var currentRfi = RfiEmiTests != null ? RfiEmiTests.Value : CurrentCertificate.Device.RfiEmiTests;

            // YesNoOptions
            YesNoOptions.Clear();
            // Items are recreated with labels looked up under the enum member name, so a new
            // language appears on the next rebuild; No is added before Yes, which fixes their
            // order in the list.
            YesNoOptions.Add(new EnumListItem<YesNoOptions>(
                global::PRIRONOR.Certificates.VSC.Models.YesNoOptions.No,
                Translations[global::PRIRONOR.Certificates.VSC.Models.YesNoOptions.No.ToString()]));
            YesNoOptions.Add(new EnumListItem<YesNoOptions>(
                global::PRIRONOR.Certificates.VSC.Models.YesNoOptions.Yes,
                Translations[global::PRIRONOR.Certificates.VSC.Models.YesNoOptions.Yes.ToString()]));

            // Reselect by enum value among the new items; when no value was captured the property
            // is left untouched, and in that case it is already null.
            if (currentSealed.HasValue)
            {
                Sealed = YesNoOptions.FirstOrDefault(x => x.Value == currentSealed);
            }

            if (currentRfi.HasValue)
            {
                RfiEmiTests = YesNoOptions.FirstOrDefault(x => x.Value == currentRfi);
            }

            // Same capture-before-clear step for the platform unit: the selected item's value,
            // else Device.PlatformUnitOfMeasure.
            var currentPlatformUnitOfMeasure =
                PlatformUnitOfMeasure != null ? PlatformUnitOfMeasure.Value : CurrentCertificate.Device.PlatformUnitOfMeasure;

            // PlatformUnitOfMeasures
            PlatformUnitOfMeasures.Clear();
            // Unlike the other lists, these labels use literal keys Feet, Meters and Yards instead
            // of calling ToString() on the enum member.
            PlatformUnitOfMeasures.Add(new EnumListItem<PlatformUnitOfMeasures>(global::PRIRONOR.Certificates.VSC.Models.Device.PlatformUnitOfMeasures.Feet, Translations["Feet"]));
            PlatformUnitOfMeasures.Add(new EnumListItem<PlatformUnitOfMeasures>(global::PRIRONOR.Certificates.VSC.Models.Device.PlatformUnitOfMeasures.Meters, Translations["Meters"]));
            PlatformUnitOfMeasures.Add(new EnumListItem<PlatformUnitOfMeasures>(global::PRIRONOR.Certificates.VSC.Models.Device.PlatformUnitOfMeasures.Yards, Translations["Yards"]));

            // Reselect the platform unit among the three new items by enum value; with no captured
            // value the selection stays null.
            if (currentPlatformUnitOfMeasure.HasValue)
            {
                PlatformUnitOfMeasure = PlatformUnitOfMeasures.FirstOrDefault(x => x.Value == currentPlatformUnitOfMeasure);
            }

            // Capture the deck material before its list is cleared, falling back to the Device
            // value when nothing is selected.
            var currentDeckMaterial = DeckMaterial != null ? DeckMaterial.Value : CurrentCertificate.Device.DeckMaterial;

            // DeckMaterials
            DeckMaterials.Clear();
            // Deck options are added as Concrete, Asphalt, Other, each labeled through its enum
            // member name.
            DeckMaterials.Add(new EnumListItem<DeckMaterials>(
                global::PRIRONOR.Certificates.VSC.Models.Device.DeckMaterials.Concrete,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.DeckMaterials.Concrete.ToString()]));
            DeckMaterials.Add(new EnumListItem<DeckMaterials>(
                global::PRIRONOR.Certificates.VSC.Models.Device.DeckMaterials.Asphalt,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.DeckMaterials.Asphalt.ToString()]));
            DeckMaterials.Add(new EnumListItem<DeckMaterials>(
                global::PRIRONOR.Certificates.VSC.Models.Device.DeckMaterials.Other,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.DeckMaterials.Other.ToString()]));

            // Reselect the deck material by value; a null capture leaves DeckMaterial as it is,
            // which is already null then.
            if (currentDeckMaterial.HasValue)
            {
                DeckMaterial = DeckMaterials.FirstOrDefault(x => x.Value == currentDeckMaterial);
            }

            // Approach materials use the same member names as deck materials but a separate enum
            // type and list, so each selection is looked up only in its own list.
            var currentApproachMaterial = ApproachMaterial != null ? ApproachMaterial.Value : CurrentCertificate.Device.ApproachMaterial;

            // ApproachMaterials
            ApproachMaterials.Clear();
            ApproachMaterials.Add(new EnumListItem<ApproachMaterials>(
                global::PRIRONOR.Certificates.VSC.Models.Device.ApproachMaterials.Concrete,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.ApproachMaterials.Concrete.ToString()]));
            ApproachMaterials.Add(new EnumListItem<ApproachMaterials>(
                global::PRIRONOR.Certificates.VSC.Models.Device.ApproachMaterials.Asphalt,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.ApproachMaterials.Asphalt.ToString()]));
            ApproachMaterials.Add(new EnumListItem<ApproachMaterials>(
                global::PRIRONOR.Certificates.VSC.Models.Device.ApproachMaterials.Other,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.ApproachMaterials.Other.ToString()]));

            // Reselect the approach material by value among the new items.
            if (currentApproachMaterial.HasValue)
            {
                ApproachMaterial = ApproachMaterials.FirstOrDefault(x => x.Value == currentApproachMaterial);
            }

            // Capture the foundation type before its list is cleared, with the Device value as
            // fallback.
            var currentFoundationType = FoundationType != null ? FoundationType.Value : CurrentCertificate.Device.FoundationType;

            // FoundationTypes
            FoundationTypes.Clear();
            // Foundation options are added in the order Concrete, Other, Rock, which is their
            // order in the list.
            FoundationTypes.Add(new EnumListItem<FoundationTypes>(
                global::PRIRONOR.Certificates.VSC.Models.Device.FoundationTypes.Concrete,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.FoundationTypes.Concrete.ToString()]));
            FoundationTypes.Add(new EnumListItem<FoundationTypes>(
                global::PRIRONOR.Certificates.VSC.Models.Device.FoundationTypes.Other,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.FoundationTypes.Other.ToString()]));
            FoundationTypes.Add(new EnumListItem<FoundationTypes>(
                global::PRIRONOR.Certificates.VSC.Models.Device.FoundationTypes.Rock,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.FoundationTypes.Rock.ToString()]));
            // Written as a conditional instead of an if, but the outcome matches the other lists:
            // a null capture occurs only when FoundationType was already null, so assigning null
            // changes nothing.
            FoundationType = currentFoundationType.HasValue
                                 ? FoundationTypes.FirstOrDefault(x => x.Value == currentFoundationType)
                                 : null;

            // Capture the trucks-per-day choice before its list is cleared, falling back to
            // Device.TrucksPerDay.
            var currentTrucksPerDay = TrucksPerDay != null ? TrucksPerDay.Value : CurrentCertificate.Device.TrucksPerDay;

            // TrucksPerDayOptions
            TrucksPerDayOptions.Clear();
            // Six options are added in the order Lessthanten, Between11And25, Between26And50,
            // Between51And99, Between100And149, Morethan150, each labeled through its member name.
            TrucksPerDayOptions.Add(new EnumListItem<TrucksPerDayOptions>(
                global::PRIRONOR.Certificates.VSC.Models.Device.TrucksPerDayOptions.Lessthanten,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.TrucksPerDayOptions.Lessthanten.ToString()]));
            TrucksPerDayOptions.Add(new EnumListItem<TrucksPerDayOptions>(
                global::PRIRONOR.Certificates.VSC.Models.Device.TrucksPerDayOptions.Between11And25,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.TrucksPerDayOptions.Between11And25.ToString()]));
            TrucksPerDayOptions.Add(new EnumListItem<TrucksPerDayOptions>(
                global::PRIRONOR.Certificates.VSC.Models.Device.TrucksPerDayOptions.Between26And50,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.TrucksPerDayOptions.Between26And50.ToString()]));
            TrucksPerDayOptions.Add(new EnumListItem<TrucksPerDayOptions>(
                global::PRIRONOR.Certificates.VSC.Models.Device.TrucksPerDayOptions.Between51And99,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.TrucksPerDayOptions.Between51And99.ToString()]));
            TrucksPerDayOptions.Add(new EnumListItem<TrucksPerDayOptions>(
                global::PRIRONOR.Certificates.VSC.Models.Device.TrucksPerDayOptions.Between100And149,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.TrucksPerDayOptions.Between100And149.ToString()]));
            TrucksPerDayOptions.Add(new EnumListItem<TrucksPerDayOptions>(
                global::PRIRONOR.Certificates.VSC.Models.Device.TrucksPerDayOptions.Morethan150,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.TrucksPerDayOptions.Morethan150.ToString()]));

            // Same conditional reselection as FoundationType; a captured Between26And50, for
            // example, selects the new Between26And50 item.
            TrucksPerDay = currentTrucksPerDay.HasValue ? TrucksPerDayOptions.FirstOrDefault(x => x.Value == currentTrucksPerDay) : null;

            // Capture the age-of-scale choice before its list is cleared, with the Device value as
            // fallback.
            var currenAgeOfScale = AgeOfScale != null ? AgeOfScale.Value : CurrentCertificate.Device.AgeOfScale;

            // ageOfScaleOptions
            AgeOfScaleOptions.Clear();
            // Four options are added in the order Lessthanoneyear, Betweenoneandfiveyears,
            // Betweenfiveandtenyears, Morethantenyears.
            AgeOfScaleOptions.Add(new EnumListItem<AgeOfScaleOptions>(
                global::PRIRONOR.Certificates.VSC.Models.Device.AgeOfScaleOptions.Lessthanoneyear,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.AgeOfScaleOptions.Lessthanoneyear.ToString()]));
            AgeOfScaleOptions.Add(new EnumListItem<AgeOfScaleOptions>(
                global::PRIRONOR.Certificates.VSC.Models.Device.AgeOfScaleOptions.Betweenoneandfiveyears,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.AgeOfScaleOptions.Betweenoneandfiveyears.ToString()]));
            AgeOfScaleOptions.Add(new EnumListItem<AgeOfScaleOptions>(
                global::PRIRONOR.Certificates.VSC.Models.Device.AgeOfScaleOptions.Betweenfiveandtenyears,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.AgeOfScaleOptions.Betweenfiveandtenyears.ToString()]));
            AgeOfScaleOptions.Add(new EnumListItem<AgeOfScaleOptions>(
                global::PRIRONOR.Certificates.VSC.Models.Device.AgeOfScaleOptions.Morethantenyears,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.AgeOfScaleOptions.Morethantenyears.ToString()]));

            // Conditional reselection as for the other two; a null capture assigns null to a
            // property that is already null.
            AgeOfScale = currenAgeOfScale.HasValue ? AgeOfScaleOptions.FirstOrDefault(x => x.Value == currenAgeOfScale) : null;

            // The temperature unit list is rebuilt last; its current choice is captured first,
            // with Device.ApproximateTemperatureUnitOfMeasure as fallback.
            var currentUom = ApproximateTemperatureUnitOfMeasure != null ? ApproximateTemperatureUnitOfMeasure.Value : CurrentCertificate.Device.ApproximateTemperatureUnitOfMeasure;

            // TemperatureUnitOfMeasures
            TemperatureUnitOfMeasures.Clear();
            // Celsius is added before Fahrenheit, each labeled through its enum member name.
            TemperatureUnitOfMeasures.Add(new EnumListItem<TemperatureUnitOfMeasures>(
                global::PRIRONOR.Certificates.VSC.Models.Device.TemperatureUnitOfMeasures.Celsius,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.TemperatureUnitOfMeasures.Celsius.ToString()]));
            TemperatureUnitOfMeasures.Add(new EnumListItem<TemperatureUnitOfMeasures>(
                global::PRIRONOR.Certificates.VSC.Models.Device.TemperatureUnitOfMeasures.Fahrenheit,
                Translations[global::PRIRONOR.Certificates.VSC.Models.Device.TemperatureUnitOfMeasures.Fahrenheit.ToString()]));

            // Reselect the temperature unit by value; with no captured unit the selection stays
            // null.
            if (currentUom.HasValue)
            {
                ApproximateTemperatureUnitOfMeasure = TemperatureUnitOfMeasures.FirstOrDefault(x => x.Value == currentUom);
            }
        }

        /// <summary>
        /// Runs the base save first, then copies every edited property back into
        /// CurrentCertificate.Device; the Specification is never written. Each selected list item
        /// becomes its enum value, and a missing selection becomes null.
        /// </summary>
        protected override void Save()
        {
            base.Save();

            CurrentCertificate.Device.PlatformSize = PlatformSize;
            // The cast to the nullable enum lets both branches of the conditional share one type
            // with null; a selected Meters item stores Meters, no selection stores null.
            CurrentCertificate.Device.PlatformUnitOfMeasure =
                PlatformUnitOfMeasure != null ? (PlatformUnitOfMeasures?)PlatformUnitOfMeasure.Value : null;
            CurrentCertificate.Device.DeckMaterial = DeckMaterial != null ? (DeckMaterials?)DeckMaterial.Value : null;
            CurrentCertificate.Device.CustomDeckMaterial = CustomDeckMaterial;
            CurrentCertificate.Device.ApproachMaterial =
                ApproachMaterial != null ? (ApproachMaterials?)ApproachMaterial.Value : null;
            CurrentCertificate.Device.CustomApproachMaterial = CustomApproachMaterial;
            CurrentCertificate.Device.FoundationType = FoundationType != null ? (FoundationTypes?)FoundationType.Value : null;
            // Location is written back here with the other fields even though it is loaded only in
            // InitializeViewModel.
            CurrentCertificate.Device.Location = Location;
            CurrentCertificate.Device.ScaleBlanksAt = ScaleBlanksAt;
            CurrentCertificate.Device.MinimumWeight = MinimumWeight;
            // Sealed and RfiEmiTests both come from the same Yes/No list but are stored into
            // separate Device fields.
            CurrentCertificate.Device.SealedOnArrival = Sealed != null ? (YesNoOptions?)Sealed.Value : null;
            CurrentCertificate.Device.TrucksPerDay = TrucksPerDay != null ? (TrucksPerDayOptions?)TrucksPerDay.Value : null;
            CurrentCertificate.Device.RfiEmiTests = RfiEmiTests != null ? (YesNoOptions?)RfiEmiTests.Value : null;
            // Weather flags are stored as plain booleans, so any number of them may be true at
            // once.
            CurrentCertificate.Device.Calm = Calm;
            CurrentCertificate.Device.Wind = Wind;
            CurrentCertificate.Device.Rain = Rain;
            CurrentCertificate.Device.Snow = Snow;
            CurrentCertificate.Device.Ice = Ice;
            CurrentCertificate.Device.Sunny = Sunny;
            // The temperature and its unit are saved independently, so a temperature can be stored
            // without a unit or a unit without a temperature.
            CurrentCertificate.Device.ApproximateTemperature = ApproximateTemperature;
            CurrentCertificate.Device.ApproximateTemperatureUnitOfMeasure = ApproximateTemperatureUnitOfMeasure != null
                                                                             ? (TemperatureUnitOfMeasures?)ApproximateTemperatureUnitOfMeasure.Value
                                                                             : null;
            // IsCanadaCertificate and IsMexicoCertificate are not saved; they are only derived
            // from the certificate type during initialization.
            CurrentCertificate.Device.AgeOfScale = AgeOfScale != null ? (AgeOfScaleOptions?)AgeOfScale.Value : null;
        }

        // Hack for updating the translations (bug with combo boxes)
        #region YesNo

        /// <summary>
        /// Gets or sets YesNoOptions.
        /// </summary>
        public ObservableCollection<EnumListItem<YesNoOptions>> YesNoOptions { get; set; }

        #endregion YesNo

        #region UnitOfMesaures

        /// <summary>
        /// Gets or sets PlatformUnitOfMeasures.
        /// </summary>
        public ObservableCollection<EnumListItem<PlatformUnitOfMeasures>> PlatformUnitOfMeasures { get; set; }

        #endregion UnitOfMesaures

        #region DeckMaterials

        /// <summary>
        /// Gets or sets DeckMaterials.
        /// </summary>
        public ObservableCollection<EnumListItem<DeckMaterials>> DeckMaterials { get; set; }

        #endregion DeckMaterials

        #region ApproachMaterials

        /// <summary>
        /// Gets or sets ApproachMaterials.
        /// </summary>
        public ObservableCollection<EnumListItem<ApproachMaterials>> ApproachMaterials { get; set; }

        #endregion ApproachMaterials

        #region FoundationTypes

        /// <summary>
        /// Gets or sets FoundationTypes.
        /// </summary>
        public ObservableCollection<EnumListItem<global::PRIRONOR.Certificates.VSC.Models.Device.FoundationTypes>> FoundationTypes { get; set; }

        #endregion FoundationTypes

        #region TrucksPerDay

        /// <summary>
        /// Gets or sets TrucksPerDayOptions.
        /// </summary>
        public ObservableCollection<EnumListItem<global::PRIRONOR.Certificates.VSC.Models.Device.TrucksPerDayOptions>> TrucksPerDayOptions { get; set; }

        #endregion TrucksPerDay

        #region TemperatureUnitOfMeasures

        /// <summary>
        /// Gets or sets TemperatureUnitOfMeasures.
        /// </summary>
        public ObservableCollection<EnumListItem<TemperatureUnitOfMeasures>> TemperatureUnitOfMeasures { get; set; }

        #endregion TemperatureUnitOfMeasures

        #region Age of scale

        /// <summary>
        /// Gets or sets AgeOfScaleOptions.
        /// </summary>
        public ObservableCollection<EnumListItem<global::PRIRONOR.Certificates.VSC.Models.Device.AgeOfScaleOptions>> AgeOfScaleOptions { get; set; }

        #endregion Age of scale

        #region Device details groupbox   

        /// <summary>
        /// Gets or sets PlatformSize.
        /// </summary>
        public string PlatformSize { get; set; } // Platform size

        /// <summary>
        /// Gets or sets PlatformUnitOfMeasures.
        /// </summary>
        public EnumListItem<PlatformUnitOfMeasures> PlatformUnitOfMeasure { get; set; } // Unit of measure

        /// <summary>
        /// Gets or sets DeckMaterial.
        /// </summary>
        public EnumListItem<global::PRIRONOR.Certificates.VSC.Models.Device.DeckMaterials> DeckMaterial { get; set; } // Deck material

        /// <summary>
        /// Gets or sets CustomDeckMaterial.
        /// </summary>
        public string CustomDeckMaterial { get; set; } // Custom deck material

        /// <summary>
        /// Gets or sets ApproachMaterial.
        /// </summary>
        public EnumListItem<global::PRIRONOR.Certificates.VSC.Models.Device.ApproachMaterials> ApproachMaterial { get; set; } // Approach material

        /// <summary>
        /// Gets or sets CustomApproachMaterial.
        /// </summary>
        public string CustomApproachMaterial { get; set; } // Custom approach material

        /// <summary>
        /// Gets or sets FoundationType.
        /// </summary>
        public EnumListItem<global::PRIRONOR.Certificates.VSC.Models.Device.FoundationTypes> FoundationType { get; set; } // Foundation Type

        #endregion Device details groupbox

        #region Facility and Cert info

        /// <summary>
        /// Gets or sets Location.
        /// </summary>
        public string Location { get; set; } // Location

        /// <summary>
        /// Gets or sets ScaleBlanksAt.
        /// </summary>
        public string ScaleBlanksAt { get; set; } // Scale blanks at

        /// <summary>
        /// Gets or sets MinimumWeight.
        /// </summary>
        public string MinimumWeight { get; set; } // Minimum weight

        /// <summary>
        /// Gets or sets Sealed.
        /// </summary>
        public EnumListItem<YesNoOptions> Sealed { get; set; }

        /// <summary>
        /// Gets or sets TrucksPerDay.
        /// </summary>
        public EnumListItem<global::PRIRONOR.Certificates.VSC.Models.Device.TrucksPerDayOptions> TrucksPerDay { get; set; } // Trucks per day

        /// <summary>
        /// Gets or sets AgeOfScale.
        /// </summary>
        public EnumListItem<global::PRIRONOR.Certificates.VSC.Models.Device.AgeOfScaleOptions> AgeOfScale { get; set; }

        /// <summary>
        /// Gets or sets RfiEmiTests.
        /// </summary>
        public EnumListItem<YesNoOptions> RfiEmiTests { get; set; }

        #endregion Facility and Cert info

        #region Environemental conditions & Approximate temperature

        /// <summary>
        /// Gets a value indicating whether environmental condition selected.
        /// </summary>
        internal bool EnvironmentalConditionSelected
        {
            // True when at least one of the six weather flags is set and false when none is; it is
            // computed on each read, so it always matches the current flags.
            get { return Calm || Wind || Rain || Snow || Ice || Sunny; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Calm.
        /// </summary>
        public bool Calm { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Wind.
        /// </summary>
        public bool Wind { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Rain.
        /// </summary>
        public bool Rain { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Snow.
        /// </summary>
        public bool Snow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Ice.
        /// </summary>
        public bool Ice { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Sunny.
        /// </summary>
        public bool Sunny { get; set; }

        /// <summary>
        /// Gets or sets ApproximateTemeprature.
        /// </summary>
        public int? ApproximateTemperature { get; set; }

        /// <summary>
        /// Gets or sets ApproximateTemperatureUnitOfMeasure.
        /// </summary>
        public EnumListItem<TemperatureUnitOfMeasures> ApproximateTemperatureUnitOfMeasure { get; set; }

        #endregion Environemental conditions & Approximate temperature

        /// <summary>
        /// Gets a value indicating whether is canada certificate.
        /// </summary>
        public bool IsCanadaCertificate { get; private set; }

        /// <summary>
        /// Gets a value indicating whether is mexico certificate.
        /// </summary>
        public bool IsMexicoCertificate { get; private set; }
    }
}
