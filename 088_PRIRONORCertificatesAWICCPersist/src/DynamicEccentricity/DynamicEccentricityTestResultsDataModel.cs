namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicEccentricity
{
    /// <summary>
    /// Stored section of the certificate; no caller reads or writes a member of it by name.
    /// </summary>
    public sealed class DynamicEccentricityTestResultsDataModel
    {
    }
}
