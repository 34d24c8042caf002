/*
 * Holds the PHIR certificate: customer, device, specification data, the condition checklist and
 * service recommendations. It serializes to XML through a serializer obtained from the service
 * locator. A device load builds or refreshes the device and customer, then loads the
 * specification. That specification is named by the start code, so RegisterStartCode should run
 * first. Saving copies the customer into the specification's customer section and then writes the
 * specification through ArmService.
 */
using System;
using System.Diagnostics;
using System.Xml;
using Castle.Core;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.GALRITIA.Factories;
using PRIRONOR.Certificates.GALRITIA.Specification;
using PRIRONOR.Certificates.Common.Diagnostics;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.CastleWindsor.Extensions;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.GALRITIA.Contracts;
using System.Xml.Serialization;
using CommonServiceLocator;

namespace PRIRONOR.Certificates.GALRITIA.Models
{
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class GALRITIACertificate : Certificate, IPHIRCertificate, ICertificate<GALRITIACustomer, GALRITIADevice, GALRITIASpecification>
    {
        [DebuggerHidden]
        private string DebuggerDisplay { get { return this.GetDebuggerDisplay(); } }

        [XmlAttribute(AttributeName = "modelVersion", Namespace = "http://www.vendor.example/em/certificate")]
        public string ModelVersion { get { return base.GetCertificateVersion(); } set { } }

        /// <summary>
        /// These services are left out of the XML and must be wired before any load or store method
        /// uses them.
        /// </summary>
        [XmlIgnore]
        [MustWire]
        public ITypeMapper Mapper { get; set; }

        [XmlIgnore]
        [MustWire]
        public IPHIRCustomerFactory CustomerFactory { get; set; }

        [XmlIgnore]
        [MustWire]
        public IPHIRDeviceFactory DeviceFactory { get; set; }

        [XmlIgnore]
        [MustWire]
        public IPHIRSpecificationDataFactory SpecificationDataFactory { get; set; }

        /// <summary>
        /// Gets or sets the specification object.
        /// </summary>
        /// <value>The specification object.</value>
        [XmlIgnore]
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        [DoNotWire]
        [WireDescendants]
        public GALRITIASpecification Specification { get; set; }

        /// <summary>
        /// Gets or sets the customer object.
        /// </summary>
        /// <value>The customer object.</value>
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        [DoNotWire]
        [WireDescendants]
        public GALRITIACustomer Customer { get; set; }

        /// <summary>
        /// Gets or sets the device object.
        /// </summary>
        /// <value>The device object.</value>
        [DebuggerDisplayInclude(Value = "DebuggerDisplay")]
        [DoNotWire]
        [WireDescendants]
        public GALRITIADevice Device { get; set; }

        public ConditionReportEntry[] ConditionReportEntries { get; set; }
        public ServiceRecommendationEntry[] ServiceRecommendations { get; set; }
        public DateTime? ReportDate { get; set; }
        public string Comments { get; set; }

        public GALRITIACertificate()
        {
            // Both arrays start empty rather than null, so a fresh certificate serializes and
            // enumerates without null checks.
            ConditionReportEntries = new ConditionReportEntry[0];
            ServiceRecommendations = new ServiceRecommendationEntry[0];
        }

        public void LoadSpecification()
        {
            // Always replaces the current specification. ShouldUse is then read without a null
            // check, so the factory must not return null.
            Specification = SpecificationDataFactory.CreateSpecificationData(Device, StartCode);

            Device?.ApplySpecification(Specification);
            // A resumed certificate keeps the customer it stored; a device with no saved
            // specification keeps the registry's customer.
            if (!IsResumed && Specification.ShouldUse)
                Customer?.ApplySpecification(Specification);
        }

        public void SaveSpecification()
        {
            // The customer is copied first; otherwise Save would write stale customer data.
            StoreSpecificationData();
            Specification?.Save();
        }

        public void StoreSpecificationData()
        {
            if (Specification == null)
            {
                return;
            }

            // The customer section is created on first use, so a specification loaded without one
            // can still be filled in.
            if (Specification.CustomerData == null)
            {
                Specification.CustomerData = SpecificationDataFactory.CreateCustomerData();
            }

            if (Customer != null)
            {
                // Overwrites the existing section in place. Per the mapping profile, Contact,
                // Title, Email and PhoneNumber fill the CustomerContactName, CustomerTitle,
                // CustomerEmail and CustomerPhone fields.
                Mapper.Map<GALRITIACustomer, GALRITIASpecDataCustomer>(Customer, Specification.CustomerData);
            }
        }

        public override void LoadDsmDevice(Common.ArmService.Device device, bool overwriteCertificateData)
        {
            // True builds a new device and customer and drops the old ones. False keeps both and
            // only hands the new ArmService device to the existing device. Either way the
            // specification is reloaded afterwards.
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

        public override void RegisterStartCode(string startCode, bool resumed)
        {
            // The same code serves as the start code and the document type code. The resumed flag
            // is ignored here.
            StartCode = startCode;
            DocumentTypeCode = startCode;
        }

        public override void Resume()
        {
            // IsResumed makes later specification loads keep the stored customer. Clearing the
            // watermark removes its text from the resumed certificate.
            IsResumed = true;
            WaterMarkText = null;
            Specification.ShouldUse = false;
        }

        public override bool DisableScreensOnResume()
        {
            return false;
        }

        public override XmlDocument Serialize()
        {
            // The writer is disposed before the document is returned, which commits the written
            // nodes into the XmlDocument.
            using (var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<GALRITIACertificate>())
            {
                var document = new XmlDocument();

                using (var documentWriter = document.CreateNavigator().AppendChild())
                    serializer.Serialize(documentWriter, this);
                return document;
            }
        }
    }
}
