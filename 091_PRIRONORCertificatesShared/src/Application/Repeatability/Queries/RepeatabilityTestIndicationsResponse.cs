/*
 * Answer to GetRepeatabilityTestIndicationsQuery, giving the test's id, state, standard deviation
 * and readings.
 */
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Types;

using System.Collections.Generic;


namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Queries
{
    public record RepeatabilityTestIndicationsResponse
    {
        public TestId TestId { get; init; }

        public Numeric StandardDeviation { get; init; }

        public TestState State { get; init; }

        /// <summary>
        /// Each reading is wrapped in Lockable, and consumers get a read-only collection.
        /// </summary>
        public IReadOnlyCollection<Lockable<RepeatabilityTestReadingDto>> Readings { get; init; }
    }
}
