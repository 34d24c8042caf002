using JetBrains.Annotations;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using PRIRONOR.Certificates.SSTR.Models.Specification;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.TypeMapping;
using Castle.Core;
using System;
using System.Diagnostics;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using CommonServiceLocator;

namespace PRIRONOR.Certificates.SSTR.Models
{
    /// <summary>
    /// The certificate of a TOC analyser's system suitability test: its system definition, the
    /// solutions used, the TOC measurements, the response efficiency and the acceptance.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{" + nameof(DebuggerDisplay) + ",nq}")]
    public class SSTRCertificate : Certificate, ISSTRCertificate
    {
        public SSTRCertificate() => InitializeUniqueOptionsToOptionsMapping();

        [DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [XmlAttribute("modelVersion", Namespace = EmCertificateNameSpace)]
        public string ModelVersion { get => GetCertificateVersion(); set { } }

        [MustWire, XmlIgnore, CanBeNull]
        public ISSTRCustomerFactory CustomerFactory { get; set; }

        [MustWire, XmlIgnore, CanBeNull]
        public ISSTRDeviceFactory DeviceFactory { get; set; }

        [MustWire, XmlIgnore, CanBeNull]
        public ISSTRSpecificationDataFactory SpecificationDataFactory { get; set; }

        [XmlIgnore]
        public ITypeMapper Mapper { get; set; }

        [WireDescendants, DoNotWire, XmlIgnore, CanBeNull]
        [DebuggerDisplayInclude(Value = nameof(DebuggerDisplay))]
        public SSTRSpecificationData Specification { get; private set; }

        [WireDescendants, DoNotWire, CanBeNull]
        public SSTRCustomer Customer { get; set; }

        [WireDescendants, DoNotWire, CanBeNull]
        public SSTRDevice Device { get; set; }

        [DoNotWire, CanBeNull]
        public SystemDefinitionBase SystemDefinitionData { get; set; }

        [DoNotWire, CanBeNull]
        public SolutionData SolutionData { get; set; }

        [DoNotWire, CanBeNull]
        public TOCMeasurementData TOCMeasurementData { get; set; }

        [DoNotWire, CanBeNull]
        public ResponseEfficiencyData ResponseEfficiencyData { get; set; }

        [DoNotWire, CanBeNull]
        public AcceptanceData AcceptanceData { get; set; }

        public void SaveSpecification()
        {
            StoreSpecificationData();
            Specification?.Save();
        }

        /// <summary>
        /// The specification for the current device and start code; its stored customer and system
        /// definition are applied (the system definition as a copy, so edits on the certificate do
        /// not reach the stored data until saved); a resumed certificate keeps the customer and system
        /// definition it stored, which its screens read back.
        /// </summary>
        public void LoadSpecification()
        {
            Specification = SpecificationDataFactory.CreateSpecificationData(Device, StartCode);
            Device?.ApplySpecification(Specification);
            if (!IsResumed)
                Customer?.ApplySpecification(Specification);
            if (!IsResumed)
                SystemDefinitionData = (SystemDefinitionBase)Specification?.SystemDefinition?.ObjectClone();
        }

        public void StoreSpecificationData()
        {
            if (Specification == null)
            {
                return;
            }

            if (Specification.CustomerData == null)
            {
                Specification.CustomerData = SpecificationDataFactory.CreateCustomerData();
            }
            if (Customer != null)
            {
                Mapper.Map(Customer, Specification.CustomerData);
            }
            Specification.SystemDefinition = (SystemDefinitionBase)SystemDefinitionData?.ObjectClone();
        }

        /// <summary>
        /// Overwriting rebuilds device and customer from the registry's device; otherwise only the
        /// stored device is replaced. The specification is loaded in both cases.
        /// </summary>
        public override void LoadDsmDevice(Device device, bool overwriteCertificateData)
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
        /// An addendum is generated from the data saved with the certificate, not from the
        /// stored specification.
        /// </summary>
        public override void Resume()
        {
            base.Resume();
            Specification.ShouldUse = false;
        }

        public override System.Collections.Generic.IEnumerable<Options> GetCurrentMappedOptions() => _uniqueOptionsToOptionsMapping[OptionsPerformed];

        public override XmlDocument Serialize()
        {
            using var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<SSTRCertificate>();
            var builder = new StringBuilder();
            using (var writer = XmlWriter.Create(builder))
            {
                serializer.Serialize(writer, this);
            }

            var xml = new XmlDocument();
            xml.LoadXml(builder.ToString());
            return xml;
        }

        /// <summary>
        /// The document type code follows the start code.
        /// </summary>
        public override void RegisterStartCode(string startCode, bool resumed)
        {
            StartCode = startCode;
            DocumentTypeCode = startCode;
        }
    }
}
