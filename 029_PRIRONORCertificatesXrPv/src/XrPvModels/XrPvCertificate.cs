/*
 * XrPv certificate that plugs into the common certificate base through overridden hooks for device
 * and customer setup, XML serialization and stored specification data. LoadSpecification copies
 * device, customer, product count and test samples from stored data into the certificate.
 * StoreSpecificationData copies them back out. Both go through the static Translate methods on
 * XrPvDevice, XrPvCustomer and TestSample.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Castle.Core;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;
using PRIRONOR.Certificates.XrPv.XrPvSpecification;
using PRIRONOR.CastleWindsor.Extensions;
using CommonServiceLocator;

namespace PRIRONOR.Certificates.XrPv.XrPvModels
{
    [Serializable]
    [XmlInclude(typeof(XrPvCustomer))]
    [XmlInclude(typeof(XrPvDevice))]
    public class XrPvCertificate :
        Certificate<XrPvCustomer, XrPvDevice, XrPvSpecificationData>,
        IXrPvCertificate
    {
        /// <summary>
        /// Type code assigned by the parameterless constructor, which every constructor runs.
        /// </summary>
        private const string NormalDocumentTypeCode = "XRPV";

        /// <summary>
        /// Creates each section and an empty sample list, so LoadSpecification and
        /// StoreSpecificationData find them in place. ProductSpecification starts at one product.
        /// </summary>
        public XrPvCertificate()
        {
            DocumentTypeCode = NormalDocumentTypeCode;
            GeneralVisualInspection = new GeneralVisualInspection();
            SystemSafetyChecklist = new SystemSafetyChecklist();
            FunctionalChecklist = new FunctionalChecklist();
            ProductSpecification = new ProductSpecification.ProductSpecification();
            TestSamples = new List<TestSample>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, then copies the XrPv work instruction
        /// number, the form number and the state/province flag from the technician. A null
        /// technicianInfo throws NullReferenceException.
        /// </summary>
        public XrPvCertificate(ITechnicianInfo technicianInfo) : this()
        {
            TechnicianInfo = technicianInfo;

            WorkInstructionNumber = technicianInfo.XrPvWorkInstructionNumber;
            FormNumber = technicianInfo.XrPvFormNumber;
            ShowStateProvince = technicianInfo.ShowStateProvince;
        }

        // Adding this property so that the value will serialize with the certificate
        [XmlAttribute(AttributeName = "modelVersion", Namespace = "http://certificates.vendor.example/em/certificate")]
        public string ModelVersion
        {
            // Recomputed on every read. The empty setter lets XmlSerializer treat this as a
            // read/write property that it writes, and any value read back is dropped.
            get { return GetCertificateVersion(); }
            set { }
        }

        /// <summary>
        /// Not written to XML, so a deserialized certificate has no technician until one is
        /// assigned.
        /// </summary>
        [XmlIgnore, MustWire]
        public ITechnicianInfo TechnicianInfo { get; set; }

        public bool ShowStateProvince { get; set; }

        #region IXrPvCertificate Members

        public string WorkInstructionNumber { get; set; }
        public string FormNumber { get; set; }
        public DateTime? NextCalibrationDate { get; set; }
        public DateTime? CalibrationDate { get; set; }
        public string Remarks { get; set; }

        [DoNotWire]
        public GeneralVisualInspection GeneralVisualInspection { get; set; }

        [DoNotWire]
        public SystemSafetyChecklist SystemSafetyChecklist { get; set; }

        [DoNotWire]
        public FunctionalChecklist FunctionalChecklist { get; set; }

        [DoNotWire]
        public ProductSpecification.ProductSpecification ProductSpecification { get; set; }

        public List<TestSample> TestSamples { get; set; }

        #endregion IXrPvCertificate Members

        protected override void InitializeDevice(Device device, bool overwriteCertificateData)
        {
            // If this is just an update of an existing certificate, preserve the custom values
            if (overwriteCertificateData)
            {
                // Overwriting builds a fresh XrPvDevice, which discards XrPv fields already
                // entered; SoftwareVersion is refilled from the device.
                Device = new XrPvDevice(device);
            }
            else
            {
                // The update path keeps the XrPv fields and refreshes them through Initialize. If
                // there is no device yet, nothing happens.
                Device?.Initialize(device);
            }
        }

        protected override void InitializeCustomer(Customer customer, Device device, bool overwriteCertificateData)
        {
            // If this is just an update of an existing certificate, preserve the custom values
            if (overwriteCertificateData)
            {
                // Only the overwrite path touches the customer; an update leaves the existing
                // customer as it is.
                Customer = new XrPvCustomer(customer, device);
            }
        }

        public override XmlDocument Serialize()
        {
            XmlDocument xmlDocument;
            // Writes this certificate into a string buffer with a factory-made serializer, then
            // parses that text into a new XmlDocument. Both the serializer and the writer are
            // disposed.
            using (ISerializer<XrPvCertificate> serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>()
                .CreateSerializerFor<XrPvCertificate>())
            {
                StringBuilder stringBuilder = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(stringBuilder))
                {
                    serializer.Serialize(writer, this);
                    xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(stringBuilder.ToString());
                }
            }

            return xmlDocument;
        }

        public override void LoadSpecification()
        {
            Specification = SpecificationData.Load<XrPvSpecificationData>(Device, Code);

            // When the stored specification is marked not to be used, or the certificate is resumed
            // (the stored specification fills a new one), the certificate keeps its current values.
            if (!Specification.ShouldUse || IsResumed)
            {
                return;
            }

            // From here the stored values replace the certificate's: first device and customer
            // fields, then the product count, then the samples.
            XrPvDevice.TranslateDeviceData(Specification, Device);
            XrPvCustomer.TranslateCustomerData(Specification, Customer);

            ProductSpecification.NumberOfProducts = Specification.NumberOfProducts;

            // Samples are appended to whatever TestSamples already holds. For example, stored
            // samples 1 and 2 add two new entries with the same numbers and certifications.
            foreach (TestSampleSpecificationData testSample in Specification.TestSamples)
            {
                TestSample newTestSample = new TestSample();
                TestSample.TranslateTestSampleData(testSample, newTestSample);
                TestSamples.Add(newTestSample);
            }
        }

        public override void StoreSpecificationData()
        {
            base.StoreSpecificationData();

            XrPvDevice.TranslateDeviceData(Device, Specification);
            XrPvCustomer.TranslateCustomerData(Customer, Specification);
            // Only the product count is stored; the Products list stays with the certificate.
            Specification.NumberOfProducts = ProductSpecification.NumberOfProducts;

            // A fresh list is built each time, so the stored samples mirror the current
            // TestSamples, including removals and an empty list.
            Specification.TestSamples = new List<TestSampleSpecificationData>();
            foreach (TestSample testSample in TestSamples)
            {
                TestSampleSpecificationData newTestSampleSpecification = new TestSampleSpecificationData();
                TestSample.TranslateTestSampleData(testSample, newTestSampleSpecification);
                Specification.TestSamples.Add(newTestSampleSpecification);
            }
        }

        public override IEnumerable<Options> GetCurrentMappedOptions()
        {
            // Returns every value declared in Options as a list, whatever the certificate holds.
            return Enum.GetValues(typeof(Options)).Cast<Options>().ToList();
        }
    }
}
