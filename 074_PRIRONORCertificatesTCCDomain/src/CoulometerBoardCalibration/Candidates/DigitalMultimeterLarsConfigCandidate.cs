namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Candidates;

/// <summary>
/// LARS Configuration Candidate specifically for a DMM Coulometer Board.
/// </summary>
public record DigitalMultimeterLarsConfigCandidate(string SerialNumber);
