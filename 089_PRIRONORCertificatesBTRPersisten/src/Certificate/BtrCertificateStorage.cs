namespace PRIRONOR.Certificates.BTR.Persistence.Models.Certificate
{
    using PRIRONOR.Certificates.BTR.Persistence.Models.Common;
    using PRIRONOR.Certificates.BTR.Persistence.Models.Customer;
    using PRIRONOR.Certificates.BTR.Persistence.Models.Device;
    using System;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.Xml.Serialization;

    /// <summary>
    /// Used for serialization of the certificate data
    /// </summary>
    [Serializable]
    public sealed class BtrCertificateStorage
    {
        /// <summary>
        /// Root element written by XmlSerializer; every property maps to a child element unless it
        /// is marked as an attribute.
        /// </summary>
        public string? CertificateId { get; set; }

        /// <summary>
        /// True if this is a sample certificate (not a real one from the database).
        /// </summary>
        public bool IsSample { get; set; }

        /// <summary>
        /// Gets the certificate code.
        /// </summary>
        /// <remarks>
        /// Required to be stored in the data.
        /// </remarks>
        public string? Code { get; set; }

        /// <summary>
        /// Gets the model version
        /// </summary>
        /// <remarks>
        /// Required to be stored in the data.
        /// </remarks>
        [XmlAttribute(AttributeName = "modelVersion", Namespace = "http://www.vendor.example/em/certificate")]
        public string? ModelVersion { get; set; }

        public string? ServiceProvider { get; set; }

        public string? OrderNo { get; set; }

        public Boolean Canceled { get; set; }

        public DateTime? Completed { get; set; }

        /// <summary>
        /// Null leaves the calibration dates and remarks out of the XML entirely.
        /// </summary>
        public CalibDetailsStorage? CalibNotes { get; set; }

        public CustomerStorage? Customer { get; set; }

        /// <summary>
        /// Init-only but not read-only, so XmlSerializer fills the existing collection on load
        /// instead of replacing it.
        /// </summary>
        public Collection<WeighingDeviceStorage> Devices { get; init; } = new Collection<WeighingDeviceStorage>();

        /// <summary>
        /// Gets all individual standards, references, equipment, and environmental conditions
        /// </summary>
        public SerializableDictionary<object> Settings { get; init; } = new SerializableDictionary<object>();

        /// <summary>
        /// Initializes a new instance of the <see cref="BtrCertificateStorage"/> class.
        /// </summary>
        public BtrCertificateStorage()
        {
            // The model version comes from the executing assembly, not from the data; loading an
            // older file overwrites it with the stored attribute once deserialization sets the
            // property.
            Version? version = Assembly.GetExecutingAssembly().GetName().Version;
            this.ModelVersion = $"{version.Major}.{version.Minor}.{version.Build}";
        }
    }
}
