/*
 * Immutable application event carrying a repeatability test point's new assessment and whether
 * Rule41d was applied.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;


namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Events
{
    public record RepeatabilityPointAssessmentChangedEvent : IApplicationEvent
    {
        public TestPointId PointId { get; init; }

        /// <summary>
        /// Typed Numeric?, so listeners must handle a point with no assessment.
        /// </summary>
        public Numeric? Assessment { get; init; }

        public bool Rule41dApplied { get; init; }
    }
}
