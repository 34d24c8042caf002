/*
 * Fixes ConfirmReadingCommand to the eccentricity confirm candidate, so the command's type alone
 * selects eccentricity reading confirmation.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;

public record ConfirmEccentricityTestReadingCommand : ConfirmReadingCommand<ConfirmEccentricityTestReadingCandidate>;
