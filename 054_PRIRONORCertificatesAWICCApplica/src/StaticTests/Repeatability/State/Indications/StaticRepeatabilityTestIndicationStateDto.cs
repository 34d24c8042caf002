/*
 * Wraps an indication summary with an enable flag for the state layer, and copies every base
 * member from an existing summary.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.State.Indications
{
    public record StaticRepeatabilityTestIndicationStateDto : StaticRepeatabilityIndicationSummaryDto
    {
        /// <summary>
        /// Starts true, so a copy is enabled unless an initializer sets it otherwise.
        /// </summary>
        public bool IsEnabled { get; init; } = true;

        public StaticRepeatabilityTestIndicationStateDto(StaticRepeatabilityIndicationSummaryDto original)
            : base(original)
        {
        }
    }
}
