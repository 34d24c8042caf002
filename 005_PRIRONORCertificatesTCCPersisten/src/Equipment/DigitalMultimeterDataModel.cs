namespace PRIRONOR.Certificates.TCC.Persistence.Models.Equipment
{
    /// <summary>
    /// This class represents the information details of a Digital Multimeter used in the calibration process of a device.
    /// </summary>
    public sealed class DigitalMultimeterDataModel : SingleEquipmentDataModel
    {
        /// <summary>
        /// DC voltage and current parameters start as non-null empty objects.
        /// </summary>
        public string ModelType { get; set; }
        public DcVoltageParametersDataModel DcVoltageParameters { get; set; } = new DcVoltageParametersDataModel();
        public DcCurrentParametersDataModel DcCurrentParameters { get; set; } = new DcCurrentParametersDataModel();
    }
}
