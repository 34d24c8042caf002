namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Regulatory basis for the certificate.
    /// </summary>
    public enum VehicleScaleCertificateTypes
    {
        UnitedStates,
        Canada,
        Mexico,
        OIML
    }
}
