/*
 * Generic restart command adding nothing to RestartTestCommand; it narrows TCandidate to
 * RestartTestCandidate types with parameterless constructors.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

public record RestartRepeatabilityTestCommand<TCandidate> : RestartTestCommand<TCandidate> where TCandidate : RestartTestCandidate, new();
