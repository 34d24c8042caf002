/*
 * Holds one dimensioning certificate: its customer, system, box equipment, test configuration,
 * test procedures and specification data. The constructor resolves service objects from the
 * container and seeds defaults from the technician's dimensioning settings. Specification data
 * flows in through LoadSpecification, which pushes it onto the device, customer and test
 * configuration unless the certificate is resumed, and flows out through StoreSpecificationData,
 * which rebuilds it from the current state. The reset methods rebuild the test procedures from the
 * configuration, equipment, device and specification, so those must be in place first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Castle.Core;
using ISFS.WPF.Core.DataModels;
using CommonServiceLocator;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Reporting;
using NorreRo.Dimensioning.Model.Specification;
using MT.CastleWindsor.Extensions;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dimensioning.Model
{
    [Serializable]
    [XmlInclude(typeof(CustomDimensioningBoxEquipment))]
    [XmlInclude(typeof(DimensioningCustomer))]
    [XmlInclude(typeof(DimensioningSystem))]
    public class DimensioningCertificate : Certificate<DimensioningCustomer, DimensioningSystem, DimensioningSpecificationData>
    {
        /// <summary>
        /// Unit labels for temperature values.
        /// </summary>
        public const string CelsiusDegrees = "°C";
        public const string FahrenheitDegrees = "°F";

        private readonly ICertificateCounterAccess certificateAccess;
        private readonly ITechnicianInfo technicianInfo;
        private readonly IDsmUtilitiesWrapper utilities;

        public DimensioningCertificate()
        {
            // Services are resolved here rather than injected, so a parameterless construction
            // still wires them.
            certificateAccess = Proxy.Current.Get<ICertificateCounterAccess>();
            utilities = Proxy.Current.Get<IDsmUtilitiesWrapper>();
            Equipment = new List<DimensioningBoxEquipment>();
            // technicianInfo must be resolved before the next two lines, which read its
            // dimensioning settings.
            technicianInfo = Proxy.Current.Get<ITechnicianInfo>();
            FormNumber = technicianInfo.DimensioningSettings.FormNumber;
            TestConfiguration = TestConfiguration.CreateCertificateSettings(technicianInfo.DimensioningSettings);
            TestProcedures = new DimensioningTestProcedureContainer();
            CurrentOption = Options.Default;
			DefaultAsFoundCalibrationDate = DateTime.Now;
            // Points at the technician configuration setting that holds the conformity statement
            // text.
            ConformStatementSettingTranslation = SettingTranslatableItem.CreateTechnicianConfigurationSettingItem(
                "MiraCal Plus", "Dimensioning Settings", "Setting4");
        }


        public DateTime? AsFoundCalibrationDate { get; set; }

        public DateTime? AsLeftCalibrationDate { get; set; }

        public DateTime? DefaultAsFoundCalibrationDate { get; set; }

        public DateTime? DefaultAsLeftCalibrationDate { get; set; }

        [OmitDataCollectionDrill]
        [DoNotWire]
        public List<DimensioningBoxEquipment> Equipment { get; set; }

        public string FormNumber { get; set; }

        public DateTime? NextCalibrationDate { get; set; }

        [DoNotWire]
        public SettingTranslatableItem ConformStatementSettingTranslation { get; set; }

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
                // Every StartCode assignment also becomes the document type code, keeping the two
                // equal.
                base.StartCode = value;
                DocumentTypeCode = value;
            } 
        }
        [DoNotWire]
        public TestConfiguration TestConfiguration { get; set; }

        [DoNotWire]
        public DimensioningTestProcedureContainer TestProcedures { get; set; }

        public override void LoadSpecification()
        {
            // Loads stored specification data for the current device and start code, then applies
            // it through the private overload.
            LoadSpecification(SpecificationData.Load<DimensioningSpecificationData>(Device, StartCode));
        }

        public void LoadSpecification(PRIRONOR.Certificates.Common.ArmService.Specification specification)
        {
            // The incoming specification is rebound to the stored device and its id reset to 0, so
            // it is treated as a new record rather than the one it came from.
            specification.DeviceId = Device.StoredDevice.Id;
            specification.Id = 0;
            var dimensioningSpec = SpecificationData.InitializeSpecificationData<DimensioningSpecificationData>(specification);
            LoadSpecification(dimensioningSpec);
        }

        public override void ResetAfterConfigurationChange()
        {
            base.ResetAfterConfigurationChange();
            // Runs after the base reset so the procedures are rebuilt against the configuration as
            // it now stands.
            TestProcedures.ConfigureTestProcedures(TestConfiguration, Equipment, Device, Specification);
        }

        public override void ResetTests()
        {
            base.ResetTests();
            TestProcedures.ConfigureTestProcedures(TestConfiguration, Equipment, Device, Specification);
        }

        public override XmlDocument Serialize()
        {
            using (var serializer = ServiceLocator.Current.GetInstance<ISerializerFactory>().CreateSerializerFor<DimensioningCertificate>())
            {
                var builder = new StringBuilder();
                // The XmlWriter writes into the StringBuilder, whose text is then parsed into an
                // XmlDocument and returned.
                using (var xmlWritter = XmlWriter.Create(builder))
                {
                    serializer.Serialize(xmlWritter, this);

                    var document = new XmlDocument();
                    document.LoadXml(builder.ToString());

                    return document;
                }
            }
        }

        public void SetCertificateId()
        {
            // Returns early once an id exists, so repeat calls neither change the id nor advance
            // the counter.
            if (CertificateId != null)
                return;

            var userName = utilities.GetDsmUserName();
            var certificateNumber = certificateAccess.GetCertificateCounter();
            // The counter is padded to three digits: user "tech", counter 7 and start code "abc"
            // give "tech-007-MMddyy-ABC" with today's date; a counter of 1234 keeps all four
            // digits.
            CertificateId = string.Format("{0}-{1:000}-{2}-{3}", userName, certificateNumber, DateTime.Now.ToString("MMddyy"), StartCode.ToUpperInvariant());
            // The counter is incremented only after its value has been used in the id.
            certificateAccess.IncrementCertificateCounter();
        }

        public override void StoreSpecificationData()
        {
            // Base data is stored first, then each section is rebuilt from the current device,
            // customer, test configuration and test procedures.
            base.StoreSpecificationData();
            Specification.SystemSpecification = SystemSpecificationData.CreateSystemSpecificationData(Device);
            Specification.CustomerSpecification = CustomerSpecificationData.CreateCustomerSpecificationData(Customer);
            Specification.TestConfigurationSpecification = TestConfigurationSpecificationData.CreateSpecificationData(TestConfiguration, TestProcedures.DimensionalPerformanceTest);
            Specification.SystemCondictionSpecification = SystemConditionSpecificationData.CreateConditionSpecificationData(TestProcedures.SystemCondition);
            Specification.SaveSelectedEquipmentForNextCertificate = SaveSelectedEquipmentForNextCertificate;
        }

        protected override void InitializeCustomer(Customer customer, Device device, bool overwriteCertificateData)
        {
            // Without overwrite the existing customer is left as it is.
            if (overwriteCertificateData)
                Customer = new DimensioningCustomer(customer, device);
        }

        protected override void InitializeDevice(Device device, bool overwriteCertificateData)
        {
            if (overwriteCertificateData)
            {
                // Overwrite replaces the system outright; otherwise an existing system is
                // refreshed from the device, and a null one stays null.
                Device = DimensioningSystem.CreateDimensioningSystem(device);
            }
            else
                Device?.Initialize(device);
        }

        private void LoadSpecification(DimensioningSpecificationData specification)
        {
            // The specification is kept even for a resumed certificate, but only a fresh one
            // copies its values onto the device, customer and configuration.
            Specification = specification;

            if (IsResumed)
                return;

            SaveSelectedEquipmentForNextCertificate = Specification.SaveSelectedEquipmentForNextCertificate;
            Device.ApplySpecification(Specification);
            Customer.ApplySpecification(specification.CustomerSpecification);
            TestConfiguration.ApplySpecification(specification.TestConfigurationSpecification);
        }
    }
}
