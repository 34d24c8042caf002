/*
 * Closes FinishTestCommand over the eccentricity finish candidate, giving finishing an
 * eccentricity test its own command type.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;

public record FinishEccentricityTestCommand : FinishTestCommand<FinishEccentricityTestCandidate>;
