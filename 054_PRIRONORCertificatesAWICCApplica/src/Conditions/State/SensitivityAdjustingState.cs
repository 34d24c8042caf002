using NorreRo.Common.Domain.Common.ValueObjects;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.State
{
    /// <summary>
    /// Sensitivity Adjusting State.
    /// </summary>
    public sealed class SensitivityAdjustingState : AbstractState<SensitivityAdjustingDto>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SensitivityAdjustingState"/> class.
        /// </summary>
        /// <param name="obj">The sensitivity adjusting object.</param>
        /// <param name="stage">The stage.</param>
        /// <param name="testsCompleted">A value indicating whether tests were completed at the moment.</param>
        public SensitivityAdjustingState(SensitivityAdjustingDto obj, string stage, bool testsCompleted)
            : base(obj)
        {
            // Adjusting is editable only when the DTO belongs to the current stage and no test has
            // been recorded for that stage yet. A null DTO never matches, so it stays disabled.
            AdjustingEnabled = obj?.Stage == stage && !testsCompleted;

            // When adjusting is locked, ExternalEnabled keeps its default of false, so the
            // external field can never be editable on its own.
            if (!AdjustingEnabled)
            {
                return;
            }

            // The external field opens only after an adjustment was actually made; a null
            // AdjustmentMade counts as not made.
            ExternalEnabled = obj?.AdjustmentMade == true;
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="SensitivityAdjustingDto.AdjustingPhotoEyeSensitivity"/> property is enabled.
        /// </summary>
        public bool AdjustingEnabled { get; }

        /// <summary>
        /// Gets a value indicating whether <see cref="SensitivityAdjustingDto.ExternalAdjustingRelayAndPhotoEyeSensitivity"/> property is enabled.
        /// </summary>
        public bool ExternalEnabled { get; }
    }
}
