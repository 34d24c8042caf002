namespace PRIRONOR.Certificates.TCC.Persistence.Models.Equipment
{
    /// <summary>
    /// This class contains all the information of the devices used as a calibration of reference.
    /// </summary>
    public sealed class EquipmentDataModel
    {
        /// <summary>
        /// Each reference instrument is null when it was not used.
        /// </summary>
        public MicrometerDataModel Micrometer { get; set; }
        public DigitalMultimeterDataModel DigitalMultimeter { get; set; }
        public ResistorBoxDataModel ResistorBox { get; set; }
        public GeneratorInterfaceTesterDataModel GeneratorInterfaceTester { get; set; }
        /// <summary>
        /// When true, this equipment is meant to be carried over into the next certificate.
        /// </summary>
        public bool StoreForNextCertificate { get; set; }
    }
}
