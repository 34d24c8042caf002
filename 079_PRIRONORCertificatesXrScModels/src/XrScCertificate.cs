namespace PRIRONOR.Certificates.XrSc.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Xml.Serialization;

    using Castle.Core;

    using CommonServiceLocator;

    using PRIRONOR.Certificates.Common.ArmService;
    using PRIRONOR.Certificates.Common.Models;
    using PRIRONOR.Certificates.Common.Processes;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.XrSc.Models.Specification;
    using PRIRONOR.CastleWindsor.Extensions;
    using PRIRONOR.TypeMapping;

    /// <summary>
    /// The main certificate for X-ray inspection.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(XrScCustomer))]
    [XmlInclude(typeof(XrScDevice))]
    public class XrScCertificate : Certificate<XrScCustomer, XrScDevice, XrScSpecificationData>, IXrScCertificate
    {
        /// <summary>
        /// Normal Code
        /// </summary>
        private const string NormalDocumentTypeCode = "XRSC";

        /// <summary>
        /// Initializes a new instance of the <see cref="XrScCertificate"/> class.
        /// </summary>
        public XrScCertificate()
        {
            // Runs for every instance, including ones XmlSerializer creates through this
            // parameterless constructor. The four sections are therefore never null before
            // deserialization or mapping fills them.
            this.DocumentTypeCode = NormalDocumentTypeCode;
            // Defaults to local time, including the time of day. A CalibrationDate present in the
            // XML overwrites it.
            this.CalibrationDate = DateTime.Now;
            this.InitialTests = new InitialTests();
            this.GeneralTestingProcedures = new GeneralTestingProcedures();
            this.SpecificTestingProcedures = new SpecificTestingProcedures();
            // The Measurements list inside is not created here. It stays null until
            // deserialization or mapping supplies it.
            this.RadiationMeasurements = new RadiationMeasurements.RadiationMeasurements();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XrScCertificate"/> class.
        /// </summary>
        /// <param name="technicianInfo">The technician information.</param>
        /// <param name="mapper">The mapper.</param>
        public XrScCertificate(ITechnicianInfo technicianInfo, ITypeMapper mapper)
            : this()
        {
            // The chained this() call has already set the defaults. technicianInfo must be
            // non-null, because it is dereferenced on the next lines.
            this.TechnicianInfo = technicianInfo;
            this.Mapper = mapper;
            this.ShowStateProvince = this.TechnicianInfo.ShowStateProvince;
            this.WorkInstructionNumber = this.TechnicianInfo.XrScWorkInstructionNumber;
            this.FormNumber = this.TechnicianInfo.XrScFormNumber;
        }

        /// <summary>
        /// Gets or sets the model version.
        /// </summary>
        /// <value>
        /// The model version.
        /// </value>
        [XmlAttribute(AttributeName = "modelVersion", Namespace = "http://www.vendor.example/em/certificate")]
        public string ModelVersion
        {
            get
            {
                // The version always comes from the base class, never from a stored value.
                return base.GetCertificateVersion();
            }

            // The empty setter exists because XmlSerializer only handles properties with a public
            // getter and setter. Any value read back from XML is discarded.
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the technician information.
        /// </summary>
        /// <value>
        /// The technician information.
        /// </value>
        [XmlIgnore]
        [MustWire]
        public ITechnicianInfo TechnicianInfo { get; set; }

        /// <summary>
        /// Gets or sets the mapper.
        /// </summary>
        /// <value>
        /// The mapper.
        /// </value>
        [MustWire]
        [XmlIgnore]
        public ITypeMapper Mapper { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show state province.
        /// </summary>
        /// <value>
        /// A value indicating whether to show state province.
        /// </value>
        public bool ShowStateProvince { get; set; }

        /// <summary>
        /// Gets or sets the work instruction number.
        /// </summary>
        /// <value>
        /// The work instruction number.
        /// </value>
        public string WorkInstructionNumber { get; set; }

        /// <summary>
        /// Gets or sets the form number.
        /// </summary>
        /// <value>
        /// The form number.
        /// </value>
        public string FormNumber { get; set; }

        /// <summary>
        /// Gets or sets the date of calibration.
        /// </summary>
        /// <value>
        /// The date of calibration.
        /// </value>
        public DateTime? CalibrationDate { get; set; }

        /// <summary>
        /// Gets or sets the remarks.
        /// </summary>
        /// <value>
        /// The remarks.
        /// </value>
        public string Remarks { get; set; }

        /// <summary>
        /// Gets or sets the initial tests.
        /// </summary>
        /// <value>
        /// The initial tests.
        /// </value>
        [DoNotWire]
        public InitialTests InitialTests { get; set; }

        /// <summary>
        /// Gets or sets the general procedures testing.
        /// </summary>
        /// <value>
        /// The general procedures testing.
        /// </value>
        [DoNotWire]
        public GeneralTestingProcedures GeneralTestingProcedures { get; set; }

        /// <summary>
        /// Gets or sets the specific procedures testing.
        /// </summary>
        /// <value>
        /// The specific procedures testing.
        /// </value>
        [DoNotWire]
        public SpecificTestingProcedures SpecificTestingProcedures { get; set; }

        /// <summary>
        /// Gets or sets the radiation measurements.
        /// </summary>
        /// <value>
        /// The radiation measurements.
        /// </value>
        [DoNotWire]
        public RadiationMeasurements.RadiationMeasurements RadiationMeasurements { get; set; }

        /// <summary>
        /// Gets or sets the local regulation.
        /// </summary>
        /// <value>
        /// The local regulation.
        /// </value>
        public string LocalRegulation { get; set; }

        /// <summary>
        /// Serializes the certificate.
        /// </summary>
        /// <returns>
        /// A serialized version of the certificate.
        /// </returns>
        public override XmlDocument Serialize()
        {
            // ServiceLocator must have an ISerializerFactory registered. The serializer it creates
            // is disposed when this block ends.
            using (var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<XrScCertificate>())
            {
                var stringBuilder = new System.Text.StringBuilder();
                // Writes into an in-memory string, which is then reparsed into an XmlDocument for
                // the caller.
                using (var xmlWriter = XmlWriter.Create(stringBuilder))
                {
                    serializer.Serialize(xmlWriter, this);
                    var xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(stringBuilder.ToString());
                    return xmlDocument;
                }
            }
        }

        /// <summary>
        /// Autopopulates empty fields in the certificate based upon ARM identification
        /// </summary>
        public override void LoadSpecification()
        {
            // Replaces any existing Specification with one loaded for this Device and Code.
            this.Specification = SpecificationData.Load<XrScSpecificationData>(this.Device, this.Code);

            // When ShouldUse is false, every certificate field is left exactly as it was; a resumed
            // certificate keeps its own entries (the stored specification fills a new one).
            if (this.Specification.ShouldUse && !this.IsResumed)
            {
                // Overwrites unconditionally, so a default date in the specification replaces the
                // device's date.
                this.Device.DateOfManufacture = this.Specification.DateOfManufacture;
                XrScCustomer.TranslateCustomerData(this.Specification, this.Customer);
                // Mapper must already be wired. Mapping into the existing section instances keeps
                // the objects the certificate already references.
                Mapper.Map(this.Specification, this.SpecificTestingProcedures);
                Mapper.Map(this.Specification, this.RadiationMeasurements);
                this.LocalRegulation = this.Specification.LocalRegulation;
            }
        }

        /// <summary>
        /// Stores the specification data.
        /// </summary>
        public override void StoreSpecificationData()
        {
            // The base runs first, and the code below then writes into this.Specification, so it
            // must be non-null afterwards.
            base.StoreSpecificationData();

            this.Specification.DateOfManufacture = this.Device.DateOfManufacture;
            this.Specification.LocalRegulation = this.LocalRegulation;
            // Same copy as in LoadSpecification with source and target swapped. Keep both
            // directions in step when adding customer fields.
            XrScCustomer.TranslateCustomerData(this.Customer, this.Specification);
            // Relies on the ReverseMap entries in XrScMappingProfile.
            Mapper.Map(this.SpecificTestingProcedures, this.Specification);
            Mapper.Map(this.RadiationMeasurements, this.Specification);
        }

        /// <summary>
        /// Gets all current mapped options for the certificate
        /// </summary>
        /// <returns>A list of options</returns>
        public override IEnumerable<Options> GetCurrentMappedOptions()
        {
            // Returns every defined Options value, so adding an enum member adds it here
            // automatically.
            return Enum.GetValues(typeof(Options)).Cast<Options>().ToList();
        }

        /// <summary>
        /// Initializes the device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="overwriteCertificateData">if set to <c>true</c> [overwrite certificate data].</param>
        protected override void InitializeDevice(Device device, bool overwriteCertificateData)
        {
            if (overwriteCertificateData)
            {
                // A fresh XrScDevice resets DateOfManufacture to today until a specification or
                // the user changes it.
                Device = new XrScDevice(device);
            }
            else
            {
                // With no existing device, nothing happens.
                Device?.Initialize(device);
            }
        }

        /// <summary>
        /// Initializes the customer.
        /// </summary>
        /// <param name="customer">The customer.</param>
        /// <param name="device">The device.</param>
        /// <param name="overwriteCertificateData">if set to <c>true</c> [overwrite certificate data].</param>
        protected override void InitializeCustomer(Customer customer, Device device, bool overwriteCertificateData)
        {
            // Without overwrite, the existing customer is kept as is.
            if (overwriteCertificateData)
            {
                Customer = new XrScCustomer(customer, device);
            }
        }
    }
}
