/*
 * Holds a weighing calibration certificate: its four test runs (eccentricity, error of indication,
 * repeatability, temperature), the settings that define them, and the uncertainty and
 * minimum-weight tables worked out from them for the as-found or as-left pass.
 * StoreSpecificationData flattens the current test layout into Specification, and
 * LoadSpecification replaces Specification from stored data for the device and code.
 * SaveSummaryInformation runs once per pass. It first calls SaveUncertainty, which goes from
 * per-reading uncertainties to a Euramet approximation, then per-range alpha and beta, then a
 * table by fraction of capacity, then minimum sample weights, each step reading the rows the
 * previous one wrote. It then fills the process annex summary and the k-factor flag. Resume,
 * RestoreCertificate and the worksheet flags control how a worksheet or an earlier certificate is
 * turned back into an editable one.
 */
namespace NorreRo.Dkd.Models
{
    using Castle.Core;
    using PRIRONOR.Certificates.Common.ArmService;
    using PRIRONOR.Certificates.Common.Calculations;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Utils;
    using NorreRo.Core;
    using NorreRo.Core.ViewModels;
    using NorreRo.Dkd.Calculations;
    using NorreRo.Dkd.ViewModels;
    using CommonServiceLocator;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using EccentricityTestSpecification = PRIRONOR.Certificates.ACC.Models.EccentricityTestSpecification;
    using RepeatabilityTestSpecification = PRIRONOR.Certificates.ACC.Models.RepeatabilityTestSpecification;
    using TemperatureTestSpecification = PRIRONOR.Certificates.ACC.Models.TemperatureTestSpecification;
    using CustomerToleranceAnnexConfiguration = PRIRONOR.Certificates.ACC.Models.CustomerToleranceAnnexConfiguration;
    using CalculationStorage = PRIRONOR.Certificates.Common.Calculations.CalculationStorage;
    using EquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;

    /// <summary>
    /// XmlInclude registers DkdCustomer and DkdDevice as known derived types for
    /// System.Xml.Serialization, so the Customer and Device properties can be written and read back
    /// as these subtypes.
    /// </summary>
    [Serializable, System.Xml.Serialization.XmlInclude(typeof (DkdCustomer)), System.Xml.Serialization.XmlInclude(typeof (DkdDevice))]
    public class DkdCertificate : WeighingCertificate<DkdCustomer, DkdDevice, DkdSpecificationData>, IDkdCertificate
    {
        /// <summary>
        /// Resume always sets DocumentTypeCode back to this normal code, whatever code was in use
        /// before.
        /// </summary>
        public const string NormalDocumentTypeCode = "DK";
        public const string SampleDocumentTypeCode = "DKS";
        public const string WorksheetDocumentTypeCode = "DKW";

        /// <summary>
        /// Backing field for the UncertaintyCalculations property; it stays null until that
        /// property is first read.
        /// </summary>
        private IUncertaintyCalculations _uncertaintyCalculations;

        
        /// <summary>
        /// Returns the same fixed string for every certificate, unlike DkdNumberTop and
        /// DkdNumberBottom, which are plain settable values.
        /// </summary>
        public string DkdNumberCenter
        {
            get
            {
                return "D-K-19120-01-00";
            }
        }

        public DkdCertificate()
        {
            // This is assigned through the type name, so it sets the shared number format base for
            // that view model type each time a certificate is constructed, not just for this
            // instance.
            MiraCalBaseViewModel.NumberFormatBase = "F";
            // These collections and runs start empty so StoreSpecificationData, ResetTests and the
            // summary code can iterate and clear them without null checks. SelectedWeights is not
            // created here, and SaveUncertainty creates MeasurementUncertainty,
            // RangeUncertainties, UncertaintyRanges and MinimumSampleWeights when it first needs
            // them.
            BestMeasurementCapabilities = new List<Bmc>();
            ErrorOfIndication = new ErrorOfIndicationRun();
            Eccentricity = new EccentricityRun();
            Repeatability = new RepeatabilityRun();
            Temperature = new TemperatureRun();
            AdditionalPoints = new List<ErrorOfIndicationPoint>();
            SelectedAnnexes = new List<Annex>();
            UncertanityComponents = new UncertanityComponents();
            // The base mapping is filled first, so the assignment on the next line replaces only
            // the AsLeftOnly entry.
            InitializeUniqueOptionsToOptionsMapping();
            // A single calibration's one pass (as left only) is run on the screens before the decision, which judges it.
            _uniqueOptionsToOptionsMapping[UniqueOption.AsLeftOnly] = new[] { Options.AsLeftOnly };

            // Registers DkdRegistry with the same Proxy locator that the UncertaintyCalculations
            // property later resolves from.
            Proxy.Current.Register<DkdRegistry>();
        }


        /// <summary>
        /// Resolved through Proxy.Current on first access and cached, so every later call on this
        /// certificate reuses that one instance.
        /// </summary>
        private IUncertaintyCalculations UncertaintyCalculations
        {
            get { return _uncertaintyCalculations ?? (_uncertaintyCalculations = Proxy.Current.Get<IUncertaintyCalculations>()); }
        }

        /// <summary>
        /// True once Resume has cleared IsWorksheet on a certificate whose StartedAsWorksheet flag
        /// is set; RestoreTestFromWorksheet returns this value.
        /// </summary>
        public bool IsResumedWorksheet
        {
            get { return IsWorksheet == false && StartedAsWorksheet == true; }
        }

        #region Worksheet and Preview related properties
        public bool IsSample { get; set; }
        public bool IsWorksheet { get; set; }

        public bool StartedAsWorksheet { get; set; }
        #endregion

        public string DkdNumberTop { get; set; }
        public string DkdNumberBottom { get; set; }

        public DisplayMode SelectedDisplayMode { get; set; }
        public double TemperatureRange { get; set; }

