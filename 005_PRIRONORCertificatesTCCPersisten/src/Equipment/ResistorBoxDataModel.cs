namespace PRIRONOR.Certificates.TCC.Persistence.Models.Equipment
{
    /// <summary>
    /// This class represents the information details of a Resistor Box used in the calibration of a device.
    /// </summary>
    public sealed class ResistorBoxDataModel : SingleEquipmentDataModel
    {
        /// <summary>
        /// Certified value and uncertainty hold both raw and rounded forms.
        /// </summary>
        public NumericDataModel CertifiedValue { get; set; }
        public NumericDataModel Uncertainty { get; set; }
        /// <summary>
        /// Stored as a plain decimal, without the exact-scale converter.
        /// </summary>
        public decimal TemperatureCoefficient { get; set; }
    }
}
