namespace PRIRONOR.Certificates.Shared.Application.LMDC.Models;

/// <summary>
/// Positional sealed record, so two configurations are equal when all four strings match.
/// </summary>
public sealed record WeighingDeviceConfiguration(
    string SerialNumber,
    string ModelName,
    string Manufacturer,
    string UnitOfMeasure
)
{
    /// <summary>
    /// The configuration used when the device's own cannot be had: every field empty, so the
    /// connected device is checked against nothing.
    /// </summary>
    public static WeighingDeviceConfiguration CreateDefault(Castle.Core.Logging.ILogger logger)
    {
        logger?.Warn("No weighing device configuration: an empty one is used.");
        return new WeighingDeviceConfiguration(string.Empty, string.Empty, string.Empty, string.Empty);
    }
}
