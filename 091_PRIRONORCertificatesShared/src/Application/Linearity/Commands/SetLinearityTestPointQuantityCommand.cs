/*
 * Linearity form of SetPointQuantityCommand, fixed to LinearityTestPointQuantityCandidate and
 * adding no members of its own.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Commands;

public record SetLinearityTestPointQuantityCommand : SetPointQuantityCommand<LinearityTestPointQuantityCandidate>
{ }
