/*
 * A MediatR request for the recorded indications of one static repeatability test. The id and the
 * result collection are init-only, so both are set only when the objects are created.
 */
using System.Collections.Generic;
using MediatR;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Queries
{
    public class GetStaticRepeatabilityTestIndicationsQuery : IRequest<StaticRepeatabilityTestIndications>
    {
        public StaticTestId TestId { get; init; }
    }

    public class StaticRepeatabilityTestIndications
    {
        public IReadOnlyCollection<RepeatabilityTestReadingDto> Indications { get; init; }
    }
}
