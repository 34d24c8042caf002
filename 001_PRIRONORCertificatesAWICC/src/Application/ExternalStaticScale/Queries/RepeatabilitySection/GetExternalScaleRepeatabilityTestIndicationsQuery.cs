/*
 * Declares a MediatR request with no parameters whose response exposes the repeatability readings
 * as a read-only collection. The collection can be assigned only during object initialisation and
 * is null until then.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Queries.RepeatabilitySection
{
    public class GetExternalScaleRepeatabilityTestIndicationsQuery : IRequest<ExternalScaleRepeatabilityTestIndications>
    {
    }

    public class ExternalScaleRepeatabilityTestIndications
    {
        public IReadOnlyCollection<RepeatabilityTestReadingDto> Indications
        {
            get; init;
        } = default!;
    }
}