        /// <summary>
        /// Nullable, so a temperature that has not been entered stays distinct from zero.
        /// </summary>
        public int? AsFoundStartingTemperature { get; set; }
        public int? AsFoundEndingTemperature { get; set; }
        public int? AsLeftStartingTemperature { get; set; }
        public int? AsLeftEndingTemperature { get; set; }

        public double TemperatureCoefficient { get; set; }

        public List<Bmc> BestMeasurementCapabilities { get; set; }

        public List<Annex> SelectedAnnexes { get; set; }        
        public ToleranceType SelectedToleranceAnnex { get; set; }
        /// <summary>
        /// Castle's DoNotWire keeps the container from property-injecting this value. The run,
        /// tolerance, uncertainty and summary properties below carry the same attribute.
        /// </summary>
        [DoNotWire]
        public NumberDisplay RequiredWeighingAccuracy { get; set; }
        [DoNotWire]
        public NumberDisplay SafetyFactor { get; set; }
        [DoNotWire]
        public NumberDisplay SmallestNetWeight { get; set; }

        /// <summary>
        /// Copied into the specification by StoreSpecificationData.
        /// </summary>
        public int NumberOfErrorOfIndicationPoints { get; set; }

        public bool RemoveEurametRangeCheck { get; set; }

        public bool UseCmv { get; set; }

        /// <summary>
        /// Extra error of indication points; StoreSpecificationData keeps only their tare and load
        /// in AdditionalEoiPoints.
        /// </summary>
        public List<ErrorOfIndicationPoint> AdditionalPoints { get; set; }

        [DoNotWire]
        public CustomerToleranceAnnexConfiguration CustomerTolerances { get; set; }

        public List<WeightEquipment> SelectedWeights { get; set; }
        [DoNotWire]
        public ThermometerEquipment SelectedThermometer { get; set; }
        [DoNotWire]
        public EccentricityRun Eccentricity { get; set; }
        [DoNotWire]
        public ErrorOfIndicationRun ErrorOfIndication { get; set; }
        [DoNotWire]
        public RepeatabilityRun Repeatability { get; set; }
        [DoNotWire]
        public TemperatureRun Temperature { get; set; }

        [DoNotWire]
        public MeasurementUncertainty MeasurementUncertainty { get; set; }
        /// <summary>
        /// One row per range, matched by RangeNumber. SaveUncertainty creates the list and rows on
        /// first need and replaces the AsFound or AsLeft values on each call.
        /// </summary>
        public List<RangeUncertainty> RangeUncertainties { get; set; }
        /// <summary>
        /// One row per fraction of maximum capacity, matched by Factor, so both passes write into
        /// the same row.
        /// </summary>
        public List<UncertaintyRange> UncertaintyRanges { get; set; }

        /// <summary>
        /// Rows keyed by accuracy, safety factor and range number; SaveUncertainty fills in the
        /// minimum weight for the current pass.
        /// </summary>
        [DoNotWire]
        public MinimimWeight MinimumSampleWeights { get; set; }

        /// <summary>
        ///     Apply mira signature when stamping certificate
        /// </summary>
        public bool StampWithSignature { get; set; }

        public DateTime? NextCalibrationDate { get; set; }

        public string NextCalibrationText { get; set; }

        public DateTime CalibrationDate { get; set; }

        public DateTime? AsFoundCalibrationDate { get; set; }

        [DoNotWire]
        public ProcessSummaryInformation ProcessAnnexSummary { get; set; }

        [System.Xml.Serialization.XmlElement("UncertanityComponents")]
        [DoNotWire]
        public UncertanityComponents UncertanityComponents { get; set; }

        /// <summary>
        ///     Loads specification data
        /// </summary>
        public override void LoadSpecification()
        {
            // Specification is replaced by the data stored for the current Device and Code, so
            // both must be set before this call.
            Specification = WeighingSpecificationData.Load<DkdSpecificationData>(Device, Code);
        }        

