/*
 * Groups the indications recorded during one test execution as a read-only collection.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto
{
    public sealed class TestExecutionDto
    {
        public IReadOnlyCollection<StaticEccentricityIndicationDto> Indications { get; set; }
    }
}
