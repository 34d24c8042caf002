/*
 * Holds a motor's manufacturer, model and serial number, each validated in its setter as non-empty
 * and at most 25 characters.
 */
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.AWICC.Domain.ElectricalComponents
{
    public class MotorElectricalComponents
    {
        /// <summary>
        /// The backing fields are written only by the validating setters.
        /// </summary>
        private string _manufacturer;
        private string _model;
        private string _serialNo;

        /// <summary>
        /// Assigns through the property setters, so construction applies the same checks as later
        /// changes, and an invalid value stops construction.
        /// </summary>
        public MotorElectricalComponents(string manufacturer, string model, string serialNo)
        {
            Manufacturer = manufacturer;
            Model = model;
            SerialNo = serialNo;
        }

        public string Manufacturer
        {
            get => _manufacturer;
            set => _manufacturer = value
                .RequireArgument(nameof(Manufacturer)).NotNullOrEmpty().NotLongerThan(25);
        }

        public string Model
        {
            get => _model;
            set => _model = value
                .RequireArgument(nameof(Model)).NotNullOrEmpty().NotLongerThan(25);
        }

        public string SerialNo
        {
            get => _serialNo;
            set => _serialNo = value
                .RequireArgument(nameof(SerialNo)).NotNullOrEmpty().NotLongerThan(25);
        }
    }
}
