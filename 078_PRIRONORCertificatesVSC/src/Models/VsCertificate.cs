/*
 * Models a vehicle scale calibration certificate that is saved and restored as XML. Each Perform
 * flag creates or clears its test run object: eccentricity, error of indication, repeatability,
 * strain load, scale condition report or service recommendations. GetTolerence turns a test load
 * into an allowed error using the device and the tolerances process. SaveSummaryInformation works
 * out pass status and as-found/as-left uncertainty from the recorded readings.
 * StoreSpecificationData copies device details, test setup and per-point tolerances into the
 * specification. TechnicianInfo must be set, either by the constructor or by InitializeData,
 * before FormNumber or ServiceProviderLogo is first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Castle.Core;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using EquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.VSC.Calculations;
using PRIRONOR.Certificates.VSC.Models.Device;
using PRIRONOR.Certificates.VSC.Models.Eccentricity;
using PRIRONOR.Certificates.VSC.Models.ErrorOfIndication;
using PRIRONOR.Certificates.VSC.Models.Repeatability;
using PRIRONOR.Certificates.VSC.Models.StrainLoad;
using PRIRONOR.Certificates.VSC.Processes;
using PRIRONOR.CastleWindsor.Extensions;
using CommonServiceLocator;

namespace PRIRONOR.Certificates.VSC.Models
{
    /// <summary>
    /// The XmlInclude attributes tell XmlSerializer about CertificateCustomer and VsDevice, so
    /// members typed as their base classes can hold these types.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CertificateCustomer))]
    [XmlInclude(typeof(VsDevice))]
    public class VsCertificate : WeighingCertificate<CertificateCustomer, VsDevice, VsSpecificationData>, IVsCertificate
    {
        /// <summary>
        /// Both the constructor and Resume assign this code to DocumentTypeCode.
        /// </summary>
        public const string NormalDocumentTypeCode = "VSC";

        /// <summary>
        /// Backing fields for the Perform flags; their setters also replace the matching run
        /// object.
        /// </summary>
        private bool _performEccentricity;
        private bool _performErrorOfIndication;
        private bool _performRepeatability;
        private bool _performStrainLoad;
        private bool _performScaleConditionReport;
        private bool _performServiceRecommendations;
        /// <summary>
        /// Caches filled on first read of FormNumber and ServiceProviderLogo; later changes to
        /// TechnicianInfo are not picked up once a value is cached.
        /// </summary>
        private string _formNumber;
        private string _serviceProviderLogo;

        #region Properties

        /// <summary>
        /// Fixed test-point bounds; XmlIgnore keeps them out of the XML.
        /// </summary>
        [XmlIgnore]
        public int MinErrorOfIndicationTestPoints => 1;

        [XmlIgnore]
        public int MaxErrorOfIndicationTestPoints => 20;

        [XmlIgnore]
        public int MinStrainLoadTestPoints => 1;

        [XmlIgnore]
        public int MaxStrainLoadTestPoints => 10;

        [XmlIgnore]
        public int MinRepeatabilityTestPoints => 3;

        [XmlIgnore]
        public int MaxRepeatabilityTestPoints => 10;

        /// <summary>
        /// Not serialized, so both flags read false after the certificate is deserialized.
        /// </summary>
        [XmlIgnore]
        public bool AsFoundPerformed { get; set; }

        [XmlIgnore]
        public bool AsLeftPerformed { get; set; }

        /// <summary>
        /// GetTolerence reads this property, not ApplicableTolerancesProcess, and neither
        /// constructor assigns it, so it must be set before any tolerance is requested.
        /// </summary>
        [XmlIgnore]
        public IApplicableTolerancesProcess Tolerances { get; set; }

        /// <summary>
        /// The getter always reports GetCertificateVersion(), and the empty setter drops any value
        /// read from XML. XmlSerializer only writes public read/write properties, which is why the
        /// setter exists.
        /// </summary>
        [XmlAttribute(AttributeName = "modelVersion", Namespace = "http://www.scalevendor.example/em/certificate")]
        public string ModelVersion
        {
            get { return GetCertificateVersion(); }
            set { }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// The parameterless constructor is needed for XML deserialization. It sets the document
        /// type code, today's date, with the time of day removed, and an empty list of weights.
        /// </summary>
        public VsCertificate()
        {
            DocumentTypeCode = NormalDocumentTypeCode;
            CalibrationDate = DateTime.Now.Date;
            SelectedWeights = new List<WeightEquipment>();
        }

        /// <summary>
        /// Used when the certificate is built through injection; chaining to this() keeps the type
        /// code, today's date and the empty weight list.
        /// </summary>
        public VsCertificate(ITechnicianInfo technicianInfo, IUncertaintyCalculations uncertaintyCalculations,
            IApplicableTolerancesProcess applicableTolerancesProcess)
            : this()
        {
            TechnicianInfo = technicianInfo;
            UncertaintyCalculations = uncertaintyCalculations;
            ApplicableTolerancesProcess = applicableTolerancesProcess;
        }

        #endregion Constructors

        #region Options

        /// <summary>
        /// XmlIgnore means this is null after deserialization until InitializeData resolves it.
        /// </summary>
        [XmlIgnore]
        [MustWire]
        public ITechnicianInfo TechnicianInfo { get; set; }

        /// <summary>
        /// Every assignment replaces the run, even true over true, and an empty EccentricityRun
        /// drops any recorded readings. False sets Eccentricity to null. Setting the flag first and
        /// the run afterwards keeps the assigned run; doing it the other way round wipes it.
        /// </summary>
        public bool PerformEccentricity
        {
            get { return _performEccentricity; }
            set
            {
                _performEccentricity = value;
                Eccentricity = _performEccentricity ? new EccentricityRun() : null;
            }
        }

        /// <summary>
        /// Null whenever PerformEccentricity was last set to false; code reading it checks the flag
        /// first.
        /// </summary>
        [DoNotWire]
        public EccentricityRun Eccentricity { get; set; }

        /// <summary>
        /// Follows the same pattern as PerformEccentricity: any assignment discards the existing
        /// ErrorOfIndication run.
        /// </summary>
        public bool PerformErrorOfIndication
        {
            get { return _performErrorOfIndication; }
            set
            {
                _performErrorOfIndication = value;
                ErrorOfIndication = _performErrorOfIndication ? new ErrorOfIndicationRun() : null;
            }
        }

        [DoNotWire]
        public ErrorOfIndicationRun ErrorOfIndication { get; set; }

        /// <summary>
        /// Any assignment replaces Repeatability with a new run or null.
        /// </summary>
        public bool PerformRepeatability
        {
            get { return _performRepeatability; }
            set
            {
                _performRepeatability = value;
                Repeatability = _performRepeatability ? new RepeatabilityRun() : null;
            }
        }

        [DoNotWire]
        public RepeatabilityRun Repeatability { get; set; }

        /// <summary>
        /// Any assignment replaces StrainLoad with a new run or null.
        /// </summary>
        public bool PerformStrainLoad
        {
            get { return _performStrainLoad; }
            set
            {
                _performStrainLoad = value;
                StrainLoad = _performStrainLoad ? new StrainLoadRun() : null;
            }
        }

        [DoNotWire]
        public StrainLoadRun StrainLoad { get; set; }

        /// <summary>
        /// Any assignment replaces ScaleConditionReport with a new run or null.
        /// </summary>
        public bool PerformScaleConditionReport
        {
            get { return _performScaleConditionReport; }
            set
            {
                _performScaleConditionReport = value;
                ScaleConditionReport = _performScaleConditionReport ? new ScaleConditionReportRun() : null;
            }
        }

        [DoNotWire]
        public ScaleConditionReportRun ScaleConditionReport { get; set; }

        /// <summary>
        /// Any assignment replaces ServiceRecommendations with a new run or null.
        /// </summary>
        public bool PerformServiceRecommendations
        {
            get { return _performServiceRecommendations; }
            set
            {
                _performServiceRecommendations = value;
                ServiceRecommendations = _performServiceRecommendations ? new ServiceRecommendationsRun() : null;
            }
        }

        [DoNotWire]
        public ServiceRecommendationsRun ServiceRecommendations { get; set; }
        #endregion

        #region Information

        /// <summary>
        /// Needs TechnicianInfo to be non-null on the first read; after that the cached value is
        /// returned.
        /// </summary>
        public string FormNumber =>
            _formNumber ?? (_formNumber = TechnicianInfo.FormNumber);

        /// <summary>
        /// The logo is resized once, and the resized image is cached for later reads.
        /// </summary>
        public string ServiceProviderLogo =>
            _serviceProviderLogo ?? (_serviceProviderLogo = LogoResizer.ResizeLogoImage(TechnicianInfo.ServiceProviderLogo));

        /// <summary>
        /// Chooses which device interval GetTolerence uses; GetTolerence calls .Value on this and
        /// on the tolerance type, so both must be set first.
        /// </summary>
        public VehicleScaleCertificateTypes? VehicleScaleCertificateType { get; set; }

        public VehicleScaleApplicableToleranceTypes? VehicleScaleApplicableToleranceType { get; set; }

        /// <summary>
        /// SaveUncertainty passes the class of every weight in this list, duplicates included, to
        /// the uncertainty calculation; Resume changes weights typed Other to LiftingKit.
        /// </summary>
        public List<WeightEquipment> SelectedWeights { get; set; }

        public string Remarks { get; set; }

        public DateTime CalibrationDate { get; set; }

        public DateTime NextCalibrationDate { get; set; }

        /// <summary>
        /// Set by SaveUncertainty: the as-found value is recomputed on every summary save, the
        /// as-left value only for Options.AsLeft.
        /// </summary>
        [DoNotWire]
        public MeasurementUncertainty UncertaintyAsFound { get; set; }

        [DoNotWire]
        public MeasurementUncertainty UncertaintyAsLeft { get; set; }

        /// <summary>
        /// Set by SaveSummaryInformation; it is not kept up to date as test results change.
        /// </summary>
        public bool AllTestsPassed { get; set; }

        public string CustomerContact { get; set; }

        public string CustomerContactEmail { get; set; }

        public string CustomerContactPhone { get; set; }

        public ContactPosition? CustomerContactPosition { get; set; }

        public CustomerContactInustry? CustomerContactInustry { get; set; }

        /// <summary>
        /// For Mexico certificates the interval is the verification value for the load; otherwise
        /// it is the readability. The load divided by the interval gives a count of intervals, and
        /// Tolerances maps that count, the device class and the two certificate settings to a
        /// multiplier. The tolerance is multiplier × interval. Example: a load of 10000 with an
        /// interval of 20 gives 500 intervals; a multiplier of 2 returns 40.
        /// </summary>
        public double GetTolerence(double testLoad, CurrentTest? _test)
        {
            // Negative loads return 0 and never reach the device or the tolerances process; a load
            // of 0 still goes through and gives 0 intervals.
            if (testLoad < 0)
                return 0;

            var value = VehicleScaleCertificateType == VehicleScaleCertificateTypes.Mexico
                ? Device.GetVerification(testLoad)
                : Device.GetReadability(testLoad);

            var numberOfEis = testLoad / value;

            var multiplier = Tolerances.GetMultiplier(numberOfEis, Device.Class,
                VehicleScaleCertificateType.Value, VehicleScaleApplicableToleranceType.Value, _test);

            return multiplier * value;
        }
        /// <summary>
        /// Passes no current test, so the multiplier is chosen without test-specific rules.
        /// </summary>
        public double GetTolerence(double testLoad)
        {
            return GetTolerence(testLoad, null);
        }
        #endregion

        /// <summary>
        /// Only the three-argument constructor assigns this; after deserialization it stays null
        /// unless something else sets it.
        /// </summary>
        [XmlIgnore]
        [MustWire]
        public IUncertaintyCalculations UncertaintyCalculations { get; set; }

        /// <summary>
        /// Get-only, so it is set only by the three-argument constructor and is not written to XML.
        /// </summary>
        public IApplicableTolerancesProcess ApplicableTolerancesProcess { get; }

        #region Methods

        /// <summary>
        /// A test that is not performed counts as passed. The scale condition report and service
        /// recommendations never affect the result. Eccentricity reports Passed on the run itself,
        /// while the other runs report it on their Test. Uncertainty is saved afterwards with the
        /// same option.
        /// </summary>
        public override void SaveSummaryInformation(Options option)
        {
            AllTestsPassed = (PerformEccentricity ? Eccentricity.Passed : true) &&
                             (PerformErrorOfIndication ? ErrorOfIndication.Test.Passed : true) &&
                             (PerformRepeatability ? Repeatability.Test.Passed : true) &&
                             (PerformStrainLoad ? StrainLoad.Test.Passed : true);
            SaveUncertainty(option);
        }

        /// <summary>
        /// Works out measurement uncertainty from the lowest-load eccentricity readings (left out
        /// when no eccentricity test is performed) and, when performed, the as-found
        /// error-of-indication readings. The as-left value is only recalculated for
        /// Options.AsLeft; otherwise UncertaintyAsLeft keeps whatever it held before.
        /// </summary>
        private void SaveUncertainty(Options option)
        {
            // One readability value with no range, shared by the as-found and as-left
            // calculations.
            var _readability = Device.GetReadability(RangeOption.None);
            // Picks the first eccentricity test with the lowest test load; only its position
            // readings feed the uncertainty. Without one, the eccentricity part is left out.
            var _valueAtMinLoad = PerformEccentricity && Eccentricity.Tests.Count > 0
                ? Eccentricity.Tests.FirstOrDefault(x => x.TestLoad == Eccentricity.Tests.Min(y => y.TestLoad)) : null;
            // Materialized once, so both uncertainty calls use the same class list.
            var _weightClasses = SelectedWeights.Select(x => x.Class).ToList();

            // Mid-span or section layouts give one reading per position that has a mid reading.
            // Other layouts give a near and a far reading per position that has both; with 4
            // complete positions that is 8 values. A missing eccentricity test gives an empty
            // list, while a missing error-of-indication test gives null.
            UncertaintyAsFound = UncertaintyCalculations.GetUncertainty(
                _valueAtMinLoad == null ? new List<double>() :
                _valueAtMinLoad.UseMidSpanPositions || _valueAtMinLoad.UseSectionPositions ? 
                _valueAtMinLoad.Positions.Where(x => x.MidAsFound != null).Select(x => x.MidAsFound.Reading.ActualValue).ToList() :
                _valueAtMinLoad.Positions.Where(x => x.NearAsFound != null && x.FarAsFound != null).SelectMany(x => new List<double>() {x.NearAsFound.Reading.ActualValue, x.FarAsFound.Reading.ActualValue }).ToList(),
                PerformErrorOfIndication ? ErrorOfIndication.Test.TestPoints.Select(x => x.AsFound.Reading.ActualValue).ToList() : null,
                _readability, _weightClasses);
                
            // As-left readings are only gathered for Options.AsLeft; for other options the earlier
            // as-left uncertainty is kept.
            if (option == Options.AsLeft)
            {
                // Uses the same layout rule and lowest-load test as the as-found list, but reads
                // the as-left values.
                var positionReadings = _valueAtMinLoad == null ? new List<double>() :
                _valueAtMinLoad.UseMidSpanPositions || _valueAtMinLoad.UseSectionPositions ?
                _valueAtMinLoad.Positions.Where(x => x.MidAsLeft != null).Select(x => x.MidAsLeft.Reading.ActualValue).ToList() :
                _valueAtMinLoad.Positions.Where(x => x.NearAsLeft != null && x.FarAsLeft != null).SelectMany(x => new List<double>() { x.NearAsLeft.Reading.ActualValue, x.FarAsLeft.Reading.ActualValue }).ToList();

                // Null when error of indication is not performed or any point lacks an as-left
                // reading. A test with no points passes TrueForAll and yields an empty list.
                var errorDeflection = PerformErrorOfIndication && ErrorOfIndication.Test.TestPoints.TrueForAll(x => x.AsLeft != null)
                    ? ErrorOfIndication.Test.TestPoints.Select(x => x.AsLeft.Reading.ActualValue).ToList()
                    : null;


                // No as-left eccentricity readings of a performed eccentricity test means no as-left
                // uncertainty is calculated, and the previous UncertaintyAsLeft value stays in place.
                if (_valueAtMinLoad == null || positionReadings.Count > 0)
                {
                    UncertaintyAsLeft = UncertaintyCalculations.GetUncertainty(positionReadings, errorDeflection, _readability, _weightClasses);
                }
            }
        }

        /// <summary>
        /// After the base resume, the watermark is cleared and the normal document type code is
        /// assigned again. Weights stored with type Other are then changed to LiftingKit in place.
        /// </summary>
        public override void Resume()
        {
            base.Resume();
            WaterMarkText = null;
            DocumentTypeCode = NormalDocumentTypeCode;

            foreach (var weight in SelectedWeights)
            {
                if (weight.Type == EquipmentType.Other)
                {
                    weight.Type = EquipmentType.LiftingKit;
                }
            }
        }

        public override XmlDocument Serialize()
        {
            // The serializer comes from the factory registered with the service locator, so a
            // locator must be configured before Serialize is called.
            using (var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<VsCertificate>())
            {
                var serialized = new System.Text.StringBuilder();
                // The XML is written to a string buffer and then parsed again, so the caller gets
                // an XmlDocument it can edit.
                using (var writer = XmlWriter.Create(serialized))
                {
                    serializer.Serialize(writer, this);
                    var xmlDoc = new System.Xml.XmlDocument();
                    xmlDoc.LoadXml(serialized.ToString());
                    return xmlDoc;
                }
            }
        }

        /// <summary>
        /// Keeps a TechnicianInfo that is already set, for example by the constructor, and
        /// otherwise resolves one from the locator; the resumed flag makes no difference here.
        /// </summary>
        public override void InitializeData(bool resumed)
        {
            TechnicianInfo = TechnicianInfo ?? ServiceLocator.Current.GetInstance<ITechnicianInfo>();
        }

        /// <summary>
        /// Overwriting builds a new VsDevice from the service device. Otherwise the existing device
        /// is updated in place, and nothing happens when there is no device yet.
        /// </summary>
        protected override void InitializeDevice(PRIRONOR.Certificates.Common.ArmService.Device device, bool overwriteCertificateData)
        {
            if (overwriteCertificateData)
            {
                Device = new VsDevice(device);
            }
            else
            {
                Device?.Initialize(device);
            }
        }

        /// <summary>
        /// The customer is only replaced when overwriting; otherwise any existing customer stays as
        /// it is.
        /// </summary>
        protected override void InitializeCustomer(Customer customer, PRIRONOR.Certificates.Common.ArmService.Device device, bool overwriteCertificateData)
        {
            if (overwriteCertificateData)
            {
                Customer = new CertificateCustomer(customer, device);
            }
        }

        /// <summary>
        /// Loads the specification stored for this device and certificate code, which
        /// StoreSpecificationData later fills.
        /// </summary>
        public override void LoadSpecification()
        {
            Specification = WeighingSpecificationData.Load<VsSpecificationData>(Device, Code);
        }

        /// <summary>
        /// Base data is stored first, then device details, then each test's setup. A test that is
        /// not performed only gets its Perform flag written as false; its earlier stored settings
        /// and point lists are left untouched.
        /// </summary>
        public override void StoreSpecificationData()
        {
            base.StoreSpecificationData();

            Specification.VehicleScaleCertificateType = VehicleScaleCertificateType;
            Specification.VehicleScaleApplicableToleranceType = VehicleScaleApplicableToleranceType;
            Specification.PlatformApprovalNumber = Device.PlatformApprovalNumber;
            Specification.LoadCellManufacturer = Device.LoadCellManufacturer;
            Specification.LoadCellModel = Device.LoadCellModel;
            Specification.LoadCellType = Device.LoadCellType;
            Specification.CustomLoadCellType = Device.CustomLoadCellType;
            Specification.IndicatorApprovalNumber = Device.IndicatorApprovalNumber;
            Specification.IndicatorCapacity = Device.IndicatorCapacity;
            Specification.IndicatorManufacturer = Device.IndicatorManufacturer;
            Specification.IndicatorModel = Device.IndicatorModel;
            Specification.IndicatorSerialNumber = Device.IndicatorSerialNumber;
            Specification.Peripheral1SerialNumber = Device.Peripheral1SerialNumber;
            Specification.Peripheral1Type = Device.Peripheral1Type;
            Specification.CustomPeripheral1Type = Device.CustomPeripheral1Type;
            Specification.Peripheral1Manufacturer = Device.Peripheral1Manufacturer;
            Specification.Peripheral1Model = Device.Peripheral1Model;
            Specification.Peripheral2SerialNumber = Device.Peripheral2SerialNumber;
            Specification.Peripheral2Type = Device.Peripheral2Type;
            Specification.CustomPeripheral2Type = Device.CustomPeripheral2Type;
            Specification.Peripheral2Manufacturer = Device.Peripheral2Manufacturer;
            Specification.Peripheral2Model = Device.Peripheral2Model;
            Specification.PlatformSize = Device.PlatformSize;
            Specification.PlatformUnitOfMeasure = Device.PlatformUnitOfMeasure;
            Specification.DeckMaterial = Device.DeckMaterial;
            Specification.CustomDeckMaterial = Device.CustomDeckMaterial;
            Specification.ApproachMaterial = Device.ApproachMaterial;
            Specification.CustomApproachMaterial = Device.CustomApproachMaterial;
            Specification.ApproximateTemperatureUnitOfMeasure = Device.ApproximateTemperatureUnitOfMeasure;
            Specification.FoundationType = Device.FoundationType;
            Specification.MinimumWeight = Device.MinimumWeight;
            Specification.ScaleBlanksAt = Device.ScaleBlanksAt;
            Specification.SealedOnArrival = Device.SealedOnArrival;
            Specification.TrucksPerDay = Device.TrucksPerDay;
            Specification.AgeOfScale = Device.AgeOfScale;
            Specification.RfiEmiTests = Device.RfiEmiTests;

            // The platform layout and position options are copied only when eccentricity ran,
            // because Eccentricity is null otherwise.
            Specification.PerformEccentricity = PerformEccentricity;
            if (PerformEccentricity)
            {
                Specification.TypeOfEccentricityPlatform = Eccentricity.PlatformType;
                Specification.NumberOfEccentricitySections1 = Eccentricity.NumberOfSections1;
                Specification.NumberOfEccentricitySections2 = Eccentricity.NumberOfSections2;
                Specification.NumberOfEccentricitySections3 = Eccentricity.NumberOfSections3;
                Specification.UseIndividualLoadCells = Eccentricity.UseIndividualLoadCells;
                Specification.UseMidSpanPositions = Eccentricity.UseMidSpanPositions;
                Specification.UseSectionPositions = Eccentricity.UseSectionPositions;
            }

            Specification.PerformErrorOfIndication = PerformErrorOfIndication;
            if (PerformErrorOfIndication)
            {
                // The counts of increasing and decreasing points and the decreasing option come
                // from the run; the points themselves are stored further down.
                Specification.NumberOfErrorOfIndicationTestPoints = ErrorOfIndication.IncreasingTestPoints;
                Specification.PerformDecreasingErrorOfIndicationTest = ErrorOfIndication.PerformDecreasing;
                Specification.NumberOfDecreasingErrorOfIndicationTestPoints = ErrorOfIndication.DecreasingTestPoints;
            }

            Specification.PerformRepeatability = PerformRepeatability;
            if (PerformRepeatability)
            {
                Specification.NumberOfRepeatabilityTestPoints = Repeatability.TestPoints;
            }

            Specification.PerformStrainLoad = PerformStrainLoad;
            if (PerformStrainLoad)
            {
                Specification.NumberOfStrainLoadTestPoints = StrainLoad.TestPoints;
            }

            Specification.PerformScaleConditionReport = PerformScaleConditionReport;

            Specification.PerformServiceRecommendations = PerformServiceRecommendations;

            // The point list is cleared and rebuilt, so it matches the current test points one to
            // one.
            if (PerformErrorOfIndication)
            {
                Specification.ErrorOfIndicationPoints.Clear();
                foreach (var point in ErrorOfIndication.Test.TestPoints)
                {
                    // The tolerance comes from the as-found reading when there is one, and
                    // otherwise from the as-left reading.
                    Specification.ErrorOfIndicationPoints.Add(new VsSpecificationData.TestLoadSpecificationData()
                    {
                        TestLoad = (double)point.TestLoad,
                        TestPoint = point.TestPoint,
                        Tolerance = (double)(point.AsFound != null ? point.AsFound.Tolerance : point.AsLeft.Tolerance)
                    });
                }
            }

            if (PerformRepeatability)
            {
                // Repeatability uses one load and one tolerance for the whole test, stored as
                // nullable doubles.
                Specification.RepeatabilityTestLoad = (double?)Repeatability.Test.TestLoad;
                Specification.RepeatabilityTolerance = (double?)Repeatability.Test.Tolerance;
            }

            if (PerformStrainLoad)
            {
                Specification.StrainLoadTestPoints.Clear();
                // For strain load, the stored TestLoad is the weight applied at each point.
                foreach (var point in StrainLoad.Test.TestPoints)
                {
                    Specification.StrainLoadTestPoints.Add(new VsSpecificationData.TestLoadSpecificationData()
                    {
                        TestLoad = (double)point.WeightsApplied,
                        TestPoint = point.TestPoint,
                        Tolerance = (double)point.Tolerance
                    });
                }
            }

            if (PerformEccentricity)
            {
                Specification.EccentricityTestPoints.Clear();
                // Each eccentricity test is stored with its Position in TestPoint, one entry per
                // test in Tests order.
                foreach (var point in Eccentricity.Tests)
                {
                    Specification.EccentricityTestPoints.Add(new VsSpecificationData.TestLoadSpecificationData()
                    {
                        TestLoad = (double)point.TestLoad,
                        TestPoint = point.Position,
                        Tolerance = (double)point.Tolerance
                    });
                }
            }

            // Condition ratings are copied only when the report is performed; the indicator rating
            // is cast to the optional condition enum the specification uses.
            if (PerformScaleConditionReport)
            {
                Specification.LastPerformedDate = ScaleConditionReport.LastPerformedDate;
                Specification.WeighbridgeCondition = ScaleConditionReport.WeighbridgeCondition;
                Specification.DeckCondition = ScaleConditionReport.DeckCondition;
                Specification.RampCondition = ScaleConditionReport.RampCondition;
                Specification.GapCoversCondition = ScaleConditionReport.GapCoversCondition;
                Specification.BumpersCondition = ScaleConditionReport.BumpersCondition;
                Specification.TransitionsCondition = ScaleConditionReport.TransitionsCondition;
                Specification.ApproachCondition = ScaleConditionReport.ApproachCondition;
                Specification.GuardRailsCondition = ScaleConditionReport.GuardRailsCondition;
                Specification.FoundationOverallCondition = ScaleConditionReport.FoundationOverallCondition;
                Specification.FoundationDrainageCondition = ScaleConditionReport.FoundationDrainageCondition;
                Specification.LoadCellOverallCondition = ScaleConditionReport.LoadCellOverallCondition;
                Specification.LoadCellWiringCondition = ScaleConditionReport.LoadCellWiringCondition;
                Specification.LoadCellConduitCondition = ScaleConditionReport.LoadCellConduitCondition;
                Specification.LoadCellReceiverCondition = ScaleConditionReport.LoadCellReceiverCondition;
                Specification.LoadCellJunctionBoxCondition = ScaleConditionReport.LoadCellJunctionBoxCondition;
                Specification.CheckRodCondition = ScaleConditionReport.CheckRodCondition;
                Specification.TotalizerCondition = ScaleConditionReport.TotalizerCondition;
                Specification.BearingCondition = ScaleConditionReport.BearingCondition;
                Specification.SuspensionLinkCondition = ScaleConditionReport.SuspensionLinkCondition;
                Specification.HydraulicLineCondition = ScaleConditionReport.HydraulicLineCondition;
                Specification.MechanicalPivotCondition = ScaleConditionReport.MechanicalPivotCondition;
                Specification.IndicatorCondition = (OptionalGeneralConditionOptions?)ScaleConditionReport.IndicatorCondition;
            }
        }

        #endregion Methods
    }
}
