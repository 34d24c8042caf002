namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Candidates;

/// <summary>
/// LARS Configuration Candidate specifically for a Generator Interface Tester Coulometer Board operation (GenInterfaceTester, cc to mc, and cell device interaction).
/// </summary>
public record GeneratorInterfaceTesterLarsConfigCandidate(string SerialNumber = null);
