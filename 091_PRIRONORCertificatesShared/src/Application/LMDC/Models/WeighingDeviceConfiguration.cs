namespace PRIRONOR.Certificates.Shared.Application.LMDC.Models;

/// <summary>
/// Positional sealed record, so two configurations are equal when all four strings match.
/// </summary>
public sealed record WeighingDeviceConfiguration(
    string SerialNumber,
    string ModelName,
    string Manufacturer,
    string UnitOfMeasure
);
