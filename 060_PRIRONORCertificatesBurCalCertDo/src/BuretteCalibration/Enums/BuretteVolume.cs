namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;

/// <summary>
/// Burette volume
/// </summary>
public enum BuretteVolume
{
    /// <summary>
    /// 2 ml
    /// </summary>
    ML2 = 2,

    /// <summary>
    /// 5 ml
    /// </summary>
    ML5 = 5,

    /// <summary>
    /// 10 ml
    /// </summary>
    ML10 = 10,

    /// <summary>
    /// 20 ml
    /// </summary>
    ML20 = 20,
}
