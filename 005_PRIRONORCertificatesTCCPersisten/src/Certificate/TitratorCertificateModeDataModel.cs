namespace PRIRONOR.Certificates.TCC.Persistence.Models.Certificate
{
    /// <summary>
    /// Defines the two different modes of the Titrator Certificate
    /// </summary>
    public enum TitratorCertificateModeDataModel
    {
        /// <summary>
        /// Volumetric mode
        /// </summary>
        Volumetric,

        /// <summary>
        /// Coulometric mode
        /// </summary>
        Coulometric,

        /// <summary>
        /// A full certificate
        /// </summary>
        Full
    }
}
