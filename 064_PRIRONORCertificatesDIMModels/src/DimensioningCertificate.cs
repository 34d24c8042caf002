/*
 * Holds the state of a dimensioning certificate (customer, dimensioning system, selected
 * equipment, test configuration and test procedures) and moves it to and from specification data.
 * The wiring constructor supplies the ARM service and technician info, which are not serialized,
 * before a specification is applied to the device. After a configuration change or a test reset,
 * the test procedures are rebuilt from the current configuration, equipment, device and
 * specification. Serialize writes the whole certificate to an XmlDocument through a serializer
 * taken from the service locator.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Castle.Core;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Models.Reporting;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models.Specification;
using CommonServiceLocator;

namespace PRIRONOR.Certificates.DIM.Models
{
    [Serializable]
    [XmlInclude(typeof(CustomDimensioningBoxEquipment))]
    [XmlInclude(typeof(DimensioningCustomer))]
    [XmlInclude(typeof(DimensioningSystem))]
    public class DimensioningCertificate : Certificate<DimensioningCustomer, DimensioningSystem, DimensioningSpecificationData>
    {
        /// <summary>
        /// Leaves ArmService and TechnicianInfo null until they are assigned. It runs in every
        /// construction path, because the wiring constructor chains to it.
        /// </summary>
        public DimensioningCertificate()
        {
            Equipment = new List<DimensioningBoxEquipment>();
            TestProcedures = new DimensioningTestProcedureContainer();
            CurrentOption = Options.None;
            InitializeUniqueOptionsToOptionsMapping();
            // Each new instance starts with the current local time as its default as-found date,
            // while the as-left default stays null.
            DefaultAsFoundCalibrationDate = DateTime.Now;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the collections and test procedures
        /// exist before settings are read. A null service or null technician info throws
        /// ArgumentNullException before any setting is touched.
        /// </summary>
        public DimensioningCertificate(IArmService armService, ITechnicianInfo technicianInfo)
            : this()
        {
            ArmService = armService ?? throw new ArgumentNullException(nameof(armService));
            TechnicianInfo = technicianInfo ?? throw new ArgumentNullException(nameof(technicianInfo));
            // FormNumber and the test configuration both come from the technician's dimensioning
            // settings, so TechnicianInfo must be assigned before these two lines.
            FormNumber = TechnicianInfo.DimensioningSettings.FormNumber;
            TestConfiguration = PRIRONOR.Certificates.DIM.Models.TestConfiguration.CreateCertificateSettings(TechnicianInfo.DimensioningSettings);
        }

        [XmlAttribute(AttributeName = "modelVersion", Namespace = "http://www.certificates.example/em/certificate")]
        public string ModelVersion
        {
            // Computed on every read. The empty setter lets the value be written as an XML
            // attribute, while any value read back from XML is discarded.
            get { return this.GetCertificateVersion(); }
            set { }
        }

        /// <summary>
        /// Excluded from XML, so a deserialized certificate has no service until one is assigned
        /// again.
        /// </summary>
        [MustWire]
        [XmlIgnore]
        [OmitDataCollectionDrill]
        public IArmService ArmService { get; set; }

        [MustWire]
        [XmlIgnore]
        [OmitDataCollectionDrill]
        public ITechnicianInfo TechnicianInfo { get; set; }

        public DateTime? AsFoundCalibrationDate { get; set; }

        public DateTime? AsLeftCalibrationDate { get; set; }

        public DateTime? DefaultAsFoundCalibrationDate { get; set; }
        public DateTime? DefaultAsLeftCalibrationDate { get; set; }

        [OmitDataCollectionDrill]
        [DoNotWire]
        public List<DimensioningBoxEquipment> Equipment { get; set; }

        public string FormNumber { get; set; }

        public DateTime? NextCalibrationDate { get; set; }

        public string Remarks { get; set; }

        public bool SaveSelectedEquipmentForNextCertificate { get; set; }

        public override string StartCode
        {
            get
            {
                return base.StartCode;
            }
            set
            {
                // Keeps DocumentTypeCode equal to the start code on every assignment.
                base.StartCode = value;
                DocumentTypeCode = value;
            }
        }

        [DoNotWire]
        public TestConfiguration TestConfiguration { get; set; }

        [DoNotWire]
        public DimensioningTestProcedureContainer TestProcedures { get; set; }

        /// <summary>
        /// Without overwrite, the existing customer is kept unchanged. With overwrite,
        /// DimensioningCustomer's constructor copies the e-mail only when both customer and device
        /// are present.
        /// </summary>
        protected override void InitializeCustomer(Customer customer, Device device, bool overwriteCertificateData)
        {
            if (overwriteCertificateData)
            {
                this.Customer = new DimensioningCustomer(customer, device);
            }
        }

        protected override void InitializeDevice(Device device, bool overwriteCertificateData)
        {
            // Overwrite replaces the system with a new one built from the device. Otherwise the
            // current system is re-initialized in place, and nothing happens when Device is null.
            if (overwriteCertificateData)
            {
                this.Device = DimensioningSystem.CreateDimensioningSystem(device);
            }
            else
            {
                this.Device?.Initialize(device);
            }
        }

        /// <summary>
        /// The specification is always stored, but a resumed certificate returns before applying
        /// it, so its saved device, customer and test configuration values are not overwritten.
        /// </summary>
        private void LoadSpecification(DimensioningSpecificationData specification)
        {
            Specification = specification;
            if (IsResumed)
            {
                return;
            }
            SaveSelectedEquipmentForNextCertificate = Specification.SaveSelectedEquipmentForNextCertificate;
            // Passes ArmService on, so the service must already be assigned when a specification
            // is applied.
            Device.ApplySpecification(Specification, ArmService);
            this.Customer.ApplySpecification(specification.CustomerSpecification);
            TestConfiguration.ApplySpecification(specification.TestConfigurationSpecification);
        }

        public override void LoadSpecification()
        {
            // Loads specification data for the current device and start code, so both must be set
            // before this call.
            LoadSpecification(SpecificationData.Load<DimensioningSpecificationData>(Device, StartCode));
        }

        public void LoadSpecification(Common.ArmService.Specification specification)
        {
            // Mutates the caller's specification: it is bound to the stored device and its Id is
            // set to 0 before conversion, and the caller sees both changes on its own object
            // afterwards.
            specification.DeviceId = Device.StoredDevice.Id;
            specification.Id = 0;
            var specificationData = SpecificationData.InitializeSpecificationData<DimensioningSpecificationData>(specification);
            LoadSpecification(specificationData);
        }

        public override void StoreSpecificationData()
        {
            // The base data is stored first. The following lines then set the system, customer,
            // test configuration, system condition and equipment-choice sections from the current
            // certificate.
            base.StoreSpecificationData();
            Specification.SystemSpecification = SystemSpecificationData.CreateSystemSpecificationData(this.Device);
            Specification.CustomerSpecification = CustomerSpecificationData.CreateCustomerSpecificationData(this.Customer);
            Specification.TestConfigurationSpecification = TestConfigurationSpecificationData.CreateSpecificationData(TestConfiguration, TestProcedures.DimensionalPerformanceTest);
            Specification.SystemConditionSpecification = SystemConditionSpecificationData.CreateConditionSpecificationData(TestProcedures.SystemCondition);
            Specification.SaveSelectedEquipmentForNextCertificate = SaveSelectedEquipmentForNextCertificate;
        }

        public override void ResetAfterConfigurationChange()
        {
            base.ResetAfterConfigurationChange();
            // Rebuilds the test procedures after the base reset, so they match the new
            // configuration and the selected equipment.
            this.TestProcedures.ConfigureTestProcedures(TestConfiguration, Equipment, this.Device, this.Specification);
        }

        /// <summary>
        /// The screens of the passes performed: the as-left ones only once the decision goes on to them
        /// (Complete and Suspend leave the as-found pass alone).
        /// </summary>
        public override IEnumerable<Options> GetCurrentMappedOptions() => _uniqueOptionsToOptionsMapping[OptionsPerformed];

        public override void ResetTests()
        {
            base.ResetTests();
            // Same rebuild as after a configuration change, so reset tests start from the current
            // configuration and equipment.
            this.TestProcedures.ConfigureTestProcedures(TestConfiguration, Equipment, this.Device, this.Specification);
        }

        public override XmlDocument Serialize()
        {
            // Both the serializer and the writer are disposed when the method returns, including
            // on an exception.
            using (var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<DimensioningCertificate>())
            {
                var sb = new StringBuilder();
                using (var writer = XmlWriter.Create(sb))
                {
                    serializer.Serialize(writer, this);
                    var xmldocument = new XmlDocument();
                    // Reparses the serialized text so the caller receives a DOM rather than a
                    // string.
                    xmldocument.LoadXml(sb.ToString());
                    return xmldocument;
                }
            }
        }

        public const string CelsiusDegrees = "°C";
        public const string FahrenheitDegrees = "°F";
    }
}
