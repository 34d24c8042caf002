using System;

namespace PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Candidates;

/// <summary>
/// The candidate coulometer board of a certificate
/// </summary>
/// <param name="Id">The id the board gets as a component</param>
public record CoulometerBoardCandidate(Guid Id);
