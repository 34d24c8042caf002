namespace PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration;

/// <summary>
/// Contains constants for the BuretteDriveCalibration module.
/// </summary>
public static class BuretteDriveCalibrationConsts
{
    /// <summary>
    /// 50 equals the 5 repetitions times the 10 nominal values, so these three must change
    /// together.
    /// </summary>
    public const int MeasurementsCount = 50;

    public const int MeasurementRepetitionsCount = 5;

    public const int NominalValuesCount = 10;

    /// <summary>
    /// Gets the maximum random error allowed in millimeters (default: 0.016 mm).
    /// </summary>
    public const decimal DefaultMaxRandomErrorInMilimeters = 0.016m;

    /// <summary>
    /// Gets the maximum systematic error allowed in millimeters (default: 0.065 mm).
    /// </summary>
    public const decimal DefaultMaxSystematicErrorInMilimeters = 0.065m;

    /// <summary>
    /// The two stroke lengths the module knows, in millimeters, matching the units of the error
    /// limits above.
    /// </summary>
    public const int StrokeLength40 = 40;
    public const int StrokeLength65 = 65;
}
