/*
 * Builds the titrator certificate: it creates empty test containers, takes the logo, form number
 * and guideline number from the technician settings, and serializes itself to an XmlDocument.
 * Specification data flows both ways: StoreSpecificationData snapshots the current device and
 * customer into Specification, and LoadSpecification reads a stored one back onto them for a new
 * certificate. Resetting tests or configuration also clears each performed test option.
 */
using System.Text;
using System.Xml;
using Castle.Core;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models.Specification;
using Device = PRIRONOR.Certificates.Common.ArmService.Device;
using PRIRONOR.CastleWindsor.Extensions;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using CommonServiceLocator;

namespace PRIRONOR.Certificates.Titrator.Models
{
    [Serializable]
    [XmlInclude(typeof(TitratorCustomer))]
    [XmlInclude(typeof(TitratorDevice))]
    public class TitratorCertificate : Certificate<TitratorCustomer, TitratorDevice, TitratorSpecificationData>, ITitratorCertificate
    {
        /// <summary>
        /// Deserialization uses this constructor directly and the other constructor chains to it,
        /// so the containers and option list exist after any construction; new certificates start
        /// as as-found only.
        /// </summary>
        public TitratorCertificate()
        {
            SelectedCertificationCaseEquipment = new CertificationCaseEquipment();
            TestProcedures = new TestProcedures();
            PerformedTestOptions = new List<PerformedTestOption>();

            OptionsPerformed = UniqueOption.AsFoundOnly;
        }

        /// <summary>
        /// technicianInfo and its TitratorSettings must be non-null, since the logo and form number
        /// are read from them here, once, at construction.
        /// </summary>
        public TitratorCertificate(ITechnicianInfo technicianInfo, IDsmUtilitiesWrapper utilities, ITitratorDeviceInitializer titratorDeviceInitializer) : this()
        {
            TechnicianInfo = technicianInfo;
            Utilities = utilities;
            TitratorDeviceInitializer = titratorDeviceInitializer;

            ServiceProviderLogo = LogoResizer.ResizeLogoImage(TechnicianInfo.ServiceProviderLogo);
            FormNumber = TechnicianInfo.TitratorSettings.FormVersion;
        }

        [XmlAttribute(AttributeName = "modelVersion", Namespace = "http://www.vendor.example/em/certificate")]
        public string ModelVersion
        {
            get
            {
                return GetCertificateVersion();
            }
            set
            {
                // do not set needed for serialization
            }
        }

        /// <summary>
        /// XmlIgnore keeps these three services out of the XML, so a deserialized certificate has
        /// them null until they are assigned again.
        /// </summary>
        [MustWire]
        [XmlIgnore]
        public ITechnicianInfo TechnicianInfo { get; set; }

        [MustWire]
        [XmlIgnore]
        public IDsmUtilitiesWrapper Utilities { get; set; }

        [MustWire]
        [XmlIgnore]
        public ITitratorDeviceInitializer TitratorDeviceInitializer { get; set; }

        public string ServiceProviderLogo { get; set; }

        public string FormNumber { get; set; }

        [DoNotWire]
        public CertificationCaseEquipment SelectedCertificationCaseEquipment { get; set; }

        [DoNotWire]
        public TestProcedures TestProcedures { get; set; }

        public List<PerformedTestOption> PerformedTestOptions { get; set; }

        public DateTime? NextCertificationDate { get; set; }

        public DateTime? CertificationDate { get; set; }

        public string Remarks { get; set; }

        public string GuidelineNumber { get; set; }

        public override string StartCode
        {
            get
            {
                return base.StartCode;
            }
            set
            {
                // Setting StartCode also copies the value into DocumentTypeCode, which keeps the
                // two equal whenever the code is set through this property.
                base.StartCode = value;
                DocumentTypeCode = value;
            }
        }

        public override XmlDocument Serialize()
        {
            // The serializer comes from the global service locator and is disposed after use; the
            // XML is written to a string and parsed back, so each call returns a new XmlDocument.
            using (var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<TitratorCertificate>())
            {
                var stringBuilder = new StringBuilder();
                using (var writer = XmlWriter.Create(stringBuilder))
                {
                    serializer.Serialize(writer, this);
                    var document = new XmlDocument();
                    document.LoadXml(stringBuilder.ToString());
                    return document;
                }
            }
        }

        /// <summary>
        /// Both Device and Customer must already be set; the loaded specification is applied to
        /// both, unless the certificate is resumed.
        /// </summary>
        public override void LoadSpecification()
        {
            // The specification is loaded even for a resumed certificate, so Specification is set
            // either way.
            Specification = SpecificationData.Load<TitratorSpecificationData>(Device, StartCode);
            // A resumed certificate keeps its own entries; the stored specification fills a new one.
            if (IsResumed)
            {
                return;
            }
            // Device and Customer are dereferenced without a null check; the customer side ignores
            // a specification that has no customer part.
            Device.ApplySpecification(Specification);
            Customer.ApplySpecification(Specification);
        }

        public override void StoreSpecificationData()
        {
            base.StoreSpecificationData();
            // The snapshots are taken after the base call, from the current Device and Customer,
            // and TitratorCustomer.ApplySpecification later reads these values back.
            Specification.TitratorDevice = new DeviceSpecificationData(Device);
            Specification.TitratorCustomer = new CustomerSpecificationData(Customer);
        }

        public override void ResetTests()
        {
            base.ResetTests();
            ResetPerformedTestOptions();
        }

        public override void ResetAfterConfigurationChange()
        {
            base.ResetAfterConfigurationChange();
            ResetPerformedTestOptions();
        }


        protected override void InitializeDevice(Device device, bool overwriteCertificateData)
        {
            if (overwriteCertificateData)
            {
                // With overwrite, the device is rebuilt from the service record and then completed
                // by the initializer; without it, an existing device is updated in place and a
                // missing one stays null.
                Device = new TitratorDevice(device);
                TitratorDeviceInitializer.InitializeDeviceDetails(Device);
            }
            else if (Device != null)
            {
                Device.Initialize(device);
            }

            // This runs on both paths, so a null Device or Model throws here. Only the first
            // character decides: a model such as "T50" selects the Excellence guideline number,
            // and "G20" selects the Compact one.
            GuidelineNumber = Device.Model.StartsWith("T") ? TechnicianInfo.TitratorSettings.ExcellenceGuidelineNumber : TechnicianInfo.TitratorSettings.CompactGuidelineNumber;
        }

        protected override void InitializeCustomer(Customer customer, Device device, bool overwriteCertificateData)
        {
            // Unlike the device, an existing customer is left untouched when overwrite is false.
            if (overwriteCertificateData)
            {
                Customer = new TitratorCustomer(customer, device);
            }
        }

        private void ResetPerformedTestOptions()
        {
            foreach (var option in PerformedTestOptions)
            {
                option.Clear();
            }
        }
    }
}
