/*
 * Models a barcode calibration certificate on the generic Certificate base, using barcode
 * customer, device and specification types. The constructor gets a counter access, a utilities
 * wrapper and technician info from Proxy.Current, takes the form number from the technician's
 * dimensioning settings, and starts with empty equipment and test procedures. Stored
 * specifications come in through the LoadSpecification overloads and are applied to device and
 * customer. StoreSpecificationData writes the current state back. Configuration changes and test
 * resets both rebuild the test procedures from device, equipment and specification.
 */
using NorreRo.Barcode.Model.Specification;
using NorreRo.Core;
using NorreRo.Core.Common;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Models.Reporting;
using CollectDataAttribute = NorreRo.Core.Reporting.CollectDataAttribute;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Castle.Core;
using System.Text;

namespace NorreRo.Barcode.Model
{
    [Serializable]
    [XmlInclude(typeof(BarcodeCustomer))]
    [XmlInclude(typeof(BarcodeDevice))]
    public class BarcodeCertificate
        : Certificate<BarcodeCustomer, BarcodeDevice, BarcodeSpecificationData>
    {
        public const string CelsiusDegrees = "°C";
        public const string FahrenheitDegrees = "°F";

        /// <summary>
        /// SetCertificateId reads the running sequence number through this counter access and then
        /// increments it.
        /// </summary>
        private readonly ICertificateCounterAccess certificateAccess;
        private readonly ITechnicianInfo technicianInfo;
        private readonly IDsmUtilitiesWrapper utilities;

        [OmitDataCollectionDrill]
        public List<BarcodeBoxEquipment> Equipment { get; set; }

        public string FormNumber { get; set; }
        [DoNotWire]
        public BarcodeTestProcedureContainer TestProcedures { get; set; }

        public DateTime? CalibrationDate { get; set; }
        public DateTime? DefaultCalibrationDate { get; set; }
        public DateTime? NextCalibrationDate { get; set; }
        public string Remarks { get; set; }

        public BarcodeCertificate()
        {
            certificateAccess = Proxy.Current.Get<ICertificateCounterAccess>();
            utilities = Proxy.Current.Get<IDsmUtilitiesWrapper>();

            Equipment = new List<BarcodeBoxEquipment>();
            technicianInfo = Proxy.Current.Get<ITechnicianInfo>();
            FormNumber = technicianInfo.DimensioningSettings.FormNumber;
            TestProcedures = new BarcodeTestProcedureContainer();
            // Only the default date is set, to construction time; CalibrationDate and
            // NextCalibrationDate stay null here.
            DefaultCalibrationDate = DateTime.Now;
        }
        
        public override XmlDocument Serialize()
        {
            // The serializer comes from ServiceLocator, not from the Proxy.Current used in the
            // constructor. The XML text is built in a StringBuilder and then parsed into the
            // returned XmlDocument.
            using (var writer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<BarcodeCertificate>())
            {
                var sb = new StringBuilder();
                using (var stringWriter = XmlWriter.Create(sb))
                {
                    writer.Serialize(stringWriter, this);
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(sb.ToString());
                    return doc;
                }
            }
        }
        /// <summary>
        /// With overwrite, Device is replaced by a fresh BarcodeDevice built from the given device.
        /// Without it, only the existing Device is re-initialized, and nothing happens if Device is
        /// null.
        /// </summary>
        protected override void InitializeDevice(Device device, bool overwriteCertificateData)
        {
            if (overwriteCertificateData)
                Device = BarcodeDevice.CreateBarcodeDevice(device);
            else
                Device?.Initialize(device);
        }

        /// <summary>
        /// Without overwrite the current Customer is kept unchanged, even if it is null.
        /// </summary>
        protected override void InitializeCustomer(Customer customer, Device device, bool overwriteCertificateData)
        {
            if (overwriteCertificateData)
                Customer = new BarcodeCustomer(customer, device);
        }

        /// <summary>
        /// Keeps the base data, then records system, customer and per-condition data for later
        /// reuse. Until the reader details screen builds the conditions (from the stored ones),
        /// the stored conditions stay; a reader's condition not rated yet (before the condition
        /// screen) is left out.
        /// </summary>
        public override void StoreSpecificationData()
        {
            base.StoreSpecificationData();

            Specification.SystemSpecification = SystemSpecificationData.CreateSystemSpecificationData(Device);
            Specification.CustomerSpecification = CustomerSpecificationData.CreateCustomerSpecificationData(Customer);

            // If any one of the six ratings is null, the entry is dropped. For example, a
            // condition with only Mirror unset is not stored. A null SystemConditions leaves the
            // earlier stored list in place.
            if (TestProcedures.SystemConditions != null)
                Specification.SystemCondictionSpecifications = TestProcedures.SystemConditions
                    .Where(x => x.BarcodeReadersDevice.HasValue && x.BarcodeReadersCables.HasValue && x.BarcodeReadersWindowGlass.HasValue &&
                                x.BarcodeReadersMirror.HasValue && x.BarcodeReadersCameraLighting.HasValue && x.BarcodeReadersSupportStructure.HasValue)
                    .Select(SystemConditionSpecificationData.CreateConditionSpecificationData).ToList();
        }

        /// <summary>
        /// Loads the stored specification for this device and start code, then goes through the
        /// private overload like the public one.
        /// </summary>
        public override void LoadSpecification()
        {
            LoadSpecification(SpecificationData.Load<BarcodeSpecificationData>(Device, StartCode));
        }

        /// <summary>
        /// Mutates the passed specification: it is rebound to the current device's stored id and
        /// its Id is zeroed before conversion. Device.StoredDevice must therefore be non-null.
        /// </summary>
        public void LoadSpecification(PRIRONOR.Certificates.Common.ArmService.Specification specification)
        {
            specification.DeviceId = Device.StoredDevice.Id;
            specification.Id = 0;
            var mediaSpec = SpecificationData.InitializeSpecificationData<BarcodeSpecificationData>(specification);
            LoadSpecification(mediaSpec);
        }

        /// <summary>
        /// Specification is assigned even for a resumed certificate, so later test configuration
        /// and StoreSpecificationData see it; the early return skips only applying it.
        /// </summary>
        private void LoadSpecification(BarcodeSpecificationData specification)
        {
            Specification = specification;
            // A resumed certificate keeps its own entries; the stored specification fills a new one.
            if (IsResumed)
                return;

            Device.ApplySpecification(Specification);
            // The device gets the whole specification and the customer only its customer part;
            // both return without change on null input.
            Customer.ApplySpecification(specification.CustomerSpecification);
        }

        /// <summary>
        /// Does nothing once an id exists. Example: user name "U1", counter 7, start code "ab"
        /// gives "U1-007-" plus today's date as MMddyy plus "-AB". The counter pads to three
        /// digits, so 1234 stays "1234". The increment is a separate call made after the id is
        /// formed.
        /// </summary>
        public void SetCertificateId()
        {
            if (CertificateId != null)
                return;
            string certificateNameSuffix = utilities.GetDsmUserName();
            int certificateId = certificateAccess.GetCertificateCounter();

            CertificateId = string.Format("{0}-{1:000}-{2}-{3}", certificateNameSuffix, certificateId, DateTime.Now.ToString("MMddyy"), StartCode.ToUpperInvariant());
            certificateAccess.IncrementCertificateCounter();
        }

        /// <summary>
        /// The setter copies the value into DocumentTypeCode, so the two stay equal when set
        /// through this property.
        /// </summary>
        public override string StartCode
        {
            get { return base.StartCode; }
            set
            {
                base.StartCode = value;
                DocumentTypeCode = value;
            }
        }

        /// <summary>
        /// The base reset runs first, and then the procedures are rebuilt so that they match the
        /// current Device, Equipment and Specification.
        /// </summary>
        public override void ResetAfterConfigurationChange()
        {
            base.ResetAfterConfigurationChange();
            TestProcedures.ConfigureTestProcedures(Device, Equipment, Specification);
        }

        /// <summary>
        /// Follows the same order as ResetAfterConfigurationChange: reset the base, then
        /// reconfigure the test procedures.
        /// </summary>
        public override void ResetTests()
        {
            base.ResetTests();
            TestProcedures.ConfigureTestProcedures(Device, Equipment, Specification);
        }
    }
}
