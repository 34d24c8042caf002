/*
 * Defines the root certificate model, which gathers the device, customer, calibration notes, tests
 * and a settings dictionary, plus static setting key names. The constructor stamps each new
 * instance with the version of the assembly that contains it. XmlSerializer runs that constructor
 * before setting properties, so a stored modelVersion attribute overwrites the stamp when a
 * certificate is read back. The timestamps reach XML through string proxy properties that write
 * round-trip text and parse it with the invariant culture.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;
using PRIRONOR.Certificates.EP.Storage.Models.Common;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public sealed class EpCertificate
    {
        public EpCertificate()
        {
            // This gives the version of the assembly that holds this class, not the version of the
            // calling application.
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            ModelVersion = $"{version.Major}.{version.Minor}.{version.Build}";
        }

        public string CertificateId { get; set; }
        public bool IsSample { get; set; }
        public string Code { get; set; }

        [XmlAttribute(AttributeName = "modelVersion", Namespace = "http://www.scales.example/em/certificate")]
        public string ModelVersion { get; set; }

        public string ServiceProvider { get; set; }
        public string OrderNo { get; set; }
        public bool Canceled { get; set; }

        [XmlElement("Created")]
        public string CreatedForXml
        {
            // The "o" format keeps the offset, so Created parses back to the same value.
            get => Created.ToString("o");
            set => Created = DateTimeOffset.Parse(value, CultureInfo.InvariantCulture);
        }

        [XmlIgnore]
        public DateTimeOffset Created { get; set; }

        [XmlElement("Completed")]
        public string CompletedForXml
        {
            // A null Completed gives null text, and XmlSerializer leaves out a null string
            // element.
            get => Completed?.ToString("o");
            // A missing or empty element maps back to null, so a certificate that is not completed
            // reads back as not completed.
            set =>
                Completed = string.IsNullOrEmpty(value)
                    ? null
                    : DateTimeOffset.Parse(value, CultureInfo.InvariantCulture);
        }

        [XmlIgnore]
        public DateTimeOffset? Completed { get; set; }

        public SerializableDictionary<object> Settings { get; init; } = new();
        public WeighingDevice Device { get; set; }
        public CalibDetails CalibNotes { get; set; }
        public Customer Customer { get; set; }
        public TestsDetails Tests { get; set; }

        /// <summary>
        /// MemberwiseClone is shallow: the clone shares Settings, Device, CalibNotes, Customer and
        /// Tests with the original, so changing one of those objects changes both certificates.
        /// </summary>
        public EpCertificate Clone()
        {
            return (EpCertificate)MemberwiseClone();
        }
    }

    /// <summary>
    /// String constants that name setting keys.
    /// </summary>
    public static class SettingKeys
    {
        public static readonly string ShowStateProvinceKey = "ShowStateProvince";

        public static readonly string FormNumberKey = "FormNumber";

        public static readonly string WorkInstructionNumberKey = "WorkInstructionNumber";

        public static readonly string ServiceToolVersionKey = "ServiceToolVersion";

        public static readonly string ReferenceGuidelineKey = "ReferenceGuideline";
    }
}
