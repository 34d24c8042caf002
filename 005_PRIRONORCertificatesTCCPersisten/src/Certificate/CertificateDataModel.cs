/*
 * Root of a stored certificate, joining header strings and flags with the device, location,
 * customer, calibration, device-list and equipment sections. Each section is created when the
 * object is built, so a new certificate has no null sections. The constructor stamps ModelVersion
 * from the executing assembly, so a saved certificate records the version of this model library
 * that produced it.
 */
using System;
using PRIRONOR.Certificates.TCC.Persistence.Models.Devices;
using PRIRONOR.Certificates.TCC.Persistence.Models.Customer;
using PRIRONOR.Certificates.TCC.Persistence.Models.Equipment;
using Newtonsoft.Json;
using System.Reflection;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Certificate
{
    /// <summary>
    /// This class represents the information data of a certificate.
    /// </summary>
    public sealed class CertificateDataModel
    {
        public CertificateDataModel()
        {
            var assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
            ModelVersion = $"{assemblyVersion.Major}.{assemblyVersion.Minor}.{assemblyVersion.Build}";
        }

        public string Id { get; set; }

        public string ModelVersion { get; set; }

        public string TechnicianFullName { get; set; }

        public string ServiceToolVersion { get; set; }

        public string ServiceProvider { get; set; }

        public string ServiceOrderNo { get; set; }

        public string AssignmentContactData { get; set; }

        public string CertificateCode { get; set; }

        public string Memo { get; set; }

        public string SystemTag { get; set; }

        /// <summary>
        /// Written to JSON as the enum member name rather than its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public TitratorCertificateModeDataModel CertificateMode { get; set; }

        /// <summary>
        /// Cancelled and Completed are independent flags; nothing here prevents both from being
        /// true.
        /// </summary>
        public bool Cancelled { get; set; }

        public bool Completed { get; set; }


        public CertificateDeviceDataModel CertificateDevice { get; set; } = new CertificateDeviceDataModel();
        public DeviceLocationDataModel DeviceLocation { get; set; } = new DeviceLocationDataModel();
        public CustomerDataModel Customer { get; set; } = new CustomerDataModel();
        public CalibrationInfoDataModel CalibrationInfo { get; set; } = new CalibrationInfoDataModel();
        public DevicesDataModel Devices { get; set; } = new DevicesDataModel();
        public EquipmentDataModel Equipment { get; set; } = new EquipmentDataModel();

  
    }
}
