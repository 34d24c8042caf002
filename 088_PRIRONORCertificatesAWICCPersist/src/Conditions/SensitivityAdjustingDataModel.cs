namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Conditions
{
    /// <summary>
    /// Stored section of the certificate; no caller reads or writes a member of it by name.
    /// </summary>
    public sealed class SensitivityAdjustingDataModel
    {
    }
}
