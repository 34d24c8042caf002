/*
 * Models a USP weighing certificate that owns the eccentricity, error-of-indication, repeatability
 * and sensitivity runs, the chosen tests and weights, and an AccuracySummary. Its overrides of
 * WeighingCertificate do the work. InitializeData resolves technician info, and InitializeDevice
 * and InitializeCustomer wrap source records in USP types. StoreSpecificationData copies the
 * current test setup into Specification, SaveSummaryInformation condenses results into
 * AccuracySummary, and Serialize turns the object into an XmlDocument. Resume and the two resume
 * checks move a worksheet back to a normal certificate.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Castle.Core;
using CommonServiceLocator;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using EquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.USP.Models.Eccentricity;
using PRIRONOR.Certificates.USP.Models.ErrorOfIndication;
using PRIRONOR.Certificates.USP.Models.Repeatability;
using PRIRONOR.Certificates.USP.Models.Sensitivity;
using PRIRONOR.CastleWindsor.Extensions;

namespace PRIRONOR.Certificates.USP.Models
{
    /// <summary>
    /// XmlInclude lets the XML serializer handle the UspCustomer and UspDevice instances held
    /// through the generic base class.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof (UspCustomer))]
    [XmlInclude(typeof (UspDevice))]
    public class UspCertificate
        : WeighingCertificate<UspCustomer, UspDevice, UspSpecificationData>, IUspCertificate
    {
        /// <summary>
        /// Resume always restores NormalDocumentTypeCode, so a sample or worksheet code does not
        /// survive a resume.
        /// </summary>
        public const string NormalDocumentTypeCode = "USPM";
        public const string SampleDocumentTypeCode = "USPMS";
        public const string WorksheetDocumentTypeCode = "USPMW";

        /// <summary>
        /// Runs the parameterless constructor first, so the runs, lists, summary and ModelVersion
        /// exist before technician data is read. FormNumber and ShowStateProvince are copied once
        /// here, and a null technicianInfo throws when FormNumber is read.
        /// </summary>
        public UspCertificate(ITechnicianInfo technicianInfo)
            : this()
        {
            TechnicianInfo = technicianInfo;
            FormNumber = TechnicianInfo.FormNumber;
            ShowStateProvince = TechnicianInfo.ShowStateProvince;
        }

        /// <summary>
        /// Creates every run object and the AccuracySummary up front; SelectedWeights stays null
        /// until assigned, yet Resume iterates it.
        /// </summary>
        public UspCertificate()
        {
            ErrorOfIndication = new ErrorOfIndicationRun();
            Eccentricity = new EccentricityRun();
            Repeatability = new RepeatabilityRun();
            Sensitivity = new SensitivityRun();

            SelectedAccuracyTests = new List<Test>();
            DocumentTypeCode = NormalDocumentTypeCode;

            AccuracySummary = new AccuracySummary();

            var version = Assembly.GetExecutingAssembly().GetName().Version;
            ModelVersion = string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
        }

        [XmlAttribute(AttributeName = "modelVersion", Namespace = "http://www.vendor.example/em/certificate")]
        public string ModelVersion { get; set; }

        /// <summary>
        /// Not written to XML, so a deserialized certificate has no technician info until
        /// InitializeData resolves one.
        /// </summary>
        [MustWire]
        [XmlIgnore]
        private ITechnicianInfo TechnicianInfo { get; set; }

        public bool IsSample { get; set; }

        public bool IsWorksheet { get; set; }

        public bool StartedAsWorksheet { get; set; }

        /// <summary>
        /// Copied into the specification only when error of indication is among the selected tests;
        /// otherwise the specification stores 0.
        /// </summary>
        public int NumberOfErrorOfIndicationPoints { get; set; }

        /// <summary>
        /// Decides which tests StoreSpecificationData stores and which results
        /// SaveSummaryInformation reports. StoreSpecificationData hands this same list instance to
        /// Specification rather than a copy.
        /// </summary>
        public List<Test> SelectedAccuracyTests { get; set; }

        public bool UseCmv { get; set; }

        public List<WeightEquipment> SelectedWeights { get; set; }

        [DoNotWire]
        public EccentricityRun Eccentricity { get; set; }

        [DoNotWire]
        public ErrorOfIndicationRun ErrorOfIndication { get; set; }

        [DoNotWire]
        public RepeatabilityRun Repeatability { get; set; }

        [DoNotWire]
        public SensitivityRun Sensitivity { get; set; }

        public DateTime? NextCalibrationDate { get; set; }

        public string Remarks { get; set; }

        public DateTime CalibrationDate { get; set; }

        public string FormNumber { get; set; }

        public bool ShowStateProvince { get; set; }

        [DoNotWire]
        public AccuracySummary AccuracySummary { get; set; }

        /// <summary>
        /// Clears results after the base reset. The repeatability lists are emptied in place and
        /// the EoI and eccentricity tests are dropped. The sensitivity test keeps its load, Cmv and
        /// tolerance but loses both reading points, which is why SaveSummaryInformation checks
        /// these for null.
        /// </summary>
        public override void ResetTests()
        {
            base.ResetTests();
            Repeatability.AsFoundTests.Clear();
            Repeatability.AsLeftTests.Clear();
            ErrorOfIndication.ErrorOfIndicationTest = null;
            Sensitivity.SensitivityTest.AsFound = null;
            Sensitivity.SensitivityTest.AsLeft = null;
            Eccentricity.EccentricityTest = null;
        }

        /// <summary>
        /// Replaces Specification with data loaded for the current Device and Code; the previous
        /// Specification reference is dropped.
        /// </summary>
        public override void LoadSpecification()
        {
            Specification = UspSpecificationData.Load<UspSpecificationData>(Device, Code);
        }

        /// <summary>
        /// Writes the current setup into Specification after the base data. Each spec list is
        /// cleared before it is refilled, so calling this twice leaves one entry per test, not two.
        /// The eccentricity and EoI tests are read without null checks, so a selected test must
        /// already exist when this runs.
        /// </summary>
        public override void StoreSpecificationData()
        {
            base.StoreSpecificationData();

            // Selected tests
            Specification.SelectedAccuracyTests = SelectedAccuracyTests;

            // Eccentricity
            Specification.EccentricitySpecs.Clear();
            if (SelectedAccuracyTests.Contains(Test.Eccentricity))
            {
                // Only one set of eccentricity corners
                var readings = Eccentricity.EccentricityTest;
                // A missing actual test load is stored as 0.0.
                var test = new UspSpecificationData.EccentricityTestSpecification
                {
                    TestLoad = readings.TestLoad.Actual ?? 0.0,
                    UseTare = readings.UsesTare,
                    PlatterShape = readings.PlatterShape
                };
                Specification.EccentricitySpecs.Add(test);
            }

            // Error Of Indication
            // No sensitivity means it uses EoI for readability (UseCmv)
            Specification.ErrorOfIndicationSpecs.Clear();
            // Example: with EoI selected and NumberOfErrorOfIndicationPoints 5, the spec gets 5;
            // with EoI unselected it gets 0 whatever the certificate holds. This reads
            // Specification.SelectedAccuracyTests, which is the list assigned above.
            Specification.NumberOfErrorOfIndicationPoints =
                Specification.SelectedAccuracyTests.Contains(Test.ErrorOfIndication)
                    ? NumberOfErrorOfIndicationPoints
                    : 0;
            if (SelectedAccuracyTests.Contains(Test.ErrorOfIndication))
            {
                // This implementation has only one EoI per use case
                var eoi = ErrorOfIndication.ErrorOfIndicationTest;
                var test = new UspSpecificationData.ErrorOfIndicationTestSpecification();

                // Adds one point spec per reading, in reading order; a null Tare or TestLoad on a
                // reading yields a null value rather than an error.
                foreach (var testPoint in eoi.Readings)
                {
                    test.ErrorOfIndicationTestPoints.Add(new UspSpecificationData.ErrorOfIndicationPointSpecification
                    {
                        Tare = testPoint.Tare != null ? testPoint.Tare.Actual : null,
                        TestLoad = testPoint.TestLoad != null ? testPoint.TestLoad.Actual : null
                    });
                }

                Specification.ErrorOfIndicationSpecs.Add(test);
            }

            // Sensitivity
            Specification.SensitivitySpecs.Clear();
            if (SelectedAccuracyTests.Contains(Test.Sensitivity))
            {
                // This implementation has only one SoI (First SensitivityReading) per use case.
                var soi = Sensitivity.SensitivityTest;

                // Only the test load goes into the sensitivity spec, and a null TestLoad falls
                // back to 0.0; UseTare and Tare keep their defaults.
                var test = new UspSpecificationData.SensitivityTestSpecification
                {
                    TestLoad = soi.TestLoad ?? 0.0
                };

                Specification.SensitivitySpecs.Add(test);
            }

            // Terminal
            Specification.TerminalSpecData.TerminalAssetNumber = Device.TerminalAssetNumber;
            // Terminal details come from Device, so Device must be set before this method runs.
            Specification.TerminalSpecData.TerminalModel = Device.TerminalModel;
            Specification.TerminalSpecData.TerminalSerialNumber = Device.TerminalSerialNumber;
        }

        /// <summary>
        /// The resumed flag is not used. An already set TechnicianInfo is kept; otherwise one is
        /// resolved from the service locator, which covers certificates rebuilt from XML.
        /// </summary>
        public override void InitializeData(bool resumed)
        {
            TechnicianInfo = TechnicianInfo ?? ServiceLocator.Current.GetInstance<ITechnicianInfo>();
        }

        /// <summary>
        /// With overwriteCertificateData the device is replaced by a new UspDevice built from the
        /// source. Otherwise an existing Device is updated in place, and when there is none nothing
        /// happens.
        /// </summary>
        protected override void InitializeDevice(Device device, bool overwriteCertificateData)
        {
            if (overwriteCertificateData)
            {
                var uspDevice = new UspDevice(device);
                Device = uspDevice;
            }
            else if (Device != null)
            {
                Device.Initialize(device);
            }
        }

        /// <summary>
        /// The customer is replaced only when overwriting; otherwise the existing UspCustomer and
        /// its fields are kept.
        /// </summary>
        protected override void InitializeCustomer(Customer customer, Device device, bool overwriteCertificateData)
        {
            if (overwriteCertificateData)
                Customer = new UspCustomer(customer, device);
        }

        /// <summary>
        /// Writes this certificate to a string with a serializer from the registered factory, then
        /// parses that text into a new XmlDocument. The serializer and writer are disposed when the
        /// method returns.
        /// </summary>
        public override XmlDocument Serialize()
        {
            using (var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<UspCertificate>())
            {
                var builder = new StringBuilder();
                using (var writer = XmlWriter.Create(builder))
                {
                    serializer.Serialize(writer, this);
                    var doc = new XmlDocument();
                    doc.LoadXml(builder.ToString());
                    return doc;
                }
            }
        }
        /// <summary>
        /// Resets every result to NotSet first, so tests that were not selected or not performed
        /// never keep an old result; a selected test that has not run (no test or reading point yet)
        /// is left out.
        /// </summary>
        public override void SaveSummaryInformation(Options option)
        {
            this.AccuracySummary.AsFoundErrorOfIndicationResult = IndicationResult.NotSet;
            this.AccuracySummary.AsLeftErrorOfIndicationResult = IndicationResult.NotSet;
            this.AccuracySummary.AsFoundEccentricityResult = IndicationResult.NotSet;
            this.AccuracySummary.AsLeftEccentricityResult = IndicationResult.NotSet;
            this.AccuracySummary.AsFoundSensitivityResult = IndicationResult.NotSet;
            this.AccuracySummary.AsLeftSensitivityResult = IndicationResult.NotSet;

            if (this.SelectedAccuracyTests.Contains(Test.Eccentricity) && this.Eccentricity.EccentricityTest != null)
            {
                // OptionsPerformed picks the side for each test: AsLeftOnly skips as-found,
                // AsFoundOnly skips as-left, and any other value fills both.
                if (this.OptionsPerformed != UniqueOption.AsLeftOnly)
                    this.AccuracySummary.AsFoundEccentricityResult = this.Eccentricity.EccentricityTest.AsFoundDeviationResult;
                if (this.OptionsPerformed != UniqueOption.AsFoundOnly)
                    this.AccuracySummary.AsLeftEccentricityResult = this.Eccentricity.EccentricityTest.AsLeftDeviationResult;
            }

            if (this.SelectedAccuracyTests.Contains(Test.ErrorOfIndication) && this.ErrorOfIndication.ErrorOfIndicationTest != null)
            {
                if (this.OptionsPerformed != UniqueOption.AsLeftOnly)
                    this.AccuracySummary.AsFoundErrorOfIndicationResult = this.ErrorOfIndication.ErrorOfIndicationTest.AsFoundToleranceResult;
                if (this.OptionsPerformed != UniqueOption.AsFoundOnly)
                    this.AccuracySummary.AsLeftErrorOfIndicationResult = this.ErrorOfIndication.ErrorOfIndicationTest.AsLeftToleranceResult;
            }

            // No test null check is needed because the constructor creates SensitivityTest and
            // ResetTests never nulls it; a missing reading point yields NotSet.
            if (this.SelectedAccuracyTests.Contains(Test.Sensitivity))
            {
                if (this.OptionsPerformed != UniqueOption.AsLeftOnly)
                    this.AccuracySummary.AsFoundSensitivityResult = this.Sensitivity.SensitivityTest.AsFound?.DeviationResult ?? IndicationResult.NotSet;
                if (this.OptionsPerformed != UniqueOption.AsFoundOnly)
                    this.AccuracySummary.AsLeftSensitivityResult = this.Sensitivity.SensitivityTest.AsLeft?.DeviationResult ?? IndicationResult.NotSet;
            }
            else if (this.ErrorOfIndication.ErrorOfIndicationTest?.Readings.Count > 0)
            {
                // Without a sensitivity test, the last EoI reading serves as the sensitivity
                // result, where the error of indication has run.
                int last = this.ErrorOfIndication.ErrorOfIndicationTest.Readings.Count;
                // A null EoI test makes the Count comparison above false, so this branch is
                // skipped. Example: with four readings, last is 4 and index 3 supplies the result;
                // a null AsFound or AsLeft on that reading yields NotSet.
                if (this.OptionsPerformed != UniqueOption.AsLeftOnly)
                    this.AccuracySummary.AsFoundSensitivityResult = this.ErrorOfIndication.ErrorOfIndicationTest.Readings[last - 1].AsFound?.ToleranceResult ?? IndicationResult.NotSet;
                if (this.OptionsPerformed != UniqueOption.AsFoundOnly)
                    this.AccuracySummary.AsLeftSensitivityResult = this.ErrorOfIndication.ErrorOfIndicationTest.Readings[last - 1].AsLeft?.ToleranceResult ?? IndicationResult.NotSet;
            }
        }

        /// <summary>
        /// After the base resume, turns a worksheet back into a normal certificate by resetting the
        /// worksheet flag, watermark and document type. Every selected riser weight becomes a
        /// stacker, and SelectedWeights must not be null here.
        /// </summary>
        public override void Resume()
        {
            base.Resume();
            IsWorksheet = false;
            WaterMarkText = null;
            DocumentTypeCode = NormalDocumentTypeCode;

            foreach (var weight in SelectedWeights)
            {
                if (weight.Type == EquipmentType.Riser)
                    weight.Type = EquipmentType.Stacker;
            }
        }

        /// <summary>
        /// This and DisableScreensOnResume depend only on StartedAsWorksheet, which Resume does not
        /// change.
        /// </summary>
        public override bool ShouldResumeAtEnd()
        {
            // If we started as a worksheet, it is okay to finalize after resuming
            // this is so it will still be final on resume.
            return !StartedAsWorksheet;
        }

        public override bool DisableScreensOnResume()
        {
            // Only disable worksheet screens if it wasn't started that way
            return !StartedAsWorksheet;
        }
    }
}