        /// <summary>
        ///     Store specification data
        /// </summary>
        public override void StoreSpecificationData()
        {
            // The base values are stored first; the rest of the method writes DKD-specific values
            // onto the same Specification object.
            base.StoreSpecificationData();

            Specification.UseMaxNMinusD = Device.IsMaxNMinusD;
            Specification.DisplayMode = SelectedDisplayMode;
            // Null when the device has no high-resolution value, through the null-conditional
            // access.
            Specification.HighResolutionValue = Device.HighResolutionValue?.Actual;
            Specification.TemperatureCoefficient = TemperatureCoefficient;

            //Process Checks

            Specification.NumberOfErrorOfIndicationPoints = NumberOfErrorOfIndicationPoints;
            // ToList stores a new list, so later adds or removes on SelectedAnnexes do not change
            // the stored specification.
            Specification.SelectedAnnexes = SelectedAnnexes.ToList();
            Specification.SelectedToleranceAnnex = SelectedToleranceAnnex;
            Specification.RequiredWeighingAccuracy = RequiredWeighingAccuracy;
            Specification.SafetyFactor = SafetyFactor;
            Specification.SmallestNetWeight = SmallestNetWeight;
            // Every specification list is cleared before it is refilled, so calling this method
            // twice gives the same content and not duplicates.
            Specification.AdditionalEoiPoints.Clear();
            foreach (var point in AdditionalPoints)
            {
                // Only tare and load are kept, not reading values; a missing tare or load becomes
                // null.
                Specification.AdditionalEoiPoints.Add(new ErrorOfIndicationPointSpecification()
                {
                    Tare = point.Tare?.Actual,
                    TestLoad = point.Load?.Actual
                });
            }

            Specification.EccentricitySpecs.Clear();
            foreach (var point in Eccentricity.Tests)
            {
                // A test load without a value is stored as 0 through the null-coalescing default.
                Specification.EccentricitySpecs.Add(new EccentricityTestSpecification()
                {
                    TestLoad = point.TestLoad.Actual ?? 0,
                    UseTare = point.UsesTare
                });
            }

            // The customer tolerance lists are cleared even when CustomerTolerances is null, so
            // dropping the configuration also removes its earlier entries.
            Specification.CustomerEccentricitySpecs.Clear();
            Specification.CustomerErrorOfIndicationSpecs.Clear();
            Specification.CustomerRepeatabilitySpecs.Clear();
            if (CustomerTolerances != null)
            {
                if (CustomerTolerances.EccentricityTolerance != null)
                {
                    // At most one eccentricity entry is written, and it carries only the
                    // tolerance.
                    Specification.CustomerEccentricitySpecs.Add(new CustomerToleranceEccentricityPointSpecification()
                    {
                        Tolerance = CustomerTolerances.EccentricityTolerance
                    });
                }

                foreach (var p in CustomerTolerances.ErrorOfIndicationPoints)
                {
                    Specification.CustomerErrorOfIndicationSpecs.Add(new CustomerToleranceErrorOfIndicationPointSpecification()
                    {
                        Tare = p.Tare,
                        TestLoad = p.TestLoad,
                        Tolerance = p.Tolerance
                    });
                }

                foreach (var p in CustomerTolerances.RepeatabilityPoints)
                {
                    Specification.CustomerRepeatabilitySpecs.Add(new CustomerToleranceRepeatabilityPointSpecification()
                    {
                        TestLoad = p.TestLoad,
                        Tolerance = p.Tolerance
                    });
                }
            }


            // Each error of indication test becomes one specification that holds the tare and load
            // of its readings in reading order, so the grouping of points into runs is kept.
            Specification.ErrorOfIndicationSpecs.Clear();
            foreach (var run in ErrorOfIndication.Tests)
            {
                var spec = new ErrorOfIndicationTestSpecification();
                foreach (var point in run.Readings)
                {
                    spec.ErrorOfIndicationTestPoints.Add(new ErrorOfIndicationPointSpecification()
                    {
                        Tare = point.Tare?.Actual,
                        TestLoad = point.TestLoad?.Actual
                    });
                }
                Specification.ErrorOfIndicationSpecs.Add(spec);
            }

            Specification.RepeatabilitySpecs.Clear();
            foreach (var repeatability in Repeatability.Tests)
            {
                // Only the test load and the count of readings are stored; the reading values
                // themselves are not.
                RepeatabilityTestSpecification testSpec = new RepeatabilityTestSpecification()
                {
                    TestLoad = repeatability.TestLoad.ActualValue,
                    NumberOfReadings = repeatability.Readings.Count
                };
                Specification.RepeatabilitySpecs.Add(testSpec);
            }

            Specification.TemperatureSpecs.Clear();
            foreach (var test in Temperature.Tests)
            {
                TemperatureTestSpecification testSpec = new TemperatureTestSpecification();
                // One temperature point per reading, taken from its temperature value.
                testSpec.TemperatureTestPoints.AddRange(test.Readings.Select(x => x.TemperatureValue.ActualValue));
                Specification.TemperatureSpecs.Add(testSpec);
            }
        }

        /// <summary>
        ///     Initializes device from ARM device
        /// </summary>
        /// <param name="device">device</param>
        /// <param name="overwriteCertificateData">if ture then overwrites the device setting</param>
        protected override void InitializeDevice(Device device, bool overwriteCertificateData)
        {
            // With overwrite, a new DkdDevice is built from the ARM device and earlier settings
            // are dropped. Without it, the existing device is re-initialized in place, and nothing
            // happens when there is no device yet.
            if (overwriteCertificateData)
            {
                this.Device = new DkdDevice(device);
                return;
            }

            if (this.Device != null)
            {
                this.Device.Initialize(device);
            }
        }

        /// <summary>
        ///     Initializes customer with ARM data
        /// </summary>
        /// <param name="customer">customer</param>
        /// <param name="device">device</param>
        /// <param name="overwriteCertificateData">if true then overwrites the customer setting</param>
        protected override void InitializeCustomer(Customer customer, Device device, bool overwriteCertificateData)
        {
            // Without overwrite, the current customer is left unchanged; there is no in-place
            // update path as there is for the device.
            if (overwriteCertificateData)
            {
                this.Customer = new DkdCustomer(customer, device);
            }
        }

        /// <summary>
        /// Runs for one pass. The uncertainty step goes first because it writes KFactor on each
        /// reading it processes, and the flag computed at the end reads those KFactor values.
        /// </summary>
        public override void SaveSummaryInformation(Options option)
        {
            this.SaveUncertainty(option);

            // The process summary is only computed when the process tolerance annex is selected;
            // otherwise ProcessAnnexSummary keeps whatever it held.
            if (SelectedToleranceAnnex == ToleranceType.Process)
            {
                SaveProcessSummaryInformation(option);
            }

            // True when any Euramet reading has a present pass whose KFactor is null.
            // SaveUncertainty stores a null k when the expanded uncertainty result raises its
            // flag. For example, AsFound.KFactor null with AsLeft.KFactor set still gives true.
            ErrorOfIndication.AnyKFactorReplaced = ErrorOfIndication.Tests.SelectMany(x => x.Readings).Where(x => x.IsEuramet).Any(x => (x.AsFound != null && x.AsFound.KFactor == null) || (x.AsLeft != null && x.AsLeft.KFactor == null));
        }

