namespace PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects
{
    /// <summary>
    /// Mode of a titrator certificate, taken from the certified device (volumetric or coulometric).
    /// The other names are those under which callers read the same two modes: the volumetric mode
    /// shows burette drives, the coulometric mode works with the coulometer board.
    /// </summary>
    public enum TitratorCertificateMode
    {
        /// <summary>Volumetric mode</summary>
        Volumetric,

        /// <summary>Coulometric mode</summary>
        Coulometric,

        /// <summary>A full certificate</summary>
        Full,

        VolumetricMode = Volumetric,
        VolumetricModeAnalyzer = Volumetric,
        H460 = Volumetric,
        CoulometricMode = Coulometric,
        CoulometryModeAnalyzer = Coulometric,
        Manual = Coulometric
    }
}
