/*
 * Holds a terminal's manufacturer, version and serial number, each validated in its setter as
 * non-empty and at most 25 characters.
 */
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.AWICC.Domain.ElectricalComponents
{
    public class TerminalElectricalComponents
    {
        /// <summary>
        /// Written only through the validating setters below.
        /// </summary>
        private string _manufacturer;
        private string _version;
        private string _serialNumber;

        /// <summary>
        /// Assigns through the setters, so construction fails on the first invalid value, checked
        /// in the order manufacturer, version, serial number.
        /// </summary>
        public TerminalElectricalComponents(string manufacturer,
            string version,
            string serialNumber)
        {
            Manufacturer = manufacturer;
            Version = version;
            SerialNumber = serialNumber;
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

        public string SerialNumber
        {
            get => _serialNumber;
            set => _serialNumber =
                value.RequireArgument(nameof(SerialNumber)).NotNullOrEmpty().NotLongerThan(25);
        }
    }
}