        /// <summary>
        /// Marks the first set of annex readings, then derives Pass, Fail or Na for eccentricity,
        /// error of indication, repeatability and overall, for the given pass, from tolerances
        /// matching RequiredWeighingAccuracy.
        /// </summary>
        private void SaveProcessSummaryInformation(Options option)
        {
            // Annex readings of all tests, flattened in run order; the index in this list decides
            // first-set membership.
            var eoiReadings = ErrorOfIndication.Tests.SelectMany(x => x.Readings).Where(x => x.IsAnnex).ToList();
            // Up to five readings, every reading is in the first set; above five, it is indices 0
            // through Count/2. With 8 readings, setCount is 4, so indices 0 to 4 (five readings)
            // are marked. With no readings, setCount is -1 and the loop does not run.
            var setCount = eoiReadings.Count <= 5 ? eoiReadings.Count - 1 : eoiReadings.Count / 2;
            for (var i = 0; i <= setCount; i++)
            {
                // Readings that are not process readings are counted in the index but not marked.
                var point = eoiReadings[i] as ProcessErrorOfIndicationReading;
                if (point != null)
                {
                    point.IsInFirstSet = true;
                }
            }

            // Created on first need; later calls only overwrite the fields of the pass being
            // saved.
            if (ProcessAnnexSummary == null)
            {
                ProcessAnnexSummary = new ProcessSummaryInformation();
            }

            // Only annex tests of the process type are kept; the type test comes before the cast.
            var eccTests = Eccentricity.Tests.Where(x => x.IsAnnex && x is ProcessEccentricityTest).Select(x => (ProcessEccentricityTest)x).ToList();
            // Like the eccentricity and repeatability lists, this keeps only process annex
            // readings, so SelectMany over their tolerances sees no null entries.
            var eoiTests = ErrorOfIndication.Tests.SelectMany(x => x.Readings).Where(x => x.IsAnnex).Select(x => x as ProcessErrorOfIndicationReading).Where(x => x != null).ToList();
            var repTests = Repeatability.Tests.Where(x => x.IsAnnex && x is ProcessRepeatabilityTest).Select(x => (ProcessRepeatabilityTest)x).ToList();

            // Only the current pass's fields are written, so results of the other pass from an
            // earlier call stay as they were.
            if (option == Options.AsFound)
            {
                // Without a required accuracy no tolerance can be matched, so all four results are
                // set to Na.
                if (RequiredWeighingAccuracy == null)
                {
                    ProcessAnnexSummary.AsFoundEccentricityResult = IndicationResult.Na;
                    ProcessAnnexSummary.AsFoundErrorOfIndicationResult = IndicationResult.Na;
                    ProcessAnnexSummary.AsFoundRepeatabilityResult = IndicationResult.Na;
                    ProcessAnnexSummary.AsFoundResult = IndicationResult.Na;
                }
                else
                {
                    // Eccentricity stays Na when there are no process eccentricity tests at all.
                    IndicationResult eccResult = IndicationResult.Na;
                    if (eccTests.Count > 0)
                    {
                        // Only tolerances whose RequiredWeighingAccuracy is almost equal to the
                        // certificate's are judged.
                        var eccTestsFiltered = eccTests.SelectMany(x => x.Tolerances).Where(x => x.RequiredWeighingAccuracy.AlmostEqual(RequiredWeighingAccuracy)).ToList();
                        // Any Na gives Na; otherwise Pass unless some tolerance failed. For
                        // example, {Pass, Pass} gives Pass, {Pass, Fail} gives Fail, and {Fail,
                        // Na} gives Na.
                        eccResult = eccTestsFiltered.Any(x => x.AsFoundResult == IndicationResult.Na) ? IndicationResult.Na : (eccTestsFiltered.All(x => x.AsFoundResult != IndicationResult.Fail) ? IndicationResult.Pass : IndicationResult.Fail);
                    }

                    ProcessAnnexSummary.AsFoundEccentricityResult = eccResult;

                    // There is no count check here, unlike for eccentricity: with no matching
                    // tolerances, Any is false and All is true, so the result is Pass. The same
                    // holds for repeatability.
                    var eoiTestsFiltered = eoiTests.SelectMany(x => x.Tolerances).Where(x => x.RequiredWeighingAccuracy.AlmostEqual(RequiredWeighingAccuracy)).ToList();
                    var eoiResult = eoiTestsFiltered.Any(x => x.AsFoundResult == IndicationResult.Na) ? IndicationResult.Na : (eoiTestsFiltered.All(x => x.AsFoundResult != IndicationResult.Fail) ? IndicationResult.Pass : IndicationResult.Fail);
                    ProcessAnnexSummary.AsFoundErrorOfIndicationResult = eoiResult;

                    var repTestsFiltered = repTests.SelectMany(x => x.Tolerances).Where(x => x.RequiredWeighingAccuracy.AlmostEqual(RequiredWeighingAccuracy)).ToList();
                    var repResult = repTestsFiltered.Any(x => x.AsFoundResult == IndicationResult.Na) ? IndicationResult.Na : (repTestsFiltered.All(x => x.AsFoundResult != IndicationResult.Fail) ? IndicationResult.Pass : IndicationResult.Fail);
                    ProcessAnnexSummary.AsFoundRepeatabilityResult = repResult;

                    // The overall result applies the same rule to the three part results, so one
                    // Na part makes the whole Na.
                    var results = new[] { eccResult, eoiResult, repResult };
                    ProcessAnnexSummary.AsFoundResult = results.Any(x => x == IndicationResult.Na) ? IndicationResult.Na : (results.All(x => x != IndicationResult.Fail) ? IndicationResult.Pass : IndicationResult.Fail);
                }
            }
            else
            {
                if (RequiredWeighingAccuracy == null)
                {
                    ProcessAnnexSummary.AsLeftEccentricityResult = IndicationResult.Na;
                    ProcessAnnexSummary.AsLeftErrorOfIndicationResult = IndicationResult.Na;
                    ProcessAnnexSummary.AsLeftRepeatabilityResult = IndicationResult.Na;
                    ProcessAnnexSummary.AsLeftResult = IndicationResult.Na;
                }
                else
                {
                    // Same logic as the as-found branch, reading AsLeftResult and writing the
                    // AsLeft fields.
                    IndicationResult eccResult = IndicationResult.Na;
                    if (eccTests.Count > 0)
                    {
                        var eccTestsFiltered = eccTests.SelectMany(x => x.Tolerances).Where(x => x.RequiredWeighingAccuracy.AlmostEqual(RequiredWeighingAccuracy)).ToList();
                        eccResult = eccTestsFiltered.Any(x => x.AsLeftResult == IndicationResult.Na) ? IndicationResult.Na : (eccTestsFiltered.All(x => x.AsLeftResult != IndicationResult.Fail) ? IndicationResult.Pass : IndicationResult.Fail);
                    }

                    ProcessAnnexSummary.AsLeftEccentricityResult = eccResult;

                    var eoiTestsFiltered = eoiTests.SelectMany(x => x.Tolerances).Where(x => x.RequiredWeighingAccuracy.AlmostEqual(RequiredWeighingAccuracy)).ToList();
                    var eoiResult = eoiTestsFiltered.Any(x => x.AsLeftResult == IndicationResult.Na) ? IndicationResult.Na : (eoiTestsFiltered.All(x => x.AsLeftResult != IndicationResult.Fail) ? IndicationResult.Pass : IndicationResult.Fail);
                    ProcessAnnexSummary.AsLeftErrorOfIndicationResult = eoiResult;

                    var repTestsFiltered = repTests.SelectMany(x => x.Tolerances).Where(x => x.RequiredWeighingAccuracy.AlmostEqual(RequiredWeighingAccuracy)).ToList();
                    var repResult = repTestsFiltered.Any(x => x.AsLeftResult == IndicationResult.Na) ? IndicationResult.Na : (repTestsFiltered.All(x => x.AsLeftResult != IndicationResult.Fail) ? IndicationResult.Pass : IndicationResult.Fail);
                    ProcessAnnexSummary.AsLeftRepeatabilityResult = repResult;

                    var results = new[] { eccResult, eoiResult, repResult };
                    ProcessAnnexSummary.AsLeftResult = results.Any(x => x == IndicationResult.Na) ? IndicationResult.Na : (results.All(x => x != IndicationResult.Fail) ? IndicationResult.Pass : IndicationResult.Fail);

                }
            }

            //execute at end to see if there are any unfinished eoi readings/sets which define a result as null
            ProcessAnnexSummary.EccentricityNaExists = eccTests.Count > 0 && eccTests.SelectMany(x => x.Tolerances).Any(x => x.AsFoundResult == IndicationResult.Na || x.AsLeftResult == IndicationResult.Na);

            // The Na flags look at both passes and at every tolerance, not just those matching the
            // required accuracy. Eccentricity additionally needs at least one test, which the two
            // flags here do not.
            ProcessAnnexSummary.ErrorOfIndicationNaExists = eoiTests.SelectMany(x => x.Tolerances).Any(x => x.AsFoundResult == IndicationResult.Na || x.AsLeftResult == IndicationResult.Na);

            ProcessAnnexSummary.RepeatabilityNaExists = repTests.SelectMany(x => x.Tolerances).Any(x => x.AsFoundResult == IndicationResult.Na || x.AsLeftResult == IndicationResult.Na);
        }

