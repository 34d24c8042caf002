/*
 * Decides whether execution input is enabled for a dynamic eccentricity test. A valid state
 * enables it only for a manual-entry test that is not completed. An invalid state disables it when
 * a validation error names the tolerance or the number of repeating weighings, and otherwise
 * leaves the earlier value in place. Equality compares only Enabled.
 */
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.State
{
    public class DynamicEccentricityTestExecutionState : ValidatableAbstractState<DynamicEccentricityTestDto>, IEquatable<DynamicEccentricityTestExecutionState>
    {
        private readonly IDynamicEccentricityNumberOfWeighingsService _weighingsService;

        public bool Enabled { get; private set; }

        public DynamicEccentricityTestExecutionState(DynamicEccentricityTestDto? obj, 
            IDynamicEccentricityNumberOfWeighingsService weighingsService) : base(obj)
        {
            // The weighings service is required, and a null one throws at construction.
            _weighingsService = weighingsService ?? throw new ArgumentNullException(nameof(weighingsService));
        }

        public override Task EvaluateValidState(CancellationToken cancellationToken)
        {
            // Uses the non-short-circuit &, so both conditions are read, but the result is the
            // same as with &&.
            Enabled = !CurrentValue.Completed & CurrentValue.Setup.IsManualEntry;

            return Task.CompletedTask;
        }

        public override Task EvaluateInvalidState(ValidationErrorCollection? validationErrors, CancellationToken cancellationToken)
        {
            // Errors on any other property leave Enabled unchanged, so it keeps whatever the last
            // valid evaluation set.
            if (validationErrors!.Any(c => c.PropertyName == nameof(DynamicEccentricityTestSetupDto.Tolerance)
                                          || c.PropertyName == nameof(DynamicEccentricityTestSetupDto.NumberOfRepeatingWeighings)))
            {
                Enabled = false;
            }

            return Task.CompletedTask;
        }

        public override bool Equals(object obj) => Equals(obj as DynamicEccentricityTestExecutionState);

        public bool Equals(DynamicEccentricityTestExecutionState other) => other != null && Enabled == other.Enabled;

        public override int GetHashCode() => -1711725586 + Enabled.GetHashCode();
    }
}
