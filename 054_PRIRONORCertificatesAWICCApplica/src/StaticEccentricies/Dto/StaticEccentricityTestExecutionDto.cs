/*
 * Holds the indication summaries recorded while a static eccentricity test runs.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto;

public sealed class StaticEccentricityTestExecutionDto
{
    public IReadOnlyCollection<StaticEccentricityIndicationSummaryDto> Indications { get; set; } = null!;
}
