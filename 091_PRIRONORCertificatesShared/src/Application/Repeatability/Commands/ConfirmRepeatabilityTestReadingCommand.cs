/*
 * Confirms a repeatability test reading by closing the shared ConfirmReadingCommand over the
 * repeatability-specific candidate type.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

public record ConfirmRepeatabilityTestReadingCommand : ConfirmReadingCommand<ConfirmRepeatabilityTestReadingCandidate>
{ }