        /// <summary>
        /// For one pass, computes and stores uncertainty data in four linked stages. Per-reading
        /// uncertainties produce Euramet triples. These feed the approximation used for per-range
        /// alpha and beta. Alpha and beta then drive the capacity-fraction table and the minimum
        /// sample weights.
        /// </summary>
        private void SaveUncertainty(Options option)
        {
            // The readings the calculations use for this certificate. Each one must have the
            // AsFound or AsLeft part of the pass being saved, since the code below reads it
            // without a null check.
            var eoiTestReadings = UncertaintyCalculations.GetErrorOfIndicationReadings(this);

            var euraemts = new List<Tuple<double, double, double>>();

            foreach (var point in eoiTestReadings)
            {


                var indication = option == Options.AsFound ? point.AsFound.Value.ActualValue : point.AsLeft.Value.ActualValue;
                var nonExpandedUncertainty = UncertaintyCalculations.GetStandardUncertaintyOfDiscreteValues(this, option, point.TestPoint);
                // The coverage factor is derived from the standard uncertainty. The
                // expanded-uncertainty call then returns the value in Item1 and, in Item2, a flag
                // that makes the stored k null.
                var kFactor = UncertaintyCalculations.GetKFactor(this, option, nonExpandedUncertainty);
                var calibrationPoint = UncertaintyCalculations.GetExpandedUncertaintyAtCalibration(this, kFactor, nonExpandedUncertainty, point.TestLoad);
                // Values for this point are formatted from a tenth of the readability at its load
                // and tare, with tare defaulting to 0.
                var format = (Device.GetReadability(point.TestLoad, point.Tare ?? 0) * 0.1).GetFormatString();

                var storedKFactor = calibrationPoint.Item2 ? null : (double?)kFactor;
                // An infinite effective number of degrees of freedom is stored as null rather than
                // as infinity.
                double? storedVeff = UncertaintyCalculations.GetWelchSatterthwaiteFormulaValue(this, option, nonExpandedUncertainty);

                if (storedVeff == double.PositiveInfinity)
                {
                    storedVeff = null;
                }


                // Expanded uncertainty, k and veff are also written to the shared
                // CalculatedUncertanity instance, keyed by test point, pass and load.
                CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.ExpandedUncertaintyAtCalibration, calibrationPoint.Item1, point.TestPoint, option, point.TestLoad);
                CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.KFactor, storedKFactor, point.TestPoint, option, point.TestLoad);
                CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.Veff, storedVeff, point.TestPoint, option, point.TestLoad);

