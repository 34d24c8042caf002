/*
 * Holds a manufacturer, version and serial number together with two module flags; the text values
 * are checked in their setters and the flags are not.
 */
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.AWICC.Domain.ElectricalComponents
{
    public class RtcElectricalComponents
    {
        private string _manufacturer;
        private string _version;
        private string _serialNo;

        public RtcElectricalComponents(string manufacturer, string version, string serialNo, bool ioExtension,
            bool fimModule)
        {
            // Goes through the setters, so each text value must be non-empty and no longer than 25
            // characters, both here and on later assignment.
            Manufacturer = manufacturer;
            Version = version;
            SerialNo = serialNo;
            IoExtension = ioExtension;
            FimModule = fimModule;
        }

        public string Manufacturer
        {
            get => _manufacturer;
            set => _manufacturer =
                value.RequireArgument(nameof(Manufacturer)).NotNullOrEmpty().NotLongerThan(25);
        }

        public string Version
        {
            get => _version;
            set => _version =
                value.RequireArgument(nameof(Version)).NotNullOrEmpty().NotLongerThan(25);
        }

        public string SerialNo
        {
            get => _serialNo;
            set => _serialNo =
                value.RequireArgument(nameof(SerialNo)).NotNullOrEmpty().NotLongerThan(25);
        }

        /// <summary>
        /// The two flags are plain booleans with no validation.
        /// </summary>
        public bool IoExtension { get; set; }

        public bool FimModule { get; set; }
    }
}
