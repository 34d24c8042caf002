/*
 * Holds a calibration run's settings as nested immutable records: the test itself, plus one record
 * each for the burette, its drive and the balance.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;

/// <summary>
/// Replicate count and target volume are plain ints, and nothing here checks their range.
/// </summary>
public sealed record BuretteCalibrationLarsConfig(string TestName,
                                                  int NumberOfReplicates,
                                                  int TargetVolume,
                                                  BuretteLarsConfig Burette,
                                                  BuretteDriveLarsConfig BuretteDrive,
                                                  BalanceLarsConfig Balance);

/// <summary>
/// Volume is decimal, unlike the int TargetVolume above.
/// </summary>
public sealed record BuretteLarsConfig(string SerialNumber, bool IsReference, decimal Volume);

public sealed record BuretteDriveLarsConfig(string SerialNumber);

public sealed record BalanceLarsConfig(string SerialNumber, string Model);
