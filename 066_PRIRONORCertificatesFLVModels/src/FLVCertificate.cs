using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Castle.Core;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models.Mapping;
using PRIRONOR.Certificates.FLV.Specification;
using PRIRONOR.CastleWindsor.Extensions;
using CommonServiceLocator;

namespace PRIRONOR.Certificates.FLV.Models
{
    /// <summary>
    /// XmlInclude registers the concrete customer and device types so the serializer can handle the
    /// generic base's members.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CertificateCustomer))]
    [XmlInclude(typeof(FLVDevice))]
    public class FLVCertificate : WeighingCertificate<CertificateCustomer, FLVDevice, FLVSpecificationData>,
        IFLVCertificate
    {
        /// <summary>
        /// Default document type code; LoadInspectionData uses it to look up inspection defaults.
        /// </summary>
        private const string NormalDocumentTypeCode = "FLV";

        /// <summary>
        /// Gets or sets the ARM service.
        /// </summary>
        [MustWire]
        [XmlIgnore]
        [field: NonSerialized]
        public IArmService ArmService { get; set; }

        /// <summary>
        /// Starts true for every new or deserialized certificate unless set otherwise.
        /// </summary>
        public bool IsPreparedForImport { get; set; } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="FLVCertificate"/> class
        /// </summary>
        public FLVCertificate() : base()
        {
            // Set before any loading, because LoadInspectionData in the other constructor reads
            // DocumentTypeCode.
            this.DocumentTypeCode = NormalDocumentTypeCode;
            // Eccentricity and ErrorOfIndication are not created here and stay null until set,
            // which is why ResetAfterConfigurationChange uses ?. on them.
            this.Repeatability = new RepeatabilityRun();
            this.DeviceUseRun = new DeviceUse();
            this.VisualExamAsFoundRun = new VisualExam();
            this.VisualExamAsLeftRun = new VisualExam();
            this.Repeatability = new RepeatabilityRun();
            this.OtherTests = new OtherTests();
            this.ResultsScreenRun = new ResultsScreen();
            this.Failures = new List<Failure>();
            this.SkippedScreens = new HashSet<FLVScreen>();
            this.FailedScreens = new HashSet<FLVScreen>();
            // New certificates perform the weighing tests by default.
            this.PerformWeighingTests = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FLVCertificate"/> class
        /// </summary>
        public FLVCertificate(IArmService armService) : this()
        {
            this.ArmService = armService;
            this.LoadInspectionData();
        }

        ///<inheritdoc />
        [XmlAttribute(AttributeName="modelVersion", Namespace = "http://www.certificates.example/em/certificate")]
        public string ModelVersion
        {
            // Always computed; the empty setter exists only so XmlSerializer includes the
            // attribute and ignores the value on read.
            get { return GetCertificateVersion(); }
            set { }
        }

        /// <summary>
        /// Gets or sets the eccentricity.
        /// </summary>
        /// <value>
        /// The eccentricity.
        /// </value>
        [DoNotWire]
        public EccentricityRun Eccentricity { get; set; }

        /// <summary>
        /// Gets or sets the error of indication.
        /// </summary>
        /// <value>
        /// The error of indication.
        /// </value>
        [DoNotWire]
        public ErrorOfIndicationRun ErrorOfIndication { get; set; }

        /// <summary>
        /// Gets or sets the repeatability.
        /// </summary>
        /// <value>
        /// The repeatability.
        /// </value>
        [DoNotWire]
        public RepeatabilityRun Repeatability { get; set; }

        /// <summary>
        /// Gets or sets the inspection data.
        /// </summary>
        /// <value>
        /// The inspection data.
        /// </value>
        [DoNotWire]
        public FLVInspectionData InspectionData { get; set; }

        /// <summary>
        /// Gets or sets the other tests.
        /// </summary>
        /// <value>
        /// The other tests.
        /// </value>
        [DoNotWire]
        public OtherTests OtherTests { get; set; }

        /// <summary>
        /// Gets or sets the weights.
        /// </summary>
        /// <value>
        /// The weights.
        /// </value>
        public List<WeightEquipment> SelectedWeights { get; set; }

        /// <summary>
        /// Gets or sets the calibration date.
        /// </summary>
        /// <value>
        /// The calibration date.
        /// </value>
        public DateTime CalibrationDate { get; set; }

        /// <summary>
        /// Gets or sets the device usage.
        /// </summary>
        /// <value>
        /// The device usage.
        /// </value>
        [DoNotWire]
        public DeviceUse DeviceUseRun { get; set; }

        /// <summary>
        /// Gets or sets the visual exam.
        /// </summary>
        /// <value>
        /// The visual exam.
        /// </value>
        [DoNotWire]
        public VisualExam VisualExamAsFoundRun { get; set; }

        /// <summary>
        /// Gets or sets the visual exam.
        /// </summary>
        /// <value>
        /// The visual exam.
        /// </value>
        [DoNotWire]
        public VisualExam VisualExamAsLeftRun { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is truck.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is truck; otherwise, <c>false</c>.
        /// </value>
        public bool IsTruck
        {
            // Throws if Device is null, since there is no null check here.
            get { return Device.IsVehicleDevice; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the certificate failed.
        /// </summary>
        /// <value>
        /// <c>true</c> if the certificate failed; otherwise, <c>false</c>.
        /// </value>
        public bool IsCertificateFailed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [imported from other certificate].
        /// </summary>
        /// <value>
        /// <c>true</c> if [imported from other certificate]; otherwise, <c>false</c>.
        /// </value>
        public bool ImportedFromOtherCert { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [imported data modified].
        /// </summary>
        public bool ImportedDataModified { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to skip the as found other tests.
        /// </summary>
        /// <value>
        /// <c>true</c> if the as found other tests are skipped; otherwise, <c>false</c>.
        /// </value>
        public bool SkipAsFoundOtherTests { get; set; }

        /// <summary>
        /// Gerts or sets a value indicating whether to perform the weighing tests
        /// </summary>
        public bool PerformWeighingTests { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the calibration ends with nonconform
        /// </summary>
        public bool IsNonConform { get; set; }

        /// <summary>
        /// Gets or sets the results screen.
        /// </summary>
        /// <value>
        /// The results screen.
        /// </value>
        [DoNotWire]
        public ResultsScreen ResultsScreenRun { get; set; }

        public int? NumberOfPeripherals { get; set; }

        public List<Peripheral> Peripherals { get; set; }

        public HashSet<FLVScreen> SkippedScreens { get; set; }

        public List<Failure> Failures { get; set; }

        [XmlIgnore]
        public string DeviceDescription { get; set; }

        [XmlIgnore]
        public bool NavigateToResultsFromImport { get; set; }

        /// <summary>
        /// Gets or sets the comment for the Non conform cause.
        /// </summary>
        /// <value>
        /// The comment for the non conform cause.
        /// </value>
        [XmlIgnore]
        public string NonConformComment { get; set; }

        [XmlIgnore]
        public bool ImportedFromQuickRepair { get; set; }

        public bool DecisionButtonUsed { get; set; }
        public FLVScreen? DecisionOrigin { get; set; }
        public HashSet<FLVScreen> FailedScreens { get; set; }

        private void LoadInspectionData()
        {
            // Replaces any existing InspectionData with the stored defaults, or an empty instance
            // when none are usable.
            InspectionData = FLVInspectionData.Load(ArmService, DocumentTypeCode);
        }

        protected override void InitializeDevice(Device device, bool overwriteCertificateData)
        {
            // true builds a fresh FLVDevice from the given device and drops current values; false
            // updates the existing one and does nothing when there is none.
            if (overwriteCertificateData)
            {
                Device = new FLVDevice(device);
            }
            else
            {
                Device?.Initialize(device);
            }
        }

        protected override void InitializeCustomer(Customer customer, Device device, bool overwriteCertificateData)
        {
            // Without overwrite the existing customer is kept unchanged, even when it is null.
            if (overwriteCertificateData)
            {
                Customer = new CertificateCustomer(customer, device);
            }
        }

        public override XmlDocument Serialize()
        {
            // Serializer comes from the service locator, so a factory must be registered before
            // Serialize is called.
            var serializerFactory = ServiceLocator.Current.GetInstance<ISerializerFactory>();
            using (var serializer = serializerFactory.CreateSerializerFor<FLVCertificate>())
            {
                StringBuilder sb = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(sb))
                {
                    //Serialize as needed  
                    serializer.Serialize(writer, this);

                    //Return serialized object as an xml document  
                    var doc = new XmlDocument();
                    // Parsed while the writer is still open; this relies on the serializer having
                    // written the whole document by then.
                    doc.LoadXml(sb.ToString());
                    return doc;
                }
            }
        }

        public override void LoadSpecification()
        {
            // Loads the specification for this device and code, then copies it into the
            // certificate, so the device must be set first. A resumed certificate keeps its own
            // entries.
            Specification = WeighingSpecificationData.Load<FLVSpecificationData>(Device, Code);
            if (!IsResumed)
            {
                Specification.MapCertificateData(this);
            }
        }

        public override void StoreSpecificationData()
        {
            base.StoreSpecificationData();
            // The base stores first, then the certificate's own values are mapped back into the
            // specification.
            this.MapSpecData(Specification);
        }

        public override void ResetAfterConfigurationChange()
        {
            // The base reset runs first so the FLV-specific fields below are cleared on top of it.
            base.ResetAfterConfigurationChange();

            ImportedFromOtherCert = false;
            // Device is dereferenced without a check here, so it must be non-null; the later
            // Device?. does not protect these lines.
            Device.DeviceType = null;
            Device.PerformPeriodicRevision = null;
            Device.PlatformModel = null;
            Device.PlatformSerialModel = null;
            Device.NationalOrEuropean = null;
            Device.YearOfCEMark = null;
            Device.NotifiedBodyOfCE = null;
            Device.CeMarkConformAndPresent = null;
            Device.SoftwareVersion = null;
            Device.SoftwareChecksum = null;
            Device.TypeApproval = null;
            Device.RevisionOfTypeApproval = null;
            Device.MtaIdDid = null;
            Device.DepartmentNumber = null;
            Device.Comment = null;
            Device.ChecksumAndVersionVerified = false;
            Device.NumberOfModules = null;
            Device?.Modules?.Clear();
            NumberOfPeripherals = null;
            Peripherals?.Clear();

            // DeviceUseRun has no null check and must exist, as the constructor ensures.
            DeviceUseRun.ClearTest();

            VisualExamAsFoundRun?.ClearTest();
            VisualExamAsLeftRun?.ClearTest();

            SelectedWeights?.Clear();

            // The runs are kept and only their tests removed, so the screen id lists survive the
            // reset.
            Repeatability?.Tests.Clear();
            Eccentricity?.Tests.Clear();
            ErrorOfIndication?.Tests.Clear();

            ResultsScreenRun?.Clear();
            // Failures has no null check; the constructor creates it.
            Failures.Clear();

            // Re-applies the loaded specification so its defaults are restored after the fields
            // above were cleared.
            if (Specification != null) (Specification).MapCertificateData(this);
        }
    }

    [Serializable]
    public class FLVDevice : CertificateWeighingDevice
    {
        public FLVDevice() : base()
        {
        }

        public FLVDevice(Device device) : base(device)
        {
        }

        /// <summary> Gets or sets the Device type. </summary>
        public DeviceType? DeviceType { get; set; }

        /// <summary> Gets or sets a value indicating whether to perform periodic revision</summary>
        public YesNo? PerformPeriodicRevision { get; set; }

        /// <summary> Gets or sets the platform model. </summary>
        public string PlatformModel { get; set; }

        /// <summary> Gets or sets the platform serial model</summary>
        public string PlatformSerialModel { get; set; }

        /// <summary> Gets or sets the year Of CE mark. </summary>
        public string YearOfCEMark { get; set; }

        /// <summary> Gets or sets if its national or european. </summary>
        public NationalOrEuropean? NationalOrEuropean { get; set; }

        /// <summary> Gets or sets the notified Body. </summary>
        public string NotifiedBodyOfCE { get; set; }

        /// <summary> Gets or sets whether the CE mark is conform and present. </summary>
        public YesNo? CeMarkConformAndPresent { get; set; }

        /// <summary> Gets or sets the software version. </summary>
        public string SoftwareVersion { get; set; }

        /// <summary> Gets or sets the software Checksum. </summary>
        public string SoftwareChecksum { get; set; }

        /// <summary> Gets or sets if its Type Approved. </summary>
        public string TypeApproval { get; set; }

        /// <summary> Gets or sets the revision Of Type approval. </summary>
        public string RevisionOfTypeApproval { get; set; }

        /// <summary> Gets or sets the MTA ID DID. </summary>
        public string MtaIdDid { get; set; }

        /// <summary> Gets or sets the department Number. </summary>
        public string DepartmentNumber { get; set; }

        /// <summary> Gets or sets a value indicating whether customer is not located in department. </summary>
        public bool CustomerNotLocatedInDepartment { get; set; }

        /// <summary> Gets or sets the Number of Modules. </summary>
        public int? NumberOfModules { get; set; }

        /// <summary> Gets or sets the comment.</summary>
        public string Comment { get; set; }

        /// <summary> Gets or sets the modules. </summary>
        public List<Module> Modules { get; set; }

        /// <summary> Gets or sets the Type Of Inspection. </summary>
        public TypeOfInspection? TypeOfInspection { get; set; }

        /// <summary> Gets or sets the model Of Indicator. </summary>
        public string ModelOfIndicator { get; set; }

        /// <summary> Gets or sets the serial Number in Indicator. </summary>
        public string SerialNumberOfIndicator { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is Vehicle Device.
        /// </summary> 
        public bool IsVehicleDevice
        {
            // True only for TruckScale; null or any other type gives false.
            get { return DeviceType == PRIRONOR.Certificates.FLV.Models.DeviceType.TruckScale; }
            // Empty setter so XML deserialization accepts the element; the value always comes from
            // DeviceType.
            set { }
        }

        /// <summary> Gets or sets a value indicating whether the the checksum and version of the device were verified. </summary>
        public bool ChecksumAndVersionVerified { get; set; }
    }
}
