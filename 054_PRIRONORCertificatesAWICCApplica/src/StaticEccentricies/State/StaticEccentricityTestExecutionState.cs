/*
 * Works out a single Enabled flag for entering readings from the StaticEccentricityDto that the
 * base state holds as CurrentValue. EvaluateValidState sets the flag from completion and
 * manual-entry status, and EvaluateInvalidState can only clear it. Equality and hashing look at
 * Enabled alone.
 */
using System;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.StateManager;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.State;

/// <summary>
/// Decides whether readings may be entered. Only manual-entry tests that are not completed allow
/// it.
/// </summary>
public class StaticEccentricityTestExecutionState : ValidatableAbstractState<StaticEccentricityDto>, IEquatable<StaticEccentricityTestExecutionState>
{
    public bool Enabled { get; private set; }

    public StaticEccentricityTestExecutionState(StaticEccentricityDto obj) : base(obj) { }

    public override Task EvaluateValidState(CancellationToken cancellationToken)
    {
        // The non-short-circuit & reads both values; a completed manual-entry test gives false,
        // and so does an open test that is not a manual entry.
        Enabled = !CurrentValue.Completed & CurrentValue.IsManualEntry;

        return Task.CompletedTask;
    }

    /// <summary>
    /// A validation error on TestLoad or Mpe turns entry off, whatever the valid-state result was.
    /// </summary>
    public override Task EvaluateInvalidState(ValidationErrorCollection validationErrors, CancellationToken cancellationToken)
    {
        // Matching is by property name from the setup DTO, so errors on any other property leave
        // Enabled as it was.
        if (validationErrors.Any(c => c.PropertyName == nameof(StaticEccentricityTestSetupDto.TestLoad) || c.PropertyName == nameof(StaticEccentricityTestSetupDto.Mpe)))
        {
            Enabled = false;
        }
        return Task.CompletedTask;
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as StaticEccentricityTestExecutionState);
    }

    public bool Equals(StaticEccentricityTestExecutionState other)
    {
        // Two states with the same flag compare equal whatever test they wrap.
        return other is not null &&
               Enabled == other.Enabled;
    }

    public override int GetHashCode()
    {
        // The hash uses only Enabled, which keeps it consistent with Equals.
        return -1711725586 + Enabled.GetHashCode();
    }
}
