namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Which OIML tolerance level applies.
    /// </summary>
    public enum VehicleScaleApplicableOIMLToleranceTypes
    {
        InitialVerification,
        InService,
        CustomerSpecification
    }
}
