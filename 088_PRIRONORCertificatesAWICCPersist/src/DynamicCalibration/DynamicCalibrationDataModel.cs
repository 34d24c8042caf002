namespace PRIRONOR.Certificates.AWICC.Persistence.Models.DynamicCalibration
{
    /// <summary>
    /// Stored section of the certificate; no caller reads or writes a member of it by name.
    /// </summary>
    public sealed class DynamicCalibrationDataModel
    {
    }
}
