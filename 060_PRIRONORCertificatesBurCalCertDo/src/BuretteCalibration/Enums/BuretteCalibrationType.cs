namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;

/// <summary>
/// Represents a burette calibration type
/// </summary>
public enum BuretteCalibrationType
{
    /// <summary>
    /// Reference burette
    /// </summary>
    RefBurette = 0,

    /// <summary>
    /// Series burette
    /// </summary>
    SeriesBurette = 1,

    /// <summary>
    /// The names the LARS configuration and mapping read the two burettes under.
    /// </summary>
    Reference = RefBurette,
    Usage = SeriesBurette,
    Actual = SeriesBurette,
}
