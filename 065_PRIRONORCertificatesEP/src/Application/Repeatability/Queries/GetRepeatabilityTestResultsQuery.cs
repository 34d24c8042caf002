/*
 * Defines the query for a repeatability test's results, addressed by TestId, and the response it
 * is answered with. The response carries the point's computed statistics and verdict along with
 * the test's state.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Repeatability.Queries
{
    public class GetRepeatabilityTestResultsQuery : IRequest<RepeatabilityTestResultsResponse>
    {
        public TestId TestId { get; init; }
    }

    public class RepeatabilityTestResultsResponse
    {
        public TestId TestId { get; init; }
        public TestResult Result { get; init; }
        public TestState State { get; init; }
        public Numeric MeanValue { get; init; }
        /// <summary>
        /// Nullable, unlike the other numeric fields, so a response can have no assessment.
        /// </summary>
        public Numeric? Assessment { get; init; }
        public Numeric Requirement { get; init; }
        public Numeric MinimumWeight { get; init; }
        public bool FortyOneDApplied { get; init; }
        public Numeric StandardDeviation { get; init; }
    }
}
