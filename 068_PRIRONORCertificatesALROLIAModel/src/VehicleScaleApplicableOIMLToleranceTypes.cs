namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Which OIML tolerance level applies.
    /// </summary>
    public enum VehicleScaleApplicableOIMLToleranceTypes
    {
        InitialVerification,
        InService,
        CustomerSpecification,
        // OIML R76 class tolerance at twice the table values: the in-service tolerance.
        OIMLR76ClassTolerance2xTable10 = InService
    }
}
