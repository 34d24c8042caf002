/*
 * Lets the user view and edit the physical and site details of a scale device on a vehicle-scale
 * certificate, then writes the edits back to the certificate's Device. InitializeViewModel sets
 * the certificate-type flags, builds the translated drop-down lists, computes the MPE change
 * points and seeds the fields from the Specification when it is in use. Restore reloads the fields
 * from the Device, and Save copies them back, along with the change points. Drop-down selections
 * are EnumListItem instances that must belong to the current lists, so UpdateTranslationsLocal
 * rebuilds each list and reselects by enum value every time the Translations collection changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using NorreRo.Core;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.ALROLIA.Models.Specification;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.ALROLIA.Models;
using PRIRONOR.Certificates.ALROLIA.Processes;
using System.Collections.Specialized;

namespace NorreRo.AlroLia.ViewModels
{
    /// <summary>
    /// InitializeViewModel must run before Restore or Save, because those two read the option
    /// collections and MPEChangePoints that it creates.
    /// </summary>
    public class DeviceDetailsViewModel : AlroLiaBaseViewModel
    {
        #region members

        /// <summary>
        /// Kept as a list of pairs rather than a dictionary because each class key appears several
        /// times, once per factor. Within a class the factors are in ascending order, and
        /// GetTestPointsForMPEChanges relies on that: once a factor times the verification exceeds
        /// a range's capacity, every later factor does too. Keys are compared whole and
        /// case-insensitively, so "II" does not match entries for "IIII".
        /// </summary>
        private readonly List<KeyValuePair<string, int>> classToMPEFactorMapping = new List<KeyValuePair<string, int>>()
                                                                                   {
                                                                                   new KeyValuePair<string, int>("II", 5000),
                                                                                   new KeyValuePair<string, int>("II", 20000),
                                                                                   new KeyValuePair<string, int>("II", 50000),
                                                                                   new KeyValuePair<string, int>("II", 100000),
                                                                                   new KeyValuePair<string, int>("II", 200000),
                                                                                   new KeyValuePair<string, int>("III", 500),
                                                                                   new KeyValuePair<string, int>("III", 2000),
                                                                                   new KeyValuePair<string, int>("III", 10000),
                                                                                   new KeyValuePair<string, int>("IIII", 50),
                                                                                   new KeyValuePair<string, int>("IIII", 200),
                                                                                   new KeyValuePair<string, int>("IIII", 1000)
                                                                                   };

        #endregion

        #region CTOR

        /// <summary>
        /// The class that controls the logic and state of the Device Details scree.
        /// </summary>
        /// <param name="certificate">A reference to the certificate object because it contains the device information.</param>
        /// <param name="screenName">The name of the screen.</param>
        public DeviceDetailsViewModel(IOVscCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            // The header and footer view models get this instance so they can work with the screen
            // that owns them.
            Header = new OVsCertificateHeaderViewModel(this, screenName);
            Footer = new FooterViewModel(this);
        }

        #endregion

        #region properties
        

        /// <summary>
        /// Joins the values of the non-null change points in list order with "; ". For example,
        /// points 5000 and 20000 give "5000; 20000", with each double formatted by the current
        /// culture.
        /// </summary>
        public string MPEChangePointCombined
        {
            get { return string.Join("; ", MPEChangePoints.Where(y => y != null).Select(x => x.PointValue)); }
        }

        #endregion

        #region methods

        /// <summary>
        /// Creates all the necessary items that will be consumed by the UI.
        /// </summary>
        public override void InitializeViewModel()
        {
            // The base class is initialised first, because the steps below read CurrentCertificate
            // and Translations.
            base.InitializeViewModel();

            // The technician profile is read here only to seed No6B0 below.
            var technicianInfo = Proxy.Current.Get<ITechnicianInfo>();
            IsCanadaCertificate = CurrentCertificate.VehicleScaleCertificateType == VehicleScaleCertificateTypes.Canada;
            IsMexicoCertificate = CurrentCertificate.VehicleScaleCertificateType == VehicleScaleCertificateTypes.Mexico;
            IsOIMLCertificate = CurrentCertificate.VehicleScaleCertificateType == VehicleScaleCertificateTypes.OIML;

            // The collections are created empty here, and UpdateTranslationsLocal fills them a few
            // lines later. Every FirstOrDefault lookup below depends on that fill having already
            // happened.
            YesNoOptions = new ObservableCollection<EnumListItem<YesNoOptions>>();
            PlatformUnitOfMeasures = new ObservableCollection<EnumListItem<PlatformUnitOfMeasures>>();
            DeckMaterials = new ObservableCollection<EnumListItem<DeckMaterials>>();
            ApproachMaterials = new ObservableCollection<EnumListItem<ApproachMaterials>>();
            FoundationTypes = new ObservableCollection<EnumListItem<FoundationTypes>>();
            TrucksPerDayOptions = new ObservableCollection<EnumListItem<TrucksPerDayOptions>>();
            TemperatureUnitOfMeasures = new ObservableCollection<EnumListItem<TemperatureUnitOfMeasures>>();
            AgeOfScaleOptions = new ObservableCollection<EnumListItem<AgeOfScaleOptions>>();

            if (IsOIMLCertificate)
            {
                // The OIML minimum weight is defaulted only when the Device has no value yet, so a
                // stored value is never overwritten.
                if (CurrentCertificate.Device.MinimumWeightOIML == null)
                {
                    // The default is twenty times the verification value of the first range. For
                    // example, a verification of 10 gives 200.
                    MinimumWeightOIML = (double)(CurrentCertificate.Device.GetRange(RangeOption.First).Verification * 20d);
                }
            }
            // This starts from the technician's general approval value, and a non-null
            // Specification value can replace it below.
            No6B0 = technicianInfo.VsaGeneralCertApproval;

            // The lists are built once now, and the handler rebuilds them whenever the translation
            // set changes, for example after a language switch.
            UpdateTranslationsLocal();
            Translations.CollectionChanged += TranslationsCollectionChanged;

            // Location is set only here and saved in Save, and Restore does not reload it.
            Location = CurrentCertificate.Device.Location;

            // The change points are computed once, from the Device class and ranges as they are at
            // initialisation time.
            MPEChangePoints = new ObservableCollection<MPEChangePoint>(GetTestPointsForMPEChanges());

            // When the Specification is in use, its values seed the fields. Each enum value is
            // mapped to the matching list item, and a value with no matching item leaves the
            // selection null.
            if (CurrentCertificate.Specification.ShouldUse)
            {
                PlatformSize = CurrentCertificate.Specification.PlatformSize;
                PlatformUnitOfMeasure = PlatformUnitOfMeasures.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.PlatformUnitOfMeasure);
                ScaleBlanksAt = CurrentCertificate.Specification.ScaleBlanksAt;
                MinimumWeight = CurrentCertificate.Specification.MinimumWeight;
                Sealed = YesNoOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.SealedOnArrival);
                RfiEmiTests = YesNoOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.RfiEmiTests);
                ApproximateTemperatureUnitOfMeasure = TemperatureUnitOfMeasures.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.ApproximateTemperatureUnitOfMeasure);
                DeckMaterial = DeckMaterials.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.DeckMaterial);
                CustomDeckMaterial = CurrentCertificate.Specification.CustomDeckMaterial;
                ApproachMaterial = ApproachMaterials.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.ApproachMaterial);
                CustomApproachMaterial = CurrentCertificate.Specification.CustomApproachMaterial;
                FoundationType = FoundationTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.FoundationType);
                TrucksPerDay = TrucksPerDayOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.TrucksPerDay);
                AgeOfScale = AgeOfScaleOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Specification.AgeOfScale);
                AvailableStandardMasses = CurrentCertificate.Specification.AvailableStandardMasses;

                

                // A null Specification value leaves the technician's value in place.
                if (CurrentCertificate.Specification.No6B0 != null)
                {
                    No6B0 = CurrentCertificate.Specification.No6B0;
                }
                // The early return skips the temperature and platform-unit defaults below, so the
                // Specification values stay selected.
                return;
            }

            // Without a Specification, the defaults are Fahrenheit and Meters. These replace
            // whatever selections UpdateTranslationsLocal took from the Device.
            ApproximateTemperatureUnitOfMeasure = TemperatureUnitOfMeasures.FirstOrDefault(x => x.Value == PRIRONOR.Certificates.ALROLIA.Models.TemperatureUnitOfMeasures.Fahrenheit);
            PlatformUnitOfMeasure = PlatformUnitOfMeasures.FirstOrDefault(x => x.Value == PRIRONOR.Certificates.ALROLIA.Models.PlatformUnitOfMeasures.Meters);
        }

        /// <summary>
        /// Restores the UI to that last save event or initial values upon the invocation of this method.
        /// </summary>
        /// <param name="option"></param>
        public override void Restore(Options option)
        {
            // Each selection is matched by enum value against the current list items, so the lists
            // must already have been built by InitializeViewModel.
            base.Restore(option);

            PlatformSize = CurrentCertificate.Device.PlatformSize;
            PlatformUnitOfMeasure = PlatformUnitOfMeasures.FirstOrDefault(x => x.Value == CurrentCertificate.Device.PlatformUnitOfMeasure);
            ScaleBlanksAt = CurrentCertificate.Device.ScaleBlanksAt;
            MinimumWeight = CurrentCertificate.Device.MinimumWeight;
            Sealed = YesNoOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Device.SealedOnArrival);
            RfiEmiTests = YesNoOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Device.RfiEmiTests);
            ApproximateTemperatureUnitOfMeasure = TemperatureUnitOfMeasures.FirstOrDefault(x => x.Value == CurrentCertificate.Device.ApproximateTemperatureUnitOfMeasure);
            DeckMaterial = DeckMaterials.FirstOrDefault(x => x.Value == CurrentCertificate.Device.DeckMaterial);
            CustomDeckMaterial = CurrentCertificate.Device.CustomDeckMaterial;
            ApproachMaterial = ApproachMaterials.FirstOrDefault(x => x.Value == CurrentCertificate.Device.ApproachMaterial);
            CustomApproachMaterial = CurrentCertificate.Device.CustomApproachMaterial;
            FoundationType = FoundationTypes.FirstOrDefault(x => x.Value == CurrentCertificate.Device.FoundationType);
            TrucksPerDay = TrucksPerDayOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Device.TrucksPerDay);
            AgeOfScale = AgeOfScaleOptions.FirstOrDefault(x => x.Value == CurrentCertificate.Device.AgeOfScale);
            Calm = CurrentCertificate.Device.Calm;
            Wind = CurrentCertificate.Device.Wind;
            Rain = CurrentCertificate.Device.Rain;
            Snow = CurrentCertificate.Device.Snow;
            Ice = CurrentCertificate.Device.Ice;
            Sunny = CurrentCertificate.Device.Sunny;
            ApproximateTemperature = CurrentCertificate.Device.ApproximateTemperature;
            // This second assignment of the temperature unit is the one that takes effect, and it
            // yields null outright when the Device has no unit.
            ApproximateTemperatureUnitOfMeasure = CurrentCertificate.Device.ApproximateTemperatureUnitOfMeasure != null ? TemperatureUnitOfMeasures.FirstOrDefault(x => x.Value == CurrentCertificate.Device.ApproximateTemperatureUnitOfMeasure) : null;
            // No6B0 comes straight from the Device here, without the technician or Specification
            // fallback that InitializeViewModel uses.
            No6B0 = CurrentCertificate.Device.No6B0;
            AvailableStandardMasses = CurrentCertificate.Device.AvailableStandardMasses;
            MinimumWeightOIML = CurrentCertificate.Device.MinimumWeightOIML;
            
        }

        /// <summary>
        /// Used in support of the MessageService-Message pattern.
        /// </summary>
        public override void UpdateParentErrors()
        {

            // This screen has no child view models, so there are no errors to pass to a parent.
            return;
        }

        /// <summary>
        /// Used in support fo the MessageSservice-Message pattern.
        /// </summary>
        public override void UpdateParentMessages()
        {
            // Likewise, there are no messages to pass upward.
            return;
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            // An empty sequence rather than null, so callers can enumerate the result directly.
            return Enumerable.Empty<Message>();
        }

        private void TranslationsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {

            // A rebuild after any change to Translations replaces every option item with a newly
            // translated one and keeps the current selections.
            UpdateTranslationsLocal();

            

        }

        /// <summary>
        /// Builds the change points for each range by multiplying the range's verification value by
        /// each factor mapped to the device class. It keeps a product only when it does not exceed
        /// the range's capacity and lies above the previous range's capacity plus this range's
        /// readability. On a multi-range device, the first range's capacity is also added as a
        /// point. Labels are numbered in the order points are added.
        /// </summary>
        private IEnumerable<MPEChangePoint> GetTestPointsForMPEChanges()
        {
            // An unknown class, or a null Class, yields no points at all, not even the first-range
            // capacity point added further down.
            if (classToMPEFactorMapping.Count(x => x.Key.Equals(CurrentCertificate.Device.Class, StringComparison.InvariantCultureIgnoreCase)) == 0)
            {
                return new List<MPEChangePoint>();
            }

            var result = new List<MPEChangePoint>();
            // For a class III device with one range (verification 10, capacity 60000, no previous
            // range), the products are 5000, 20000 and 100000. The first two are added, and 100000
            // is skipped because it exceeds the capacity.
            foreach (var range in CurrentCertificate.Device.Ranges)
            {
                foreach (var testPoint in classToMPEFactorMapping.Where(x => x.Key.Equals(CurrentCertificate.Device.Class, StringComparison.InvariantCultureIgnoreCase)))
                {
                    // A null verification is treated as 0, which makes every product 0.
                    var fiveOrFiveHundred = (double)(range.Verification ?? (NumberDisplay)0d) * testPoint.Value;
                    if (fiveOrFiveHundred > (double)range.MaxCapacity)
                    {
                        // Only range number 1 on a device with more than one range adds its
                        // capacity as a point and then stops. On every other range, a product over
                        // capacity is simply skipped.
                        if (CurrentCertificate.Device.Ranges.Count <= 1 || range.Number != 1)
                        {
                            continue;
                        }
                        // Two ranges of class III, where range 1 has verification 10 and capacity
                        // 30000: range 1 adds 5000 and 20000, then hits 100000 > 30000 and adds
                        // 30000 as "point 3".
                        result.Add(new MPEChangePoint() { PointLabel = string.Format(Translations["MPEChangePoint"], result.Count + 1), PointValue = (double)range.MaxCapacity });
                        break;
                    }
                    // Continuing that case, with range 2 at verification 20 and readability 20:
                    // 10000 is not above 30000 + 20, so it is dropped, while 40000 is kept. A
                    // first range, with no Previous, accepts any product within its capacity.
                    if ((range.Previous == null || (double)range.Previous.MaxCapacity + (double)range.Readability < fiveOrFiveHundred))
                    {
                        result.Add(new MPEChangePoint() { PointLabel = string.Format(Translations["MPEChangePoint"], result.Count + 1), PointValue = fiveOrFiveHundred });
                    }
                }
            }

            // The first range's capacity is added only if no point already equals it exactly. In
            // the two-range example, 30000 is already present, so nothing is added.
            if (CurrentCertificate.Device.Ranges.Count > 1 && result.FirstOrDefault(y => y.PointValue == (double)CurrentCertificate.Device.GetRange(RangeOption.First).MaxCapacity) == null)
            {
                result.Add(new MPEChangePoint() { PointLabel = string.Format(Translations["MPEChangePoint"], result.Count + 1), PointValue = (double)CurrentCertificate.Device.GetRange(RangeOption.First).MaxCapacity });
            }

            // Distinct relies on MPEChangePoint's own equality, so whether equal values are merged
            // depends on that type.
            return result.Distinct();
        }

        /// <summary>
        /// Rebuilds every option list from the current translations. Before clearing each list, it
        /// captures the selected enum value, or the Device value when nothing is selected yet, and
        /// afterwards it reselects the new item carrying that value. Without the reselection, the
        /// selection would point at an item that is no longer in the list.
        /// </summary>
        private void UpdateTranslationsLocal()
        {

            // This runs again on every rebuild, not only at initialisation.
            AddInfo("CanTypeIntoDropDownTip");


            // On the first call the selections are still null, so the Device values decide what is
            // selected initially.
            var currentSealed = Sealed != null ? Sealed.Value : CurrentCertificate.Device.SealedOnArrival;
            var currentRfi = RfiEmiTests != null ? RfiEmiTests.Value : CurrentCertificate.Device.RfiEmiTests;
            // The Yes and No labels are looked up by the enum member's name in Translations.
            YesNoOptions.Clear();
            YesNoOptions.Add(new EnumListItem<YesNoOptions>(PRIRONOR.Certificates.ALROLIA.Models.YesNoOptions.Yes, Translations[PRIRONOR.Certificates.ALROLIA.Models.YesNoOptions.Yes.ToString()]));
            YesNoOptions.Add(new EnumListItem<YesNoOptions>(PRIRONOR.Certificates.ALROLIA.Models.YesNoOptions.No, Translations[PRIRONOR.Certificates.ALROLIA.Models.YesNoOptions.No.ToString()]));
            if (currentSealed != null)
            {
                Sealed = YesNoOptions.FirstOrDefault(x => x.Value == currentSealed.Value);
            }

            if (currentRfi != null)
            {
                RfiEmiTests = YesNoOptions.FirstOrDefault(x => x.Value == currentRfi.Value);
            }

            // The platform units use the literal keys "Feet", "Meters" and "Yards" as translation
            // keys rather than the enum names.
            var currentPlatformUnitOfMeasure = PlatformUnitOfMeasure != null ? PlatformUnitOfMeasure.Value : CurrentCertificate.Device.PlatformUnitOfMeasure;
            PlatformUnitOfMeasures.Clear();
            PlatformUnitOfMeasures.Add(new EnumListItem<PlatformUnitOfMeasures>(PRIRONOR.Certificates.ALROLIA.Models.PlatformUnitOfMeasures.Feet, Translations["Feet"]));
            PlatformUnitOfMeasures.Add(new EnumListItem<PlatformUnitOfMeasures>(PRIRONOR.Certificates.ALROLIA.Models.PlatformUnitOfMeasures.Meters, Translations["Meters"]));
            PlatformUnitOfMeasures.Add(new EnumListItem<PlatformUnitOfMeasures>(PRIRONOR.Certificates.ALROLIA.Models.PlatformUnitOfMeasures.Yards, Translations["Yards"]));
            if (currentPlatformUnitOfMeasure != null)
            {
                PlatformUnitOfMeasure = PlatformUnitOfMeasures.FirstOrDefault(x => x.Value == currentPlatformUnitOfMeasure);
            }

            var currentDeckMaterial = DeckMaterial != null ? DeckMaterial.Value : CurrentCertificate.Device.DeckMaterial;
            DeckMaterials.Clear();
            DeckMaterials.Add(new EnumListItem<DeckMaterials>(PRIRONOR.Certificates.ALROLIA.Models.DeckMaterials.Steel, Translations[PRIRONOR.Certificates.ALROLIA.Models.DeckMaterials.Steel.ToString()]));
            DeckMaterials.Add(new EnumListItem<DeckMaterials>(PRIRONOR.Certificates.ALROLIA.Models.DeckMaterials.Concrete, Translations[PRIRONOR.Certificates.ALROLIA.Models.DeckMaterials.Concrete.ToString()]));
            DeckMaterials.Add(new EnumListItem<DeckMaterials>(PRIRONOR.Certificates.ALROLIA.Models.DeckMaterials.Wooden, Translations[PRIRONOR.Certificates.ALROLIA.Models.DeckMaterials.Wooden.ToString()]));
            if (currentDeckMaterial != null)
            {
                DeckMaterial = DeckMaterials.FirstOrDefault(x => x.Value == currentDeckMaterial);
            }

            var currentApproachMaterial = ApproachMaterial != null ? ApproachMaterial.Value : CurrentCertificate.Device.ApproachMaterial;
            ApproachMaterials.Clear();
            ApproachMaterials.Add(new EnumListItem<ApproachMaterials>(PRIRONOR.Certificates.ALROLIA.Models.ApproachMaterials.Asphalt, Translations[PRIRONOR.Certificates.ALROLIA.Models.ApproachMaterials.Asphalt.ToString()]));
            ApproachMaterials.Add(new EnumListItem<ApproachMaterials>(PRIRONOR.Certificates.ALROLIA.Models.ApproachMaterials.Concrete, Translations[PRIRONOR.Certificates.ALROLIA.Models.ApproachMaterials.Concrete.ToString()]));
            ApproachMaterials.Add(new EnumListItem<ApproachMaterials>(PRIRONOR.Certificates.ALROLIA.Models.ApproachMaterials.Dirt, Translations[PRIRONOR.Certificates.ALROLIA.Models.ApproachMaterials.Dirt.ToString()]));
            if (currentApproachMaterial != null)
            {
                ApproachMaterial = ApproachMaterials.FirstOrDefault(x => x.Value == currentApproachMaterial);
            }

            var currentFoundationType = FoundationType != null ? FoundationType.Value : CurrentCertificate.Device.FoundationType;
            FoundationTypes.Clear();
            FoundationTypes.Add(new EnumListItem<FoundationTypes>(PRIRONOR.Certificates.ALROLIA.Models.FoundationTypes.Concrete, Translations[PRIRONOR.Certificates.ALROLIA.Models.FoundationTypes.Concrete.ToString()]));
            FoundationTypes.Add(new EnumListItem<FoundationTypes>(PRIRONOR.Certificates.ALROLIA.Models.FoundationTypes.Tress, Translations[PRIRONOR.Certificates.ALROLIA.Models.FoundationTypes.Tress.ToString()]));
            FoundationTypes.Add(new EnumListItem<FoundationTypes>(PRIRONOR.Certificates.ALROLIA.Models.FoundationTypes.Earth, Translations[PRIRONOR.Certificates.ALROLIA.Models.FoundationTypes.Earth.ToString()]));
            // Foundation type, trucks per day and age of scale are set to null explicitly when no
            // value is captured. The other lists leave the selection untouched in that case, which
            // is null anyway because the captured value was null.
            FoundationType = currentFoundationType != null ? FoundationTypes.FirstOrDefault(x => x.Value == currentFoundationType) : null;

            var currentTrucksPerDay = TrucksPerDay != null ? TrucksPerDay.Value : CurrentCertificate.Device.TrucksPerDay;
            TrucksPerDayOptions.Clear();
            TrucksPerDayOptions.Add(new EnumListItem<TrucksPerDayOptions>(PRIRONOR.Certificates.ALROLIA.Models.TrucksPerDayOptions.LessThan50, Translations[PRIRONOR.Certificates.ALROLIA.Models.TrucksPerDayOptions.LessThan50.ToString()]));
            TrucksPerDayOptions.Add(new EnumListItem<TrucksPerDayOptions>(PRIRONOR.Certificates.ALROLIA.Models.TrucksPerDayOptions._100, Translations[PRIRONOR.Certificates.ALROLIA.Models.TrucksPerDayOptions._100.ToString()]));
            TrucksPerDayOptions.Add(new EnumListItem<TrucksPerDayOptions>(PRIRONOR.Certificates.ALROLIA.Models.TrucksPerDayOptions._250, Translations[PRIRONOR.Certificates.ALROLIA.Models.TrucksPerDayOptions._250.ToString()]));
            TrucksPerDayOptions.Add(new EnumListItem<TrucksPerDayOptions>(PRIRONOR.Certificates.ALROLIA.Models.TrucksPerDayOptions._500, Translations[PRIRONOR.Certificates.ALROLIA.Models.TrucksPerDayOptions._500.ToString()]));
            TrucksPerDayOptions.Add(new EnumListItem<TrucksPerDayOptions>(PRIRONOR.Certificates.ALROLIA.Models.TrucksPerDayOptions._1000, Translations[PRIRONOR.Certificates.ALROLIA.Models.TrucksPerDayOptions._1000.ToString()]));
            TrucksPerDayOptions.Add(new EnumListItem<TrucksPerDayOptions>(PRIRONOR.Certificates.ALROLIA.Models.TrucksPerDayOptions.GreaterThan1000, Translations[PRIRONOR.Certificates.ALROLIA.Models.TrucksPerDayOptions.GreaterThan1000.ToString()]));

            TrucksPerDay = currentTrucksPerDay != null ? TrucksPerDayOptions.FirstOrDefault(x => x.Value == currentTrucksPerDay) : null;



            var currenAgeOfScale = AgeOfScale != null ? AgeOfScale.Value : CurrentCertificate.Device.AgeOfScale;
            AgeOfScaleOptions.Clear();
            AgeOfScaleOptions.Add(new EnumListItem<AgeOfScaleOptions>(PRIRONOR.Certificates.ALROLIA.Models.AgeOfScaleOptions.LessThanOneYear, Translations[PRIRONOR.Certificates.ALROLIA.Models.AgeOfScaleOptions.LessThanOneYear.ToString()]));
            AgeOfScaleOptions.Add(new EnumListItem<AgeOfScaleOptions>(PRIRONOR.Certificates.ALROLIA.Models.AgeOfScaleOptions.OneYear, Translations[PRIRONOR.Certificates.ALROLIA.Models.AgeOfScaleOptions.OneYear.ToString()]));
            AgeOfScaleOptions.Add(new EnumListItem<AgeOfScaleOptions>(PRIRONOR.Certificates.ALROLIA.Models.AgeOfScaleOptions.TwoThreeYears, Translations[PRIRONOR.Certificates.ALROLIA.Models.AgeOfScaleOptions.TwoThreeYears.ToString()]));
            AgeOfScaleOptions.Add(new EnumListItem<AgeOfScaleOptions>(PRIRONOR.Certificates.ALROLIA.Models.AgeOfScaleOptions.MoreThanThreeYears, Translations[PRIRONOR.Certificates.ALROLIA.Models.AgeOfScaleOptions.MoreThanThreeYears.ToString()]));

            AgeOfScale = currenAgeOfScale != null ? AgeOfScaleOptions.FirstOrDefault(x => x.Value == currenAgeOfScale) : null;


            // The temperature unit follows the same capture, clear, refill and reselect sequence,
            // with Fahrenheit listed first.
            var currentUom = ApproximateTemperatureUnitOfMeasure != null ? ApproximateTemperatureUnitOfMeasure.Value : CurrentCertificate.Device.ApproximateTemperatureUnitOfMeasure;
            TemperatureUnitOfMeasures.Clear();
            TemperatureUnitOfMeasures.Add(new EnumListItem<TemperatureUnitOfMeasures>(PRIRONOR.Certificates.ALROLIA.Models.TemperatureUnitOfMeasures.Fahrenheit, Translations[PRIRONOR.Certificates.ALROLIA.Models.TemperatureUnitOfMeasures.Fahrenheit.ToString()]));
            TemperatureUnitOfMeasures.Add(new EnumListItem<TemperatureUnitOfMeasures>(PRIRONOR.Certificates.ALROLIA.Models.TemperatureUnitOfMeasures.Celsius, Translations[PRIRONOR.Certificates.ALROLIA.Models.TemperatureUnitOfMeasures.Celsius.ToString()]));

            if (currentUom != null)
            {
                ApproximateTemperatureUnitOfMeasure = TemperatureUnitOfMeasures.FirstOrDefault(x => x.Value == currentUom);
            }


        }

        protected override void Save()
        {

            // The base class saves first, and then the device fields are written from this screen.
            base.Save();

            CurrentCertificate.Device.PlatformSize = PlatformSize;
            // Each selected list item is unwrapped to its enum value, and an empty selection is
            // stored as null.
            CurrentCertificate.Device.PlatformUnitOfMeasure = PlatformUnitOfMeasure == null ? null : PlatformUnitOfMeasure.Value;
            CurrentCertificate.Device.DeckMaterial = DeckMaterial == null ? null : DeckMaterial.Value;
            CurrentCertificate.Device.CustomDeckMaterial = CustomDeckMaterial;
            CurrentCertificate.Device.ApproachMaterial = ApproachMaterial == null ? null : ApproachMaterial.Value;
            CurrentCertificate.Device.CustomApproachMaterial = CustomApproachMaterial;
            CurrentCertificate.Device.FoundationType = FoundationType == null ? null : FoundationType.Value;
            CurrentCertificate.Device.Location = Location;
            CurrentCertificate.Device.ScaleBlanksAt = ScaleBlanksAt;
            CurrentCertificate.Device.MinimumWeight = MinimumWeight;
            CurrentCertificate.Device.SealedOnArrival = Sealed == null ? null : Sealed.Value;
            CurrentCertificate.Device.TrucksPerDay = TrucksPerDay == null ? null : TrucksPerDay.Value;
            CurrentCertificate.Device.RfiEmiTests = RfiEmiTests == null ? null : RfiEmiTests.Value;
            CurrentCertificate.Device.Calm = Calm;
            CurrentCertificate.Device.Wind = Wind;
            CurrentCertificate.Device.Rain = Rain;
            CurrentCertificate.Device.Snow = Snow;
            CurrentCertificate.Device.Ice = Ice;
            CurrentCertificate.Device.Sunny = Sunny;
            CurrentCertificate.Device.ApproximateTemperature = ApproximateTemperature;
            CurrentCertificate.Device.ApproximateTemperatureUnitOfMeasure = ApproximateTemperatureUnitOfMeasure == null ? null : ApproximateTemperatureUnitOfMeasure.Value;
            CurrentCertificate.Device.AgeOfScale = AgeOfScale == null ? null : AgeOfScale.Value;
            // Writes go to the Device only; the Specification values that may have seeded this
            // screen are left unchanged.
            CurrentCertificate.Device.AvailableStandardMasses = AvailableStandardMasses;
            CurrentCertificate.Device.No6B0 = No6B0;
            CurrentCertificate.Device.MinimumWeightOIML = MinimumWeightOIML;
            // The certificate receives a copied list of the change points, not the observable
            // collection that the view binds to.
            CurrentCertificate.MPEChangePoints = MPEChangePoints.ToList();
        }

        #endregion

        #region properties view-binded

        /// <summary>
        /// The option lists are rebuilt in place by UpdateTranslationsLocal. The selection
        /// properties below must hold items taken from these lists, so they are always assigned
        /// through a lookup by value.
        /// </summary>
        public ObservableCollection<EnumListItem<YesNoOptions>> YesNoOptions { get; set; }

        public ObservableCollection<EnumListItem<PlatformUnitOfMeasures>> PlatformUnitOfMeasures { get; set; }

        public ObservableCollection<EnumListItem<DeckMaterials>> DeckMaterials { get; set; }

        public ObservableCollection<EnumListItem<ApproachMaterials>> ApproachMaterials { get; set; }

        public ObservableCollection<EnumListItem<FoundationTypes>> FoundationTypes { get; set; }

        public ObservableCollection<EnumListItem<TrucksPerDayOptions>> TrucksPerDayOptions { get; set; }

        public ObservableCollection<EnumListItem<TemperatureUnitOfMeasures>> TemperatureUnitOfMeasures { get; set; }

        public ObservableCollection<EnumListItem<AgeOfScaleOptions>> AgeOfScaleOptions { get; set; }

        /// <summary>
        /// Filled once by InitializeViewModel from GetTestPointsForMPEChanges, and copied to the
        /// certificate in Save.
        /// </summary>
        public ObservableCollection<MPEChangePoint> MPEChangePoints { get; set; }

        public string PlatformSize { get; set; }

        public EnumListItem<PlatformUnitOfMeasures> PlatformUnitOfMeasure { get; set; }

        public EnumListItem<DeckMaterials> DeckMaterial { get; set; }

        public string CustomDeckMaterial { get; set; }

        public EnumListItem<ApproachMaterials> ApproachMaterial { get; set; }

        public string CustomApproachMaterial { get; set; }

        public EnumListItem<FoundationTypes> FoundationType { get; set; }

        public string Location { get; set; }

        public string ScaleBlanksAt { get; set; }

        public string MinimumWeight { get; set; }

        /// <summary>
        /// This holds the selection for the "sealed on arrival" question, which is stored as
        /// Device.SealedOnArrival.
        /// </summary>
        public EnumListItem<YesNoOptions> Sealed { get; set; }

        public EnumListItem<TrucksPerDayOptions> TrucksPerDay { get; set; }

        public EnumListItem<AgeOfScaleOptions> AgeOfScale { get; set; }

        public EnumListItem<YesNoOptions> RfiEmiTests { get; set; }

        /// <summary>
        /// Seeded from the technician profile, then possibly from the Specification, and reloaded
        /// from the Device by Restore.
        /// </summary>
        public string No6B0 { get; set; }

        public string AvailableStandardMasses { get; set; }
        /// <summary>
        /// Null until set. InitializeViewModel defaults it only for OIML certificates whose Device
        /// has no value.
        /// </summary>
        public double? MinimumWeightOIML { get; set; }
        #endregion

        #region properties-not-view-bound
        /// <summary>
        /// True when at least one of the six weather flags is set, and false when none are.
        /// </summary>
        internal bool EnvironmentalConditionSelected
        {
            get { return Calm || Wind || Rain || Snow || Ice || Sunny; }
        }

        public bool Calm { get; set; }

        public bool Wind { get; set; }

        public bool Rain { get; set; }

        public bool Snow { get; set; }

        public bool Ice { get; set; }

        public bool Sunny { get; set; }

        /// <summary>
        /// A whole-number temperature, read in the unit held by
        /// ApproximateTemperatureUnitOfMeasure.
        /// </summary>
        public int? ApproximateTemperature { get; set; }

        public EnumListItem<TemperatureUnitOfMeasures> ApproximateTemperatureUnitOfMeasure { get; set; }
        #endregion

        #region readonlyproperties
        /// <summary>
        /// These flags are set once in InitializeViewModel from the certificate type, so at most
        /// one of them is true.
        /// </summary>
        public bool IsCanadaCertificate { get; private set; }

        public bool IsMexicoCertificate { get; private set; }

        public bool IsOIMLCertificate { get; private set; }

        /// <summary>
        /// True for Canada or OIML certificates, and false for Mexico and for any other type.
        /// </summary>
        public bool IsCanadaOrOIMLCertificate { get { return IsCanadaCertificate || IsOIMLCertificate; } }
        #endregion
    }
}
