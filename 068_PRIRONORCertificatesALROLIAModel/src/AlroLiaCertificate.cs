/*
 * Models one vehicle-scale calibration certificate. It holds the customer, the device and the
 * specification data, plus one optional run object for each test section, and that run exists only
 * while its Perform flag is true. Tolerances are computed from the applicable-tolerance
 * multiplier, scaled by the device's readability. The summary step decides pass or fail and then
 * works out the as-found and as-left uncertainty from the recorded eccentricity and
 * weighing-performance readings. StoreSpecificationData copies the device details and the test
 * setup into the specification. The certificate is written to XML by a serializer taken from the
 * service locator. The wired services and the certificate and tolerance types must be set before
 * GetTolerance or SaveSummaryInformation is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ALROLIA.Calculations;
using PRIRONOR.Certificates.ALROLIA.Models.Specification;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.ALROLIA.Processes;
using PRIRONOR.Certificates.ALROLIA.Models.Eccentricity;
using PRIRONOR.Certificates.ALROLIA.Models.WeighingPerformance;
using PRIRONOR.Certificates.ALROLIA.Models.Repeatability;
using Castle.Core;
using CommonServiceLocator;
using System.IO;

namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// The XmlInclude attributes name the concrete customer and device types for the XML
    /// serializer. The services marked XmlIgnore are never written, so a certificate read back from
    /// XML has them null until they are set again.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CertificateCustomer))]
    [XmlInclude(typeof(AlroLiaDevice))]
    public class AlroLiaCertificate : WeighingCertificate<CertificateCustomer, AlroLiaDevice, AlroLiaSpecificationData>, IOVscCertificate
    {
        /// <summary>
        /// Sets the defaults that every certificate starts with: the normal document type code,
        /// today's date with the time part dropped, empty weight and change-point lists, both skip
        /// flags false, and the options mapping. The wiring constructor runs this first through
        /// this().
        /// </summary>
        public AlroLiaCertificate()
        {
            DocumentTypeCode = NormalDocumentTypeCode;
            CalibrationDate = DateTime.Now.Date;
            MPEChangePoints = new List<MPEChangePoint>();
            SelectedWeights = new List<WeightEquipment>();
            SkipToServiceRecommendations = false;
            SkipAsFoundWeighingPerformance = false;
            InitializeUniqueOptionsToOptionsMapping();
        }

        /// <summary>
        /// Builds a certificate with its services. technicianInfo must not be null, because its
        /// form number, verifier id and logo are read straight away.
        /// </summary>
        public AlroLiaCertificate(ITechnicianInfo technicianInfo,
                               IUncertaintyCalculations uncertaintyCalculations,
                               IApplicableTolerancesProcess tolerances)
            : this()
        {
            TechnicianInfo = technicianInfo;
            UncertaintyCalculations = uncertaintyCalculations;
            Tolerances = tolerances;
            FormNumber = TechnicianInfo.VsaFormNumber;
            VerifierId = TechnicianInfo.VsaVerifierId;

            // The logo is resized once and stored as a string. Later changes to the technician's
            // logo do not reach an existing certificate.
            ServiceProviderLogo = LogoResizer.ResizeLogoImage(TechnicianInfo.ServiceProviderLogo);
        }

        /// <summary>
        /// The getter asks GetCertificateVersion each time, and the setter throws away any value.
        /// The public setter is there so the XML serializer, which writes only read/write
        /// properties, emits the attribute. Any version read back from XML is ignored.
        /// </summary>
        [XmlAttribute(AttributeName = "modelVersion", Namespace = "http://certificates.example/em/certificate")]
        public string ModelVersion
        {
            get { return GetCertificateVersion(); }
            set {}
        }

        /// <summary>
        /// Assigned by the default constructor and again by Resume, which also clears the
        /// watermark.
        /// </summary>
        private const string NormalDocumentTypeCode = "ALROLIA";

        /// <summary>
        /// These three services are read by GetTolerance, SaveUncertainty and the wiring
        /// constructor. They are set by the constructor or property by property, and they are never
        /// serialized.
        /// </summary>
        [MustWire]
        [XmlIgnore]
        public ITechnicianInfo TechnicianInfo { get; set; }

        [MustWire]
        [XmlIgnore]
        public IUncertaintyCalculations UncertaintyCalculations { get; set; }

        [MustWire]
        [XmlIgnore]
        public IApplicableTolerancesProcess Tolerances { get; set; }

        /// <summary>
        /// Fixed limits on test-point counts: increasing 5 to 15, decreasing 3 to 5, repeatability
        /// 3 to 10. This class only exposes them and does not check any run against them.
        /// </summary>
        [XmlIgnore]
        public int MinWeighingPerformanceIncreasingTestPoints
        {
            get { return 5; }
        }

        [XmlIgnore]
        public int MaxWeighingPerformanceIncreasingTestPoints
        {
            get { return 15; }
        }

        [XmlIgnore]
        public int MinWeighingPerformanceDecreasingTestPoints
        {
            get { return 3; }
        }

        [XmlIgnore]
        public int MaxWeighingPerformanceDecreasingTestPoints
        {
            get { return 5; }
        }

        [XmlIgnore]
        public int MinRepeatabilityTestPoints
        {
            get { return 3; }
        }

        [XmlIgnore]
        public int MaxRepeatabilityTestPoints
        {
            get { return 10; }
        }

        /// <summary>
        /// Not serialized, so both flags read false after a certificate is loaded from XML.
        /// </summary>
        [XmlIgnore]
        public bool AsFoundPerformed { get; set; }

        [XmlIgnore]
        public bool AsLeftPerformed { get; set; }

        /// <summary>
        /// Serialized. When true, SaveSummaryInformation skips the uncertainty step entirely. The
        /// default constructor and ResetAfterConfigurationChange both set it back to false.
        /// </summary>
        public bool SkipToServiceRecommendations { get; set; }

        /// <summary>
        /// When true, the as-found uncertainty is computed without weighing-performance readings;
        /// null is passed in their place.
        /// </summary>
        public bool SkipAsFoundWeighingPerformance { get; set; }


        /// <summary>
        /// Each Perform flag owns its run. Setting the flag to true always creates a fresh, empty
        /// run, even when the flag was already true, and setting it to false makes the run null. So
        /// code must read the flag before using the run, and a run assigned directly is lost if the
        /// flag is set afterwards.
        /// </summary>
        private bool _performEccentricity;

        public bool PerformEccentricity
        {
            get { return _performEccentricity; }
            set
            {
                _performEccentricity = value;
                // For example, setting PerformEccentricity to true on a certificate with recorded
                // positions discards them and leaves a new EccentricityRun.
                Eccentricity = _performEccentricity ? new EccentricityRun() : null;
            }
        }

        [DoNotWire]
        public EccentricityRun Eccentricity { get; set; }


        private bool _performWeighingPerformance;

        public bool PerformWeighingPerformance
        {
            get { return _performWeighingPerformance; }
            set
            {
                _performWeighingPerformance = value;
                // As with eccentricity, re-enabling replaces any recorded test points with a new,
                // empty run.
                WeighingPerformance = _performWeighingPerformance ? new WeighingPerformanceRun() : null;
            }
        }

        [DoNotWire]
        public WeighingPerformanceRun WeighingPerformance { get; set; }


        private bool _performRepeatability;

        public bool PerformRepeatability
        {
            get { return _performRepeatability; }
            set
            {
                _performRepeatability = value;
                // The repeatability run and its test loads are read by StoreSpecificationData and
                // SaveSummaryInformation only while this flag is true.
                Repeatability = _performRepeatability ? new RepeatabilityRun() : null;
            }
        }

        [DoNotWire]
        public RepeatabilityRun Repeatability { get; set; }

        private bool _performScaleConditionReport;

        public bool PerformScaleConditionReport
        {
            get { return _performScaleConditionReport; }
            set
            {
                _performScaleConditionReport = value;
                // Only the condition fields of this run are copied into the specification, in
                // StoreSpecificationData.
                ScaleConditionReport = _performScaleConditionReport ? new ScaleConditionReportRun() : null;
            }
        }

        [DoNotWire]
        public ScaleConditionReportRun ScaleConditionReport { get; set; }

        private bool _performServiceRecommendations;

        public bool PerformServiceRecommendations
        {
            get { return _performServiceRecommendations; }
            set
            {
                _performServiceRecommendations = value;
                // SaveSummaryInformation leaves this run out of the pass/fail result, while
                // StoreSpecificationData stores its flag.
                ServiceRecommendations = _performServiceRecommendations ? new ServiceRecommendationsRun() : null;
            }
        }

        [DoNotWire]
        public ServiceRecommendationsRun ServiceRecommendations { get; set; }

        private bool _performAdditionalTestProcedures;

        public bool PerformAdditionalTestProcedures
        {
            get { return _performAdditionalTestProcedures; }
            set
            {
                _performAdditionalTestProcedures = value;
                // The summary reads Passed on this run itself, where every other section reads
                // Test.Passed.
                AdditionalTestProcedures = _performAdditionalTestProcedures ? new AdditionalTestProceduresRun() : null;
            }
        }

        [DoNotWire]
        public AdditionalTestProceduresRun AdditionalTestProcedures { get; set; }

        public string FormNumber { get; set; }

        public string VerifierId { get; set; }

        public string ServiceProviderLogo { get; set; }

        /// <summary>
        /// GetTolerance reads both nullable types with .Value, so calling it while either one is
        /// null throws InvalidOperationException. The OIML tolerance type is read even when the
        /// certificate type is not OIML.
        /// </summary>
        public VehicleScaleCertificateTypes? VehicleScaleCertificateType { get; set; }

        public VehicleScaleApplicableOIMLToleranceTypes? VehicleScaleApplicableOimlToleranceType { get; set; }

        /// <summary>
        /// The Class of each selected weight is passed to the uncertainty calculation. Duplicates
        /// are kept, and an empty list passes no classes.
        /// </summary>
        public List<WeightEquipment> SelectedWeights { get; set; }

        public string Remarks { get; set; }
        public DateTime CalibrationDate { get; set; }
        public DateTime NextCalibrationDate { get; set; }
        public List<MPEChangePoint> MPEChangePoints { get; set; }
           
        [DoNotWire]
        public MeasurementUncertainty UncertaintyAsFound { get; set; }

        [DoNotWire]
        public MeasurementUncertainty UncertaintyAsLeft { get; set; }

        /// <summary>
        /// Written only by SaveSummaryInformation; it goes stale if the test results change
        /// afterwards.
        /// </summary>
        public bool AllTestsPassed { get; set; }

        /// <summary>
        /// The getter builds a new translatable item from a fixed key on every call, and the setter
        /// ignores its value.
        /// </summary>
        [DoNotWire]
        public GenericTranslatableItem<string> TranslatedProcedureStatement
        {
            get { return GenericTranslatableItem<string>.Create("TranslatedProcedureStatement"); }
            set { }
        }

        public string CustomerContact { get; set; }
        public string CustomerContactEmail { get; set; }
        public string CustomerContactPhone { get; set; }

        public ContactPosition? CustomerContactPosition { get; set; }
        public CustomerContactIndustry? CustomerContactInustry { get; set; }

        /// <summary>
        /// Clears only the two skip flags. The test runs and their data are left as they are.
        /// </summary>
        public override void ResetAfterConfigurationChange()
        {
            SkipToServiceRecommendations = false;
            SkipAsFoundWeighingPerformance = false;
        }

        /// <summary>
        /// Get the applicable tolerance for a given load
        /// </summary>
        /// <param name="testLoad">gross test load</param>
        /// <returns>applicable error tolerance for point, in "d"</returns>
        public double GetTolerance(double testLoad)
        {
            // A negative load gets a tolerance of zero, and the device is never queried for it.
            if (testLoad < 0)
            {
                return 0;
            }

            double verification;

            // OIML and Mexico certificates divide the load by the verification interval. Every
            // other type divides by the readability. Either way the multiplier is then scaled by
            // the readability. Example: load 10000 with e = 10 and d = 5 on an OIML certificate
            // gives x = 1000 and a result of 5 times the multiplier for x = 1000. A non-OIML
            // certificate gives x = 2000 instead.
            if (VehicleScaleCertificateType.Value == VehicleScaleCertificateTypes.OIML || VehicleScaleCertificateType.Value == VehicleScaleCertificateTypes.Mexico)
            {
                verification = Device.GetVerification(testLoad); 
            }
            else
            {
                verification = Device.GetReadability(testLoad);
            }
            
            // An interval of zero makes x infinite or NaN, because nothing here guards the
            // division.
            var x = testLoad / verification;

            return Tolerances.GetMultiplier(
                        x,
                        Device.Class,
                        VehicleScaleCertificateType.Value,
                        VehicleScaleApplicableOimlToleranceType.Value)
                * (Device.GetReadability(testLoad));
        }

        /// <summary>
        /// Get the applicable tolerance for a given load.
        /// This method is used to get tolerance of a point in a Repeatability Test.
        /// </summary>
        /// <param name="testLoad">gross test load</param>
        /// <returns>applicable error tolerance for point, in "d"</returns>
        public double GetTolerance(double testLoad, double verification)
        {
            // The caller supplies the interval, and this overload uses the same value both for the
            // ratio and as the scale. Example: load 500 with verification 2 gives x = 250 and a
            // result of 2 times the multiplier for x = 250. Negative loads are not special-cased
            // here.
            var x = testLoad / verification;

            return Tolerances.GetMultiplier(
                        x,
                        Device.Class,
                        VehicleScaleCertificateType.Value,
                        VehicleScaleApplicableOimlToleranceType.Value)
                * verification;
        }

        public override void SaveSummaryInformation(Options option)
        {
            // A section that was not performed counts as passed, so a certificate with no sections
            // performed gets true. The short-circuit means a run is dereferenced only when its
            // flag is set.
            AllTestsPassed = (PerformEccentricity == false || Eccentricity.Test.Passed) &&
                       (PerformWeighingPerformance == false || WeighingPerformance.Test.Passed) &&
                       (PerformRepeatability == false || Repeatability.Test.Passed) &&
                       (PerformAdditionalTestProcedures == false || AdditionalTestProcedures.Passed);

            // The uncertainty is saved after the pass/fail flag and is skipped entirely in
            // skip-to-recommendations mode. Both uncertainty values then keep whatever they held
            // before.
            if (SkipToServiceRecommendations == false)
                SaveUncertainty(option);
        }

        private void SaveUncertainty(Options option)
        {
            // The finest range's readability is used for both passes, whatever loads were tested.
            var readability = Device.GetReadability(RangeOption.FinestRange);
            List<string> classifications;

            // Without an eccentricity test, its part is left out.
            var eccentricityTest = PerformEccentricity ? Eccentricity.Test : null;

            // The same weight classes are used for the as-found and the as-left calculation.
            classifications = SelectedWeights.Select(x => x.Class).ToList();

            // as found
            UncertaintyAsFound = UncertaintyCalculations.GetUncertainty(
                eccentricityTest == null ? new List<double>() :
                eccentricityTest.UseMidSpanPositions || eccentricityTest.UseSectionPositions
                    ? eccentricityTest.Positions.Where(x => x.MidAsFound != null).Select(x => x.MidAsFound.Reading.ActualValue).ToList()
                    : eccentricityTest.Positions.Where(x => x.NearAsFound != null && x.FarAsFound != null).SelectMany(x => new List<double> { x.NearAsFound.Reading.ActualValue, x.FarAsFound.Reading.ActualValue }).ToList(),
                PerformWeighingPerformance && SkipAsFoundWeighingPerformance == false
                    ? WeighingPerformance.Test.TestPoints.Where(x => x.AsFound != null).Select(x => x.AsFound.SubstitutionLoadType != null && x.AsFound.SubstitutionLoadType == "SUB" ? x.AsFound.Reading.ActualValue : x.AsFound.TestLoad.ActualValue).ToList()
                    : null,
                readability,
                classifications);

            // As-left uncertainty is computed only when the final screen saves both passes. Otherwise
            // UncertaintyAsLeft keeps any earlier value.
            if ((option & Options.AsLeft) != 0)
            {
                // as left
                var eccentricityReadingsAsLeft = eccentricityTest == null ? new List<double>() :
                    eccentricityTest.UseMidSpanPositions || eccentricityTest.UseSectionPositions
                        ? eccentricityTest.Positions.Where(x => x.MidAsLeft != null).Select(x => x.MidAsLeft.Reading.ActualValue).ToList()
                        : eccentricityTest.Positions.Where(x => x.NearAsLeft != null && x.FarAsLeft != null).SelectMany(x => new List<double> { x.NearAsLeft.Reading.ActualValue, x.FarAsLeft.Reading.ActualValue }).ToList();

                // The list is built only if every test point has an as-left entry. For example, 5
                // points with one lacking as-left give null rather than 4 values. TrueForAll is
                // true for an empty list, which gives an empty list rather than null.
                var weighingPerformanceReadingsAsLeft = PerformWeighingPerformance && WeighingPerformance.Test.TestPoints.TrueForAll(x => x.AsLeft != null)
                        ? WeighingPerformance.Test.TestPoints.Where(x => x.AsLeft != null).Select(
                            x => (x.AsLeft.SubstitutionLoadType != null && x.AsLeft.SubstitutionLoadType == "SUB") ? x.AsLeft.Reading.ActualValue : x.AsLeft.TestLoad.ActualValue).ToList()
                        : null;

                // With no as-left eccentricity readings of a performed eccentricity test, no as-left
                // uncertainty is calculated and any previous value stays in place.
                if (eccentricityTest == null || eccentricityReadingsAsLeft.Count > 0)
                {
                    UncertaintyAsLeft = UncertaintyCalculations.GetUncertainty(
                        eccentricityReadingsAsLeft,
                        weighingPerformanceReadingsAsLeft,
                        readability,
                        classifications);
                }
            }
        }

        /// <summary>
        /// The screens of the passes performed: the as-left screens only once the decision goes on to them
        /// (Complete and Suspend leave the as-found pass alone).
        /// </summary>
        public override IEnumerable<Options> GetCurrentMappedOptions() => _uniqueOptionsToOptionsMapping[OptionsPerformed];

        /// <summary>
        /// Runs after base.Resume, so the cleared watermark and the normal document type code are
        /// the values left in place.
        /// </summary>
        public override void Resume()
        {
            base.Resume();
            
            WaterMarkText = null;
            DocumentTypeCode = NormalDocumentTypeCode;
        }

        public override XmlDocument Serialize()
        {
            // Needs a configured service locator that provides ISerializerFactory. The serializer
            // is disposed once the XML has been produced.
            using (var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<AlroLiaCertificate>())
            {
                StringBuilder sb = new StringBuilder();
                using (XmlWriter xmlWriter = XmlWriter.Create(sb))
                {
                    // The certificate is written into a string and then parsed into a new
                    // XmlDocument, so the caller gets a document detached from this object.
                    serializer.Serialize(xmlWriter, this);
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(sb.ToString());
                    return doc;
                }
            }
        }

        protected override void InitializeDevice(Device device, bool overwriteCertificateData)
        {
            // Overwriting builds a new AlroLiaDevice from the source device. Otherwise the existing
            // device is updated in place, and nothing happens if there is none yet.
            if (overwriteCertificateData)
            {
                Device = new AlroLiaDevice(device);
            }
            else
            {
                Device?.Initialize(device);
            }
        }

        /// <summary>
        /// Unlike the device, the customer is left untouched when overwriting is off; it is not
        /// refreshed from the source.
        /// </summary>
        protected override void InitializeCustomer(Customer customer, Device device, bool overwriteCertificateData)
        {
            if (overwriteCertificateData)
            {
                Customer = new CertificateCustomer(customer, device);
            }
        }

        public override void LoadSpecification()
        {
            // Device and Code must be set first, because both are passed to the load.
            Specification = WeighingSpecificationData.Load<AlroLiaSpecificationData>(Device, Code);
        }

        public override void StoreSpecificationData()
        {
            // The base data is stored first, then the tolerance types and the device details,
            // which are copied whether or not any test is performed.
            base.StoreSpecificationData();

            Specification.VehicleScaleCertificateType = VehicleScaleCertificateType;
            Specification.VehicleScaleApplicableOimlToleranceType = VehicleScaleApplicableOimlToleranceType;
            Specification.PlatformApprovalNumber = Device.PlatformApprovalNumber;

            Specification.LoadCellManufacturer = Device.LoadCellManufacturer;
            Specification.LoadCellModel = Device.LoadCellModel;
            Specification.LoadCellType = Device.LoadCellType;
            Specification.CustomLoadCellType = Device.CustomLoadCellType;
            Specification.LoadCellApprovalNumber = Device.LoadCellApprovalNumber;
            Specification.LoadCellCapacity = Device.LoadCellCapacity;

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
            Specification.RfiEmiTests = Device.RfiEmiTests;
            Specification.AgeOfScale = Device.AgeOfScale;
            Specification.AvailableStandardMasses = Device.AvailableStandardMasses;
            Specification.No6B0 = Device.No6B0;

            // The flag is always stored. The eccentricity setup fields are written only when the
            // flag is true, so otherwise earlier values stay in the specification.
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
                Specification.UseSubstitutionMethodEccentricity = Eccentricity.UseSubstitutionMethod;
                // The substitution method is stored only when substitution is used, and an earlier
                // value is kept otherwise.
                if (Eccentricity.UseSubstitutionMethod)
                {
                    Specification.SubstitutionMethodEccentricity = Eccentricity.SubstitutionMethod;
                }
            }

            Specification.PerformWeighingPerformanceTest = PerformWeighingPerformance;
            if (PerformWeighingPerformance)
            {
                Specification.NumberOfWeighingPerformanceTestPoints = WeighingPerformance.IncreasingTestPoints;
                Specification.PerformDecreasingWeighingPerformanceTest = WeighingPerformance.PerformDecreasing;
                Specification.NumberOfDecreasingWeighingPerformanceTestPoints = WeighingPerformance.DecreasingTestPoints;
                
                // Both point lists are emptied before refilling, so they mirror the current test
                // points. A point missing an as-found or as-left entry is left out of that list
                // only.
                Specification.WeighingPerformanceTestPoints.AsFoundPoints.Clear();
                Specification.WeighingPerformanceTestPoints.AsLeftPoints.Clear();

                foreach (var testPoint in WeighingPerformance.Test.TestPoints)
                {
                    if (testPoint.AsFound != null)
                    {
                        Specification.WeighingPerformanceTestPoints.AsFoundPoints.Add(new SubstitutionTestLoad
                        {
                            TestPoint = testPoint.TestPoint,
                            TestLoad = testPoint.AsFound.TestLoad,
                            SubstitutionLoadType = testPoint.AsFound.SubstitutionLoadType,
                            MakeUpLoad = testPoint.AsFound.MakeUpLoadDesc
                        });
                    }

                    if (testPoint.AsLeft != null)
                    {
                        Specification.WeighingPerformanceTestPoints.AsLeftPoints.Add(new SubstitutionTestLoad
                        {
                            TestPoint = testPoint.TestPoint,
                            TestLoad = testPoint.AsLeft.TestLoad,
                            SubstitutionLoadType = testPoint.AsLeft.SubstitutionLoadType,
                            MakeUpLoad = testPoint.AsLeft.MakeUpLoadDesc
                        });
                    }
                }

                Specification.UseSubstitutionMethodWeighingPerformance = WeighingPerformance.UseSubstitutionMethod;
                if (WeighingPerformance.UseSubstitutionMethod)
                {
                    Specification.SubstitutionMakeupSpecPoints.Clear();
                    Specification.NumberOfSubPoints = WeighingPerformance.NumberOfSubPoints;
                    Specification.SubstitutionMethodWeighingPerformance = WeighingPerformance.SubstitutionMethod;
                    Specification.SubstitutionMakeupSpecPoints.Clear();
                    // The as-left makeup points are stored when there are any. Otherwise the
                    // as-found makeup points are used, so the specification holds one set, never
                    // both.
                    if (WeighingPerformance.SubstitutionMakeupPointsAsLeft.Count > 0)
                    {
                        foreach (var makeupPoint in WeighingPerformance.SubstitutionMakeupPointsAsLeft)
                        {
                            Specification.SubstitutionMakeupSpecPoints.Add(new SubstitutionMakeupSpec
                            {
                                MakeUpLoadDesc = makeupPoint.MakeUpLoadDesc,
                                Number = makeupPoint.Number
                            });
                        }
                    }
                    else
                    {
                        foreach (var makeupPoint in WeighingPerformance.SubstitutionMakeupPoints)
                        {
                            Specification.SubstitutionMakeupSpecPoints.Add(new SubstitutionMakeupSpec
                            {
                                MakeUpLoadDesc = makeupPoint.MakeUpLoadDesc,
                                Number = makeupPoint.Number
                            });
                        }
                    }
                }
            }

            Specification.PerformRepeatability = PerformRepeatability;
            if (PerformRepeatability)
            {
                // Only the point count is stored here. The repeatability test loads are copied
                // further down under the same flag.
                Specification.NumberOfRepeatabilityTestPoints = Repeatability.TestPoints;
            }

            Specification.PerformScaleConditionReport = PerformScaleConditionReport;
            Specification.PerformServiceRecommendations = PerformServiceRecommendations;
            Specification.PerformAdditionalTestProcedures = PerformAdditionalTestProcedures;

            if (PerformRepeatability)
            {
                Specification.RepeatabilityTestLoadAsFound = Repeatability.Test.TestLoadAsFound;
                Specification.RepeatabilityTestLoadAsLeft = Repeatability.Test.TestLoadAsLeft;
            }

            if (PerformEccentricity)
            {
                // The test point and substitution lists are emptied before refilling, so each
                // store replaces them instead of appending.
                Specification.EccentricityTestPoints.Clear();
                Specification.EccentricityTestLoadAsFound = Eccentricity.Test.TestLoadAsFound;
                Specification.EccentricityTestLoadAsLeft = Eccentricity.Test.TestLoadAsLeft;

                Specification.EccentricityTestPoints.Clear();
                Specification.EccentricitySubstitutionPoints.AsFoundPoints.Clear();
                Specification.EccentricitySubstitutionPoints.AsLeftPoints.Clear();

                var eccentricityTest = Eccentricity.Test;

                // A single eccentricity entry is stored. Its load is the as-found load when
                // CurrentOption is AsFound and the as-left load for any other option.
                Specification.EccentricityTestPoints.Add(new TestLoadSpecificationData
                {
                    TestLoad = CurrentOption == Options.AsFound ? eccentricityTest.TestLoadAsFound : eccentricityTest.TestLoadAsLeft,
                    TestPoint = eccentricityTest.Position,
                    Tolerance = eccentricityTest.Tolerance,
                });

                if (Eccentricity.UseSubstitutionMethod)
                {
                    // Substitution points are copied for both passes, with each load type stored
                    // as its string form.
                    foreach(var substitutionPoint in eccentricityTest.SubstitutionPointsAnalysis.AsFound)
                    {
                        Specification.EccentricitySubstitutionPoints.AsFoundPoints.Add(new SubstitutionTestLoad
                        {
                            TestPoint = substitutionPoint.PointNumber,
                            LoadName = substitutionPoint.LoadName,
                            SubstitutionLoadType = substitutionPoint.SubstitutionLoadType.ToString(),
                            MakeUpLoad = substitutionPoint.MakeUpLoad,
                            TestLoad = substitutionPoint.TestLoad,
                            Reading = substitutionPoint.Reading,
                            DeltaL = substitutionPoint.DeltaL
                        });
                    }

                    foreach (var substitutionPoint in eccentricityTest.SubstitutionPointsAnalysis.AsLeft)
                    {
                        Specification.EccentricitySubstitutionPoints.AsLeftPoints.Add(new SubstitutionTestLoad
                        {
                            TestPoint = substitutionPoint.PointNumber,
                            LoadName = substitutionPoint.LoadName,
                            SubstitutionLoadType = substitutionPoint.SubstitutionLoadType.ToString(),
                            MakeUpLoad = substitutionPoint.MakeUpLoad,
                            TestLoad = substitutionPoint.TestLoad,
                            Reading = substitutionPoint.Reading,
                            DeltaL = substitutionPoint.DeltaL
                        });
                    }
                }
            }

            // The condition fields are copied only when the report is performed, and earlier
            // values stay otherwise.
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
                Specification.IndicatorCondition = ScaleConditionReport.IndicatorCondition;
            }
        }
    }
}
