/*
 * Full repeatability test view: the lookup fields plus a single test point.
 */
namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;

public class RepeatabilityTestDto : RepeatabilityTestLookupDto
{
    public RepeatabilityTestPointDto Point { get; init; }
}
