namespace PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;

/// <summary>
/// Defines error type
/// </summary>
internal enum ErrorType
{
    /// <summary>
    /// Systematic errors, Fs
    /// </summary>
    Systematic = 0,

    /// <summary>
    /// Random errors
    /// </summary>
    Random = 1,
}
