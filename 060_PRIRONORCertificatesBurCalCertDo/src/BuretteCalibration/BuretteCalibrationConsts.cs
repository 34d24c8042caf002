using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Domain.Common;

namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration;

/// <summary>
/// Provides constants for burette calibration.
/// </summary>
public static class BuretteCalibrationConsts
{
    /// <summary>
    /// 10 μl
    /// </summary>
    public const int MeasurementsWeightAt10Count = 10;

    /// <summary>
    /// 50 μl
    /// </summary>
    public const int MeasurementsWeightAt50Count = 6;

    /// <summary>
    /// 100 μl
    /// </summary>
    public const int MeasurementsWeightAt100Count = 5;
}
