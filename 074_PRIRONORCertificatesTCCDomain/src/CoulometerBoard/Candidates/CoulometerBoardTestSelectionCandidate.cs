namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Candidates;

/// <summary>
/// The candidate choice of which coulometer board tests run
/// </summary>
/// <param name="GeneratorInterfaceCalibration">Whether the generator interface is calibrated</param>
/// <param name="SkipAsFound">Whether the as-found test is skipped</param>
public record CoulometerBoardTestSelectionCandidate(bool GeneratorInterfaceCalibration, bool SkipAsFound);
