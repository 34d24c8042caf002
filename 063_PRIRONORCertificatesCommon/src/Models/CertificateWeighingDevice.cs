/*
 * Builds the weighing part of a certificate device from a device's weighing configuration and
 * answers range lookups for a given load. The constructor turns up to four capacity, readability
 * and verification triples into Range objects, sorts them by capacity and numbers them from 1. It
 * then copies optional eccentricity, linearity, repeatability, sensitivity and temperature
 * settings from a matching model configuration fetched through IArmService. All lookup methods
 * first pass Ranges through the overridable FilterRange. MultiRange instruments add tare to the
 * load before lookup, and the Boundary variants move to the next range when the load sits exactly
 * on a capacity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using CommonServiceLocator;

namespace PRIRONOR.Certificates.Common.Models
{
    /// <summary>
    /// Weighing instrument providing accurate methods for returning ranges 
    /// and group objects containing values, verifications, and readabilities.
    /// Class: Identifies device classification: I, II, III, IIII etc.
    /// </summary>
    [Serializable]
    public abstract class CertificateWeighingDevice : CertificateDevice, ICertificateWeighingDevice
    {
        #region CONSTANTS

        /// <summary>
        /// Device class codes; the constructor copies Class unchanged from the configuration and
        /// does not check it against these.
        /// </summary>
        public const string ClassDeviceI = "I";
        public const string ClassDeviceII = "II";
        public const string ClassDeviceIII = "III";
        public const string ClassDeviceIIIL = "IIIL";
        public const string ClassDeviceIIIHD = "IIIHD";
        public const string ClassDeviceIIII = "IIII";
        public const string NotAvailable = "N/A";

        #endregion

        #region Fields

        /// <summary>
        /// Backing store for Ranges; every assignment through the property also links each range
        /// back to this device.
        /// </summary>
        private FilteredList<Range> _ranges;

        #endregion

        #region Constructors

        //default constructor for serializing
        protected CertificateWeighingDevice()
        {

        }

        /// <summary>
        /// Implements CertificateWeighingDevice
        /// </summary>
        /// <param name="device">A fully populated TD device instance.</param>
        protected CertificateWeighingDevice(Device device)
            : base(device)
        {
            // A device without weighing configuration cannot be modelled, so construction stops
            // here with a plain Exception carrying the message key.
            var config = device.DeviceConfigurationWeighingData ?? throw new Exception("IncorrectWeighingDeviceSetup");
            // Capacity1 is always read, and GetRange calls cap.Value, so a null Capacity1 throws
            // here; the collection initializer adds the first range through Add.
            Ranges = new FilteredList<Range>(FilterRange) {GetRange(config.Capacity1, config.D1, config.E1)};
            if (config.Capacity2 != null)
            {
                // A missing D2 becomes readability 0 through GetValueOrDefault, while E2 may stay
                // null as the verification.
                Ranges.Add(GetRange(config.Capacity2, config.D2.GetValueOrDefault(), config.E2));
            }
            if (config.Capacity3 != null)
            {
                Ranges.Add(GetRange(config.Capacity3, config.D3.GetValueOrDefault(), config.E3));
            }
            if (config.Capacity4 != null)
            {
                Ranges.Add(GetRange(config.Capacity4, config.D4.GetValueOrDefault(), config.E4));
            }

            // Rebuilds the list ordered by capacity so list order matches capacity order;
            // assigning through the property runs SetDevice on each range again, and Ranges.Last()
            // in the lookups relies on this order.
            Ranges = new FilteredList<Range>(Ranges.OrderBy(x => x.MaxCapacity.ActualValue), FilterRange);
            // Numbers follow the sorted order, e.g. capacities 220, 60, 120 become 60 as 1, 120 as
            // 2 and 220 as 3; GetMaxCapacity(int) and GetMinLoad look ranges up by these numbers.
            for (int i = 0; i < Ranges.Count; i++)
            {
                Ranges[i].Number = i + 1;
            }
            // UnitOfMeasure has to be set before GetModelConfiguration below, which matches model
            // configurations on it.
            UnitOfMeasure = config.UnitOfMeasure;
            Class = config.Class;

            // Any code other than SR, MI or MR leaves InstrumentType at its current value.
            switch (config.InstrumentType)
            {
                case ("SR"):
                    InstrumentType = RangeType.SingleRange;
                    break;
                case ("MI"):
                    InstrumentType = RangeType.MultiInterval;
                    break;
                case ("MR"):
                    InstrumentType = RangeType.MultiRange;
                    break;

            }
            // The declared count is kept for the consistency check at the end of the constructor.
            NumberOfRanges = config.Ranges;

            // This performs a service call for every construction; a null result leaves all
            // optional settings null, so IsGodot is then false.
            var modelConfiguration = GetModelConfiguration(config);

            // Each settings block is created only when the model configuration carries it, so
            // every settings property may stay null.
            if (modelConfiguration != null)
            {
                var ece = modelConfiguration.Eccentricity;
                if (ece != null)
                {
                    EccentricitySettings = new EccentricitySettings
                    {
                        PlatterShape = ece.PlatterShape,
                        ReferenceWeight = (double)ece.ReferenceWeight,
                        Tolerance = (double)ece.Tolerance
                    };
                }

                var lin = modelConfiguration.Linearity;
                if (lin != null)
                {
                    LinearitySettings = new LinearitySettings
                    {
                        ReferenceWeight = (double)lin.ReferenceWeight,
                        Tolerance = (double)lin.Tolerance,
                        MaxCap = (double)lin.MaxCap,
                        Incerement = (double)lin.Increment,
                        Absolute = lin.Absolute
                    };
                }

                var rep = modelConfiguration.Repeatability;
                if (rep != null)
                {
                    RepeatabilitySettings = new RepeatabilitySettings
                    {
                        ReferenceWeight = (double)rep.ReferenceWeight,
                        Tolerance = (double)rep.Tolerance,
                        Points = rep.Points
                    };
                }

                var sens = modelConfiguration.Sensitivity;
                if (sens != null)
                {
                    SensitivitySettings = new SensitivitySettings
                    {
                        ReferenceWeight = (double)sens.ReferenceWeight,
                        Tolerance = (double)sens.Tolerance,
                        WeightClass = sens.WeightClass,
                        SensitivityDrift = (double)sens.SensitivityDrift,
                        SensitivityDriftUnitOfMeasure = sens.SensitivityDriftUnitOfMeasure
                    };
                }

                // Temperature steps are copied in the order the model configuration returns them;
                // the Order value is kept but not used for sorting here.
                var temp = modelConfiguration.TemperatureList;
                if (temp != null)
                {
                    Temperatures = temp.Select(x => new TemperatureSettings
                    {
                        Order = x.Order,
                        TimeInterval = x.TimeInterval,
                        TargetTemp = x.TargetTemp,
                        ToleranceAbove = x.ToleranceAbove,
                        ToleranceBelow = x.ToleranceBelow,
                        UnitOfMeasure = x.UnitOfMeasure
                    }).ToList();
                }

                var tempTolerance = modelConfiguration.TemperatureTolerance;
                // Shared with Initialize, which fetches the same settings again when they are
                // missing.
                AssignTemperatureToleranceSettings(tempTolerance);

            }

            // Runs last, so a count mismatch still throws after the model configuration lookup;
            // e.g. config.Ranges 3 with only Capacity1 and Capacity2 set fails here.
            if (Ranges.Count != NumberOfRanges)
            {
                throw new Exception("IncorrectWeighingDeviceSetup");
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Derived from UnitOfMeasure on each read, so it is left out of XML and never stored.
        /// </summary>
        [XmlIgnore]
        public WeightSystem WeightSystem
        {
            get
            {
                // An empty unit throws instead of defaulting to metric.
                if (string.IsNullOrWhiteSpace(UnitOfMeasure))
                {
                    throw new ArgumentException("UnitOfMeasure cannot be empty");
                }
                // Any unit the converter reports as imperial maps to Avoirdupois; every other
                // non-empty unit counts as metric.
                if (UnitConversionInstance.WeightConverter.IsImperial(UnitOfMeasure))
                {
                    return WeightSystem.Avoirdupois;
                }
                return WeightSystem.Metric;
            }
        }

        /// <summary>
        /// Virtual list of ranges; after construction it is sorted by capacity and numbered from 1.
        /// </summary>
        public virtual FilteredList<Range> Ranges
        {
            get => _ranges;
            set
            {
                _ranges = value;
                // A null or empty list is stored as given and nothing is linked.
                if (_ranges.IsNotNullOrEmpty())
                {
                    _ranges.ForEach(r =>
                    {
                        r.SetDevice(this);
                    });
                }
            }
        }

        public string UnitOfMeasure { get; set; }

        public string Class { get; set; }

        public RangeType InstrumentType { get; set; }

        public int NumberOfRanges { get; set; }

        public string PlatformShape { get; set; }

        public bool IsSingleCalibration { get; set; }

        public bool AsFoundAdjustmentsMade { get; set; }

        public string AsFoundExternalWeightNote { get; set; }

        public bool AsLeftAdjustmentsMade { get; set; }

        public string AsLeftExternalWeightNote { get; set; }

        public bool IsDryer { get; set; }

        public EccentricitySettings EccentricitySettings { get; set; }

        public SensitivitySettings SensitivitySettings { get; set; }

        public RepeatabilitySettings RepeatabilitySettings { get; set; }

        [XmlIgnore]
        public TemperatureToleranceSettings TemperatureToleranceSettings { get; set; }

        public List<TemperatureSettings> Temperatures { get; set; }

        public LinearitySettings LinearitySettings { get; set; }

        /// <summary>
        /// True as soon as any one of the four test settings came from the model configuration.
        /// </summary>
        public bool IsGodot => EccentricitySettings != null
                                || SensitivitySettings != null
                                || RepeatabilitySettings != null
                                || LinearitySettings != null;

        public bool IsGodotMoistureAnalyzer => IsTemparatureDataAvailable;

        public bool IsTemparatureDataAvailable => Temperatures != null && Temperatures.Count > 0;

        /// <summary>
        /// SmartCal needs temperature steps, tolerance settings, and their own
        /// SmartCalDataAvailable flag all at once.
        /// </summary>
        public bool IsSmatCalDataAvailable => IsTemparatureDataAvailable && TemperatureToleranceSettings != null &&
                                             TemperatureToleranceSettings.SmartCalDataAvailable;

        /// <summary>
        /// Needs eccentricity settings whose PlatterShape holds more than whitespace; PlatformShape
        /// is a separate property and is not consulted.
        /// </summary>
        public bool IsPlatterShapeDefined => EccentricitySettings != null &&
                                             !string.IsNullOrWhiteSpace(EccentricitySettings.PlatterShape);

        #endregion

        /// <summary>
        /// Copies every tolerance value one to one; a null argument leaves the current
        /// TemperatureToleranceSettings untouched.
        /// </summary>
        private void AssignTemperatureToleranceSettings(TemperatureTolerance tempTolerance)
        {
            if (tempTolerance != null)
            {
                TemperatureToleranceSettings = new TemperatureToleranceSettings
                {
                    MoisturecSmartCalReadabilityValue = tempTolerance.MoisturecSmartCalReadabilityValue,
                    MoisturecSmartCalTest100TolValueMinus = tempTolerance.MoisturecSmartCalTest100TolValueMinus,
                    MoisturecSmartCalTest100TolValuePlus = tempTolerance.MoisturecSmartCalTest100TolValuePlus,
                    MoisturecSmartCalTest100Value = tempTolerance.MoisturecSmartCalTest100Value,
                    MoisturecSmartCalTest130TolValueMinus = tempTolerance.MoisturecSmartCalTest130TolValueMinus,
                    MoisturecSmartCalTest130TolValuePlus = tempTolerance.MoisturecSmartCalTest130TolValuePlus,
                    MoisturecSmartCalTest130Value = tempTolerance.MoisturecSmartCalTest130Value,
                    MoisturecSmartCalTest160TolValueMinus = tempTolerance.MoisturecSmartCalTest160TolValueMinus,
                    MoisturecSmartCalTest160TolValuePlus = tempTolerance.MoisturecSmartCalTest160TolValuePlus,
                    MoisturecSmartCalTest160Value = tempTolerance.MoisturecSmartCalTest160Value,
                    MoisturecSmartCalTest70TolValueMinus = tempTolerance.MoisturecSmartCalTest70TolValueMinus,
                    MoisturecSmartCalTest70TolValuePlus = tempTolerance.MoisturecSmartCalTest70TolValuePlus,
                    MoisturecSmartCalTest70Value = tempTolerance.MoisturecSmartCalTest70Value,
                    MoisturecSmartCalTestTempValue = tempTolerance.MoisturecSmartCalTestTempValue,
                    MoisturecSmartCalTestTimeValue = tempTolerance.MoisturecSmartCalTestTimeValue,
                    TemperatureReadability = tempTolerance.TemperatureReadability,
                    ToleranceAbove = tempTolerance.ToleranceAbove,
                    ToleranceBelow = tempTolerance.ToleranceBelow,
                    UnitOfMeasure = tempTolerance.UnitOfMeasure
                };
            }
        }

        /// <summary>
        /// Builds one range owned by this device; cap must not be null, and a null e gives a range
        /// without verification value.
        /// </summary>
        protected virtual Range GetRange(decimal? cap, decimal d, decimal? e)
        {
            var range = new Range(this)
            {
                MaxCapacity = (double)cap.Value,
                Readability = (double)d,
                Verification = (double?)e
            };
            return range;
        }

        public override void Initialize(Device device)
        {
            //initialize base device
            base.Initialize(device);

            //device and range relationships
            foreach (var range in Ranges)
            {
                // Re-links every range to this device so range-to-device navigation works for an
                // instance filled outside the device constructor.
                range.SetDevice(this);
            }

            // Restores FilterRange when the list has no filter function, keeping an existing one.
            if (Ranges.FilterFunction == null)
            {
                Ranges.FilterFunction = FilterRange;
            }

            // TemperatureToleranceSettings is XmlIgnore, so after XML deserialization it is null
            // and is fetched again from the model configuration here.
            if (TemperatureToleranceSettings == null)
            {
                var modelConfiguration = GetModelConfiguration(device.DeviceConfigurationWeighingData);

                if (modelConfiguration != null)
                {

                    var tempTolerance = modelConfiguration.TemperatureTolerance;
                    AssignTemperatureToleranceSettings(tempTolerance);

                }
            }
        }

        public virtual Range GetRange(RangeOption option)
        {
            // Sorting by readability puts the finest division first and the coarsest last; an
            // empty filtered set makes First or Last throw.
            var sortedRanges = Ranges.Where(FilterRange).OrderBy(x => x.Readability);
            switch (option)
            {
                case RangeOption.CoarsestRange:
                    // Coarsest means the largest readability, e.g. readabilities 0.01 and 0.1 give
                    // the 0.1 range.
                    return sortedRanges.Last();
                case RangeOption.FinestRange:
                default:
                    return sortedRanges.First();
            }
        }

        /// <summary>
        /// Max throws on an empty filtered set, so at least one range must pass FilterRange.
        /// </summary>
        public virtual double GetBiggestFromMaxCapacity()
        {
            double checkLoad = Ranges.Where(FilterRange).Select(x => x.MaxCapacity).Max();
            return (double)checkLoad;
        }

        /// <summary>
        /// Returns the smallest range with a strictly larger capacity, e.g. 120 among 60, 120, 220
        /// gives 220, while 220 gives null; ignoreFiltering skips FilterRange.
        /// </summary>
        public virtual Range GetNextRange(Range range, bool ignoreFiltering = false)
        {
            var result = Ranges.Where(x => ignoreFiltering || FilterRange(x)).OrderBy(x => x.MaxCapacity).ToList().FirstOrDefault(x => x.MaxCapacity > range.MaxCapacity);
            return result;
        }

        public virtual double GetMaxCapacity(Range range, bool ignoreFiltering = false)
        {
            // Takes the largest capacity not above the given range's; for a range in the list this
            // is its own capacity.
            var result = Ranges.Where(x => ignoreFiltering || FilterRange(x)).OrderBy(x => x.MaxCapacity).ToList().LastOrDefault(x => x.MaxCapacity <= range.MaxCapacity);
            // With no capacity at or below the given one, e.g. 50 among 60 and 220, it falls back
            // to the largest considered capacity, 220.
            var retValue =
                (result?.MaxCapacity ?? Ranges.Where(x => ignoreFiltering || FilterRange(x)).Max(x => x.MaxCapacity));
            return retValue;
        }

        /// <summary>
        /// Numbers set by the constructor start at 1, so the default 0 matches none and returns the
        /// largest capacity.
        /// </summary>
        public virtual double GetMaxCapacity(int rangeNumber = 0)
        {
            var result = Ranges.Where(FilterRange).OrderBy(x => x.MaxCapacity).ToList().FirstOrDefault(x => x.Number == rangeNumber);
            // The fallback uses all ranges, also those FilterRange rejects, unlike the lookup
            // before it.
            var retValue =
                (result?.MaxCapacity ?? Ranges.Max(x => x.MaxCapacity));
            return retValue;
        }

        public virtual double GetMaxCapacity(RangeOption option)
        {
            return GetRange(option).MaxCapacity;
        }

        /// <summary>
        /// Gives the lower load limit of a range: 0 for single and multi range, and the capacity of
        /// the preceding filtered range otherwise.
        /// </summary>
        public virtual double GetMinLoad(int number)
        {
            // In these two types every range starts from zero load.
            if (InstrumentType == RangeType.SingleRange || InstrumentType == RangeType.MultiRange)
            {
                return 0;
            }
            var ranges = Ranges.Where(FilterRange).OrderBy(x => x.MaxCapacity).ToList();
            var index = ranges.IndexOf(ranges.FirstOrDefault(x => x.Number == number));
            // The smallest range has no predecessor, so its minimum load is 0.
            if (index == 0)
            {
                return 0;
            }
            // E.g. capacities 60, 120, 220 numbered 1 to 3: number 3 gives 120.
            return ranges[index - 1].MaxCapacity;
        }

        public virtual Range GetRangeByLoad(double load)
        {
            // Picks the smallest filtered range whose capacity reaches the load within the
            // AlmostEqual tolerance, e.g. 100 or 120 gives 120 among 60, 120, 220.
            var result = Ranges.Where(FilterRange).Where(x => x.MaxCapacity.GreaterThanOrAlmostEqual(load)).OrderBy(x => x.MaxCapacity)
                             .FirstOrDefault() ?? Ranges.Last();
            // A load above every capacity, e.g. 300, gets the last list entry, which is the
            // largest capacity given the constructor's order.
            return result;
        }

        public virtual Range GetBoundaryRangeByLoad(double load)
        {
            var result = Ranges.Where(FilterRange).Where(x => x.MaxCapacity.GreaterThanOrAlmostEqual(load)).OrderBy(x => x.MaxCapacity)
                             .FirstOrDefault() ?? Ranges.Last();
            // A load right on a capacity moves up, e.g. 120 gives the 220 range; the last range
            // has no Next and stays.
            if (load.AlmostEqual(result?.MaxCapacity))
            {
                return result?.Next ?? result;
            }
            return result;
        }

        /// <summary>
        /// Gets the range for a particular load
        /// </summary>
        /// <param name="load">load being applied</param>
        /// <param name="tare">tare fitted</param>
        /// <param name="ignoreFiltering">if true all ranges are considered</param>
        /// <returns></returns>
        public virtual Range GetRange(double load, double tare, bool ignoreFiltering = false)
        {
            // Only MultiRange counts tare toward range selection, e.g. load 100 with tare 30
            // checks 130 and gets 220 among 60, 120, 220, while a multi-interval device checks 100
            // and gets 120.
            var checkLoad = (InstrumentType == RangeType.MultiRange) ? load + tare : load;
            var result = Ranges.Where(x => ignoreFiltering || FilterRange(x)).Where(x => x.MaxCapacity.GreaterThanOrAlmostEqual(checkLoad)).OrderBy(x => x.MaxCapacity)
                             .FirstOrDefault() ?? Ranges.Last();
            return result;
        }

        public virtual Range GetBoundaryRange(double load, double tare)
        {
            // Same tare rule as GetRange(load, tare), followed by the step up at an exact
            // capacity.
            var checkLoad = (InstrumentType == RangeType.MultiRange) ? load + tare : load;
            var result = Ranges.Where(FilterRange).Where(x => x.MaxCapacity.GreaterThanOrAlmostEqual(checkLoad)).OrderBy(x => x.MaxCapacity)
                             .FirstOrDefault() ?? Ranges.Last();
            if (checkLoad.AlmostEqual(result?.MaxCapacity))
            {
                return result?.Next ?? result;
            }
            return result;
        }

        /// <summary>
        /// A null range gives readability 0.
        /// </summary>
        public virtual double GetReadability(Range range)
        {
            return range?.Readability ?? 0;
        }

        public virtual double GetReadability(double load)
        {
            return GetReadability(load, 0);
        }

        public virtual double GetBoundaryReadability(double load)
        {
            return GetBoundaryReadability(load, 0);
        }

        public virtual double GetBoundaryReadability(double load, double tare)
        {
            var checkLoad = (InstrumentType == RangeType.MultiRange) ? load + tare : load;

            var ordered = Ranges.Where(FilterRange).OrderBy(x => x.MaxCapacity);
            // No filtered ranges means no readability, reported as 0 instead of throwing.
            if (!ordered.Any())
            {
                return 0;
            }

            var list = ordered.Where(x => checkLoad.LessThanOrAlmostEqual(x.MaxCapacity)).ToList();

            // A load above all capacities uses the largest range's readability.
            if (!list.Any())
            {
                return ordered.Last().Readability;
            }

            // This compares the capacity with the load, like GetBoundaryRange. list.First() is the
            // smallest range that holds the load.
            if (list.First().MaxCapacity.AlmostEqual(checkLoad))
            {
                // At an exact capacity the next range's readability counts, e.g. 120 among 60 (d
                // 0.01), 120 (d 0.02), 220 (d 0.05) gives 0.05, while 119 gives 0.02.
                return list.First().Next?.Readability ?? list.First().Readability;
            }

            return list.First().Readability;
        }

        public virtual double GetReadability(double load, double tare)
        {
            var checkLoad = (InstrumentType == RangeType.MultiRange) ? load + tare : load;

            var ordered = Ranges.Where(FilterRange).OrderBy(x => x.MaxCapacity);
            if (!ordered.Any())
            {
                return 0;
            }

            var list = ordered.Where(x => checkLoad.LessThanOrAlmostEqual(x.MaxCapacity)).ToList();

            // Same selection as the boundary version but without the step up, so a load of exactly
            // 120 keeps the 120 range's readability.
            return list.Any() ? list.First().Readability : ordered.Last().Readability;
        }

        public virtual double GetReadability(RangeOption option)
        {
            return GetRange(option).Readability;
        }

        public virtual double GetVerification(double load)
        {
            return GetVerification(load, 0);
        }

        /// <summary>
        /// Not virtual, unlike GetVerification(load); an empty filtered set makes the final Last()
        /// throw.
        /// </summary>
        public double GetVerification(double load, double tare)
        {
            double checkLoad = (InstrumentType == RangeType.MultiRange) ? load + tare : load;

            var orderedRanges = Ranges.Where(FilterRange).OrderBy(x => x.MaxCapacity);

            foreach (var range in orderedRanges)
            {
                // GetMaxCapacity(range.Number) finds this range by number among the filtered
                // ranges, so the test compares against the range's own capacity.
                if (checkLoad.LessThanOrAlmostEqual(GetMaxCapacity(range.Number)))
                {
                    return range.Verification ?? 0;
                }
            }
            // Reached only when the load exceeds every capacity; a null verification is reported
            // as 0.
            return orderedRanges.Last().Verification ?? 0;
        }

        public virtual double GetBoundaryVerification(double load)
        {
            return GetBoundaryVerification(load, 0);
        }

        public double GetBoundaryVerification(double load, double tare)
        {
            var checkLoad = (InstrumentType == RangeType.MultiRange) ? load + tare : load;

            var ordered = Ranges.Where(FilterRange).OrderBy(x => x.MaxCapacity);
            if (!ordered.Any())
            {
                return 0;
            }

            var list = ordered.Where(x => checkLoad.LessThanOrAlmostEqual(x.MaxCapacity)).ToList();

            // Above every capacity the largest range's verification is used, 0 when it has none.
            if (!list.Any())
            {
                return ordered.Last().Verification ?? 0;
            }

            // The same capacity-to-load comparison used in GetBoundaryReadability decides
            // whether to move to the next range.
            var returnValue = list.First().MaxCapacity.AlmostEqual(checkLoad)
                ? (list.First().Next != null ? (list.First().Next.Verification ?? 0) : (list.First().Verification ?? 0))
                : (list.First().Verification ?? 0);

            return (double)returnValue;
        }

        /// <summary>
        /// Uses GetRange(option).Verification to return value.
        /// </summary>
        /// <param name="option">Option RangeOption.FinestRange or RangeOption.CoarsestRange</param>
        /// <returns>Value of the verification of option range</returns>
        public double GetVerification(RangeOption option)
        {
            return GetRange(option).Verification ?? 0;
        }

        /// <summary>
        /// A null range or a range without verification both give 0.
        /// </summary>
        public double GetVerification(Range range)
        {
            return range?.Verification ?? 0;
        }

        /// <summary>
        /// Decides which ranges every lookup considers; this base accepts all, and the constructor
        /// passes it to the FilteredList as well.
        /// </summary>
        protected virtual bool FilterRange(Range range)
        {
            return true;
        }

        /// <summary>
        /// Looks up the model configuration for this device's model and manufacturer, matching the
        /// exact capacities and readabilities of dwc.
        /// </summary>
        private ConfigurationWeighing GetModelConfiguration(DeviceConfigurationWeighing dwc)
        {
            // The service is resolved through the global ServiceLocator on each call, so it must
            // be registered before any weighing device is built or initialized.
            var armService = ServiceLocator.Current.GetInstance<IArmService>();

            var cwConfigs = armService.GetModelWeighingConfigurations(Model, Manufacturer);
            if (cwConfigs == null || cwConfigs.Length == 0) return null;

            foreach (var cwConfig in cwConfigs)
            {
                // Nullable == treats two nulls as equal, so unused second to fourth ranges match
                // configurations that also leave them empty; E values are not compared, and the
                // first match wins.
                if (cwConfig.UnitOfMeasure == UnitOfMeasure && cwConfig.Capacity1 == dwc.Capacity1 &&
                    cwConfig.Capacity2 == dwc.Capacity2
                    && cwConfig.Capacity3 == dwc.Capacity3 && cwConfig.Capacity4 == dwc.Capacity4 &&
                    cwConfig.D1 == dwc.D1 && cwConfig.D2 == dwc.D2
                    && cwConfig.D3 == dwc.D3 && cwConfig.D4 == dwc.D4)
                {
                    return cwConfig;
                }

            }
            // No entry with the same unit, capacities and readabilities gives null, and callers
            // then skip all optional settings.
            return null;
        }

    }
}
