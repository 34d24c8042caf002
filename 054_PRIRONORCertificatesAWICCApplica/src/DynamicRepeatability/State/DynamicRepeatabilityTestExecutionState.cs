/*
 * Decides whether the test execution area and its indication inputs are enabled. Execution stays
 * enabled until the test is completed, and indications also need manual entry. A validation error
 * on the tolerance or on the number of repeating weighings then switches indications off.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatability;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.State;

public class DynamicRepeatabilityTestExecutionState : ValidatableAbstractState<DynamicRepeatabilityDto>, IEquatable<DynamicRepeatabilityTestExecutionState>
{
    private readonly IDynamicNumberOfWeighingsService _weighingsService;

    public bool IndicationsEnabled { get; private set; }
    public bool Enabled { get; private set; }

    public DynamicRepeatabilityTestExecutionState(
        DynamicRepeatabilityDto obj,
        IDynamicNumberOfWeighingsService weighingsService) : base(obj)
    {
        _weighingsService = weighingsService ?? throw new ArgumentNullException(nameof(weighingsService));
    }

    public override Task EvaluateValidState(CancellationToken cancellationToken)
    {
        // The & evaluates both sides. Example: an incomplete test with IsManualEntry false gives
        // false, and any completed test gives false.
        IndicationsEnabled = !CurrentValue.Completed
                             & CurrentValue.Setup.IsManualEntry;

        Enabled = !CurrentValue.Completed;

        return Task.CompletedTask;
    }

    public override Task EvaluateInvalidState(ValidationErrorCollection validationErrors, CancellationToken cancellationToken)
    {
        // Tolerance is matched by a literal name while the weighings count uses nameof, so
        // renaming the Tolerance property does not update this check.
        if (validationErrors.Any(c => c.PropertyName is "Tolerance" or nameof(CurrentValue.Setup.NumberOfRepeatingWeighings)))
        {
            IndicationsEnabled = false;
        }

        return Task.CompletedTask;
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as DynamicRepeatabilityTestExecutionState);
    }

    /// <summary>
    /// Compares only the two flags, not the DTO.
    /// </summary>
    public bool Equals(DynamicRepeatabilityTestExecutionState other)
    {
        return other is not null &&
               IndicationsEnabled == other.IndicationsEnabled &&
               Enabled == other.Enabled;
    }

    public override int GetHashCode()
    {
        int hashCode = 174346147;
        hashCode = hashCode * -1521134295 + Enabled.GetHashCode();
        hashCode = hashCode * -1521134295 + IndicationsEnabled.GetHashCode();
        return hashCode;
    }
}
