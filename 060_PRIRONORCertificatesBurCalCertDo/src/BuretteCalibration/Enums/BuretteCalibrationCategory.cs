namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;

/// <summary>
/// Represents a category of burette calibration
/// </summary>
public enum BuretteCalibrationCategory
{
    /// <summary>
    /// Step 10 μl (10 consequent measurements)
    /// </summary>
    WeightAt10 = 10,

    /// <summary>
    /// Step 50 μl (6 consequent measurements)
    /// </summary>
    WeightAt50 = 50,

    /// <summary>
    /// Step 100 μl (5 consequent measurements)
    /// </summary>
    WeightAt100 = 100,
}
