namespace PRIRONOR.Certificates.TCC.Persistence.Models.Equipment
{
    /// <summary>
    /// This class represents the information details of a Micrometer used in the calibration process of a device.
    /// </summary>
    public sealed class MicrometerDataModel : SingleEquipmentDataModel
    {
        /// <summary>
        /// Span of error, repeatability and resolution may be null until they are filled in.
        /// </summary>
        public string ModelType { get; set; }
        public NumericDataModel SpanOfError { get; set; }
        public NumericDataModel Repeatability { get; set; }
        public NumericDataModel Resolution { get; set; }
        /// <summary>
        /// The adapter is described only by its serial number and supplier.
        /// </summary>
        public string AdapterSerialNumber { get; set; }
        public string AdapterSupplier { get; set; }
    }
}
