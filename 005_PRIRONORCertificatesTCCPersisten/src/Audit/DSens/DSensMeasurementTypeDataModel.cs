namespace PRIRONOR.Certificates.TCC.Persistence.Models.Audit.DSens
{
    /// <summary>
    /// Refers to the type of measument in a delta cell result table
    /// </summary>
    public enum DSensMeasurementTypeDataModel
    {
        /// <summary>
        /// A DMM measurement
        /// </summary>
        DMM,

        /// <summary>
        /// A sensor measurement
        /// </summary>
        Sensor,

        /// <summary>
        /// The measurement types written by the audit
        /// </summary>
        UnPolarized,

        Polarized
    }
}