                if (option == Options.AsFound)
                {
                    point.AsFound.NonExpandedUncertainty = nonExpandedUncertainty;
                    point.AsFound.NonExpandedUncertainty.Format = format;
                    point.AsFound.KFactor = storedKFactor;
                    point.AsFound.ExpandedUncertainty = calibrationPoint.Item1;
                    point.AsFound.ExpandedUncertainty.Format = format;
                }
                else
                {
                    point.AsLeft.NonExpandedUncertainty = nonExpandedUncertainty;
                    point.AsLeft.NonExpandedUncertainty.Format = format;
                    point.AsLeft.KFactor = storedKFactor;
                    point.AsLeft.ExpandedUncertainty = calibrationPoint.Item1;
                    point.AsLeft.ExpandedUncertainty.Format = format;
                }

                // Only Euramet readings feed the approximation, as (conventional mass value,
                // indication, standard uncertainty) triples.
                if (point.IsEuramet)
                {
                    euraemts.Add(new Tuple<double, double, double>(point.Cmv.ActualValue, indication, nonExpandedUncertainty));
                }
            }

            //measurement uncertainty calculations
            var aprxErrorOfIndication = UncertaintyCalculations.GetApproximationOfTheErrorOfIndication(euraemts);
            // The approximation, its uncertainty and its validation are all derived from the same
            // Euramet triples; with none collected, the calculations receive an empty list.
            var uncertaintyOfTheApproximation = UncertaintyCalculations.GetUncertaintyOfTheApproximatedErrorOfIndicationAtPoint(euraemts);
            var approximationValidated = UncertaintyCalculations.GetValidationOfTheApproximation(aprxErrorOfIndication, euraemts);

            // Created once; the AsFound or AsLeft part is then replaced as a whole on each call.
            if (MeasurementUncertainty == null)
            {
                MeasurementUncertainty = new MeasurementUncertainty();
            }

            if (option == Options.AsFound)
            {
                MeasurementUncertainty.AsFound = new UncertaintyPoints()
                {
                    ApproximationOfTheErrorOfIndication = aprxErrorOfIndication,
                    UncertaintyOfTheApproximatedErrorOfIndication = uncertaintyOfTheApproximation,
                    ValidationOfTheApproximation = approximationValidated,
                };
            }
            else
            {
                MeasurementUncertainty.AsLeft = new UncertaintyPoints()
                {
                    ApproximationOfTheErrorOfIndication = aprxErrorOfIndication,
                    UncertaintyOfTheApproximatedErrorOfIndication = uncertaintyOfTheApproximation,
                    ValidationOfTheApproximation = approximationValidated,
                };
            }

            //range uncertainty calculations
            if (RangeUncertainties == null)
            {
                RangeUncertainties = new List<RangeUncertainty>();
            }

            // For each range, UwMin and UwMax come from the global uncertainty, and alpha and beta
            // come from their linear approximation over that range.
            foreach (var range in Device.Ranges)
            {
                var uncValues = new RangeUncertaintyValues();
                var uwMinmax = UncertaintyCalculations.GetGlobalUncertaintyOfWeighingResults(this, option, aprxErrorOfIndication, uncertaintyOfTheApproximation, range);
                uncValues.UwMin.Actual = uwMinmax.Item1;
                uncValues.UwMax.Actual = uwMinmax.Item2;

                var approxValues = UncertaintyCalculations.GetLinearApproximationOfTheGlobalUncertaintyOfWeighingResultsComponents(this, uncValues.UwMin.ActualValue, uncValues.UwMax.ActualValue, aprxErrorOfIndication, range);
                uncValues.Alpha.Actual = approxValues.Item1;
                // Alpha is formatted from a tenth of the range readability.
                uncValues.Alpha.Format = (Device.GetReadability(range, true) * 0.1).GetFormatString();

                uncValues.Beta.Actual = approxValues.Item2;
                // Beta is given two more decimals than GetFirstDecimalCount reports for its value.
                uncValues.Beta.Format = PRIRONOR.Certificates.Common.Utils.Extensions.GetFormatStringByNumberOfDecimals(uncValues.Beta.ActualValue.GetFirstDecimalCount() + 2);

                // Beta also goes to the shared store, keyed by range, pass and the range's minimum
                // load.
                CalculationStorage.CalculatedUncertanity.Instance.StoreUncertanityComponent(x => x.Beta, approxValues.Item2, range, option, Device.GetMinLoad(range.Number));

                // The row for this range number is reused if present, so the as-found and as-left
                // values of one range share a row.
                var rangeUncertainty = RangeUncertainties.FirstOrDefault(x => x.RangeNumber == range.Number);
                if (rangeUncertainty == null)
                {
                    rangeUncertainty = new RangeUncertainty()
                    {
                        RangeNumber = range.Number
                    };
                    RangeUncertainties.Add(rangeUncertainty);
                }

                if (option == Options.AsFound)
                {
                    rangeUncertainty.AsFound = uncValues;
                }
                else
                {
                    rangeUncertainty.AsLeft = uncValues;
                }
            }

            // percentage of capacity/uncertainty table calculations
            if (UncertaintyRanges == null)
            {
                UncertaintyRanges = new List<UncertaintyRange>();
            }

            // Fractions of maximum capacity. With a maximum of 200, the rows are at net
            // indications 2, 20, 50, 100 and 200.
            var factors = new[] { 0.01, 0.1, 0.25, 0.5, 1 };

            // Capacity comes from range index 0, and each net indication is then mapped to the
            // range that covers it.
            var maxCapacity = Device.GetMaxCapacity(0);
            foreach (var point in factors)
            {
                var netIndication = maxCapacity * point;
                var readability = Device.GetReadability(netIndication, true);
                var format = readability.GetFormatString();
                var format2 = (readability * 0.1).GetFormatString();
                var rng = Device.GetRangeByLoad(netIndication);

                // A fraction whose range has no uncertainty row is skipped and produces no table
                // row.
                var tab = RangeUncertainties.FirstOrDefault(x => x.RangeNumber == rng.Number);
                if (tab != null)
                {
                    var vals = option == Options.AsFound ? tab.AsFound : tab.AsLeft;
                    // Uncertainty at this net indication comes from the range's alpha and beta for
                    // the current pass and its minimum load.
                    var uncert = UncertaintyCalculations.GetMeasurementUncertainty(vals.Alpha.ActualValue, vals.Beta.ActualValue, netIndication, Device.GetMinLoad(tab.RangeNumber));
                    // Stored as a ratio. For example, an uncertainty of 0.02 at a net indication
                    // of 20 gives 0.001.
                    var percentOfUncertainty = uncert / netIndication;
                    var percentOfUncertaintyString = (percentOfUncertainty / 100).GetPercentFormatString();
                    // Rows are matched by factor, so a second pass fills the other half of an
                    // existing row instead of adding one.
                    var uncTab = UncertaintyRanges.FirstOrDefault(x => x.Factor.Actual.AlmostEqual(point));
                    if (uncTab == null)
                    {
                        uncTab = new UncertaintyRange()
                        {
                            Factor = point,
                            NetIndication = netIndication
                        };

                        uncTab.Factor.Format = point.GetPercentFormatString();
                        uncTab.NetIndication.Format = format;
                        UncertaintyRanges.Add(uncTab);
                    }

                    if (option == Options.AsFound)
                    {
                        uncTab.AsFound = new UncertaintyRangeValue()
                        {
                            Uncertainty = uncert,
                            UncertaintyPercent = percentOfUncertainty,
                        };

                        uncTab.AsFound.Uncertainty.Format = format2;
                        uncTab.AsFound.UncertaintyPercent.Format = percentOfUncertaintyString;
                    }
                    else
                    {
                        uncTab.AsLeft = new UncertaintyRangeValue()
                        {
                            Uncertainty = uncert,
                            UncertaintyPercent = percentOfUncertainty,
                        };

                        uncTab.AsLeft.Uncertainty.Format = format2;
                        uncTab.AsLeft.UncertaintyPercent.Format = percentOfUncertaintyString;
                    }
                }
            }

            // Each accuracy is combined with each safety factor. By default that is 6 × 5 = 30
            // rows per range.
            var accuracies = GetRequiredWeighingAccuracies();
            var safetyFactors = GetSafetyFactors();

            if (MinimumSampleWeights == null)
            {
                MinimumSampleWeights = new MinimimWeight();
            }

            if (MinimumSampleWeights.Points == null)
            {
                MinimumSampleWeights.Points = new List<MinimumWeightMeasurement>();
            }

            var points = MinimumSampleWeights.Points;

            var ranges = new List<PRIRONOR.Certificates.Common.Models.Range>();
            // Single-range instruments use the one range from GetRange; multi-range instruments
            // get a table for every range.
            if (Device.InstrumentType != RangeType.MultiRange)
            {
                ranges.Add(Device.GetRange());
            }
            else
            {
                ranges.AddRange(Device.Ranges);
            }

            foreach (var range in ranges)
            {
                var rangeUncertainty = RangeUncertainties.FirstOrDefault(x => x.RangeNumber == range.Number);

                // Minimum weights are formatted from a tenth of the range readability.
                var format = ((double)range.Readability * 0.1).GetFormatString();

                if (rangeUncertainty != null)
                {
                    var uncs = option == Options.AsFound ? rangeUncertainty.AsFound : rangeUncertainty.AsLeft;
                    foreach (var accuracy in accuracies)
                    {
                        foreach (var safetyFactor in safetyFactors)
                        {
                            // Existing rows are matched by accuracy, range number and safety
                            // factor, so repeated calls update rows instead of adding them.
                            var mp = points.FirstOrDefault(x => x.Accuracy.Actual.AlmostEqual(accuracy) && x.RangeNumber == range.Number && x.SafetyFactor.Actual.AlmostEqual(safetyFactor));
                            if (mp == null)
                            {
                                mp = new MinimumWeightMeasurement()
                                {
                                    Accuracy = accuracy,
                                    RangeNumber = range.Number,
                                    SafetyFactor = safetyFactor,
                                };

                                mp.Accuracy.Format = "##0.##%";
                                points.Add(mp);
                            }

                            // A minimum weight is kept only if it is above the readability and at
                            // most the maximum capacity; otherwise this pass's value is cleared.
                            // With readability 0.1 and capacity 200, a value of 0.1 is cleared,
                            // 150 is kept and 250 is cleared.
                            var minSampleWeight = UncertaintyCalculations.GetMinimumSampleWeight(uncs.Alpha.ActualValue, uncs.Beta.ActualValue, safetyFactor, accuracy);
                            if (minSampleWeight > (double)range.Readability && minSampleWeight <= (double)range.MaxCapacity)
                            {
                                if (option == Options.AsFound)
                                {
                                    mp.AsFound = minSampleWeight;
                                    mp.AsFound.Format = format;
                                }
                                else
                                {
                                    mp.AsLeft = minSampleWeight;
                                    mp.AsLeft.Format = format;
                                }
                            }
                            else if (option == Options.AsFound)
                            {
                                mp.AsFound = null;
                            }
                            else
                            {
                                mp.AsLeft = null;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The six standard accuracies plus RequiredWeighingAccuracy when it is set and not almost
        /// equal to one of them, sorted ascending. For example, 0.003 yields 0.001, 0.002, 0.003,
        /// 0.005, 0.01, 0.02, 0.05.
        /// </summary>
        public List<double> GetRequiredWeighingAccuracies()
        {
            var values = new List<double>()
            {
                0.001,
                0.002,
                0.005,
                0.01,
                0.02,
                0.05
            };

            if (RequiredWeighingAccuracy != null)
            {
                if (RequiredWeighingAccuracy.Actual.HasValue && !values.Any(x => RequiredWeighingAccuracy.Actual.AlmostEqual(x)))
                {
                    values.Add(RequiredWeighingAccuracy.Actual.Value);
                }
            }

            values.Sort();

            return values;
        }

        /// <summary>
        /// The five standard safety factors plus SafetyFactor when it is set and not almost equal
        /// to one of them, sorted. For example, 4 yields 1, 2, 3, 4, 5, 10.
        /// </summary>
        public List<double> GetSafetyFactors()
        {
            var values = new List<double>()
            {
                1,
                2,
                3,
                5,
                10
            };

            if (SafetyFactor != null)
            {
                if (SafetyFactor.Actual.HasValue && !values.Any(x => SafetyFactor.Actual.AlmostEqual(x)))
                {
                    values.Add(SafetyFactor.Actual.Value);
                }
            }

            values.Sort();

            return values;
        }

        /// <summary>
        /// Serializes certificate data.
        /// </summary>
        /// <returns>The xml document.</returns>
        public override XmlDocument Serialize()
        {
            // The serializer comes from the service locator's factory and is disposed after use.
            // The certificate is written as XML text into a StringBuilder, which is then parsed
            // into a new XmlDocument.
            using (ISerializer<DkdCertificate> serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<DkdCertificate>())
            {
                StringBuilder outString = new StringBuilder();

                using (XmlWriter writer = XmlWriter.Create(outString))
                {
                    serializer.Serialize(writer, this);

                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(outString.ToString());

                    return doc;
                }
            }
        }

        /// <summary>
        /// Performs the needed post resume actions
        /// </summary>
        public override void Resume()
        {
            // After the base resume, the certificate leaves worksheet mode. IsResumedWorksheet
            // becomes true for one that started as a worksheet.
            base.Resume();
            IsWorksheet = false;
            this.WaterMarkText = null; // Clear the watermark text if any. ARM7 should not restore the original watermark but should let the next report to retrieve it.
            // Switches the certificate from the sample or worksheet code back to the normal
            // document type.
            DocumentTypeCode = DkdCertificate.NormalDocumentTypeCode;

            // Weights used as found only become weights of both passes when the certificate is resumed.
            foreach (var wght in SelectedWeights)
            {
                if (wght.Type == EquipmentType.AsFoundWeight)
                {
                    wght.Type = EquipmentType.BothWeight;
                }
            }
        }

        /// <summary>
        /// The screens of the passes performed: the as-left screens only once the decision goes on to them
        /// (Complete and Suspend leave the first pass alone: as found, or a single calibration's as left only).
        /// </summary>
        public override IEnumerable<Options> GetCurrentMappedOptions() => _uniqueOptionsToOptionsMapping[OptionsPerformed];

        /// <summary>
        /// Certificates that did not start as a worksheet resume at the end; a resumed worksheet
        /// does not.
        /// </summary>
        public override bool ShouldResumeAtEnd()
        {
            return !StartedAsWorksheet;
        }

        /// <summary>
        /// Uses the same rule as ShouldResumeAtEnd: screens are disabled on resume unless the
        /// certificate started as a worksheet.
        /// </summary>
        public override bool DisableScreensOnResume()
        {
            return !StartedAsWorksheet;
        }

        public override void ResetAfterConfigurationChange()
        {
            // A configuration change also discards every recorded test, after the base reset.
            base.ResetAfterConfigurationChange();
            ResetTests();
        }

        /// <summary>
        /// Empties all four run lists after the base reset; the run objects themselves are kept.
        /// </summary>
        public override void ResetTests()
        {
            base.ResetTests();
            Eccentricity.Tests.Clear();
            ErrorOfIndication.Tests.Clear();
            Repeatability.Tests.Clear();
            Temperature.Tests.Clear();
        }

        public override IEnumerable<PRIRONOR.Certificates.Common.Models.Screen> RestoreCertificate()
        {
            // Collects the base list of screens to remove, then clears the tests before copying
            // the runs from the restored certificate.
            var screensToRemove = base.RestoreCertificate();
            ResetTests();

            // Deserialized from RestoredFrom; the runs are cloned from it, so later edits here do
            // not change that deserialized copy.
            var restoredCertificate = this.RestoredFrom.Deserialize(this.GetType()) as DkdCertificate;

            Eccentricity = restoredCertificate.Eccentricity.Clone();
            ErrorOfIndication = restoredCertificate.ErrorOfIndication.Clone();
            Repeatability = restoredCertificate.Repeatability.Clone();
            Temperature = restoredCertificate.Temperature.Clone();

            // Left join on (Name, Option): it keeps the clones of current screens that have no
            // matching screen in the restored certificate. The anonymous key compares names
            // exactly.
            var screens = this.Screens.Clone().Select(initialized => new { Screen = initialized, Key = new { Name = initialized.Name, Option = initialized.Option } })
                .GroupJoin(restoredCertificate.Screens.Select(restored => new { Screen = restored, Key = new { Name = restored.Name, Option = restored.Option } }),
                a => a.Key,
                b => b.Key,
                (a, gj) => new { a.Screen, gj })
                .SelectMany(a => a.gj.DefaultIfEmpty(), (a, joined) => new { a, joined })
                .Where(a => a.joined == null)
                .Select(a => a.a.Screen.Clone());


            var result = screensToRemove.Concat(screens);

            // Screens matching a selected screen by case-insensitive name and by option are
            // removed from this certificate.
            this.Screens.RemoveAll(s => screens.Any(r => r.Name.Equals(s.Name, StringComparison.InvariantCultureIgnoreCase) && r.Option == s.Option));

            return result;
        }

        /// <summary>
        /// True only for a resumed worksheet, through IsResumedWorksheet.
        /// </summary>
        public override bool RestoreTestFromWorksheet
        {
            get
            {
                return IsResumedWorksheet;
            }
        }
    }
}
