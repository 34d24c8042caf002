/*
 * Point lookup fields plus the point's readings. The init accessor fixes the array reference, but
 * its elements can still be replaced.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;

public class RepeatabilityTestPointDto : RepeatabilityTestPointLookupDto
{
    public RepeatabilityTestReadingDto[] Readings { get; init; }
}
