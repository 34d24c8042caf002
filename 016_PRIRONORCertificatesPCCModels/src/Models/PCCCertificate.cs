using System;
using System.Diagnostics;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Castle.Core;
using CommonServiceLocator;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Factories;
using PRIRONOR.Certificates.PCC.Models.Calibration;
using PRIRONOR.Certificates.PCC.Specification;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.PCC.Models
{
    /// <summary>
    /// The PCC certificate: customer, device and saved specification, and one record per screen.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class PCCCertificate : Certificate, IPCCCertificate
    {
        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// A certificate starts in its as-found pass: its screens store and read back the as-found
        /// records until the decision starts the as-left pass.
        /// </summary>
        public PCCCertificate()
        {
            InitializeUniqueOptionsToOptionsMapping();
            CurrentOption = Options.AsFound;
        }

        [XmlAttribute(AttributeName = "modelVersion", Namespace = EmCertificateNameSpace)]
        public string ModelVersion
        {
            get { return GetCertificateVersion(); }
            set { }
        }

        [XmlIgnore] [MustWire] public IPCCCustomerFactory CustomerFactory { get; set; }
        [XmlIgnore] [MustWire] public IPCCDeviceFactory DeviceFactory { get; set; }
        [XmlIgnore] [MustWire] public IPCCSpecificationDataFactory SpecificationDataFactory { get; set; }
        [XmlIgnore] public ITypeMapper Mapper { get; set; }

        [XmlIgnore] [DoNotWire] [WireDescendants] public PCCSpecificationData Specification { get; private set; }
        [DoNotWire] [WireDescendants] public PCCCustomer Customer { get; set; }
        [DoNotWire] [WireDescendants] public PCCDevice Device { get; set; }

        [DoNotWire] public SystemDefinitionData SystemDefinition { get; set; }
        [DoNotWire] public ReferenceData Reference { get; set; }
        [DoNotWire] public MeasurementUnitsData MeasurementUnits { get; set; }
        [DoNotWire] public PCCCalibration CalibrationAsFound { get; set; }
        [DoNotWire] public PCCCalibration CalibrationAsLeft { get; set; }
        [DoNotWire] public ConductivityData ConductivityAsFound { get; set; }
        [DoNotWire] public ConductivityData ConductivityAsLeft { get; set; }
        [DoNotWire] public ConfirmationData Confirmation { get; set; }

        public void SaveSpecification()
        {
            StoreSpecificationData();
            Specification?.Save();
        }

        public void LoadSpecification()
        {
            Specification = SpecificationDataFactory.CreateSpecificationData(Device, StartCode);
            Device?.ApplySpecification(Specification);
            // A resumed certificate keeps the customer it stored.
            if (!IsResumed)
                Customer?.ApplySpecification(Specification);
        }

        public void StoreSpecificationData()
        {
            if (Specification == null)
                return;
            if (Specification.CustomerData == null)
                Specification.CustomerData = SpecificationDataFactory.CreateCustomerData();
            if (Customer != null)
                Mapper.Map<PCCCustomer, PCCSpecDataCustomer>(Customer, Specification.CustomerData);
        }

        public override void LoadDsmDevice(Common.ArmService.Device device, bool overwriteCertificateData)
        {
            if (overwriteCertificateData)
            {
                Device = DeviceFactory.CreateDevice(device);
                Customer = CustomerFactory.CreateCustomer(device);
            }
            else
            {
                Device?.Initialize(device);
            }
            LoadSpecification();
        }

        /// <summary>
        /// The document type code follows the start code (the queue files the certificate under it).
        /// </summary>
        public override void RegisterStartCode(string startCode, bool resumed)
        {
            StartCode = startCode;
            DocumentTypeCode = startCode;
        }

        public override void Resume()
        {
            base.Resume();
            Specification.ShouldUse = false;
        }

        public override XmlDocument Serialize()
        {
            using (var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<PCCCertificate>())
            {
                var sb = new StringBuilder();
                using (var writer = XmlWriter.Create(sb))
                {
                    serializer.Serialize(writer, this);
                }
                var xml = new XmlDocument();
                xml.LoadXml(sb.ToString());
                return xml;
            }
        }
    }
}
