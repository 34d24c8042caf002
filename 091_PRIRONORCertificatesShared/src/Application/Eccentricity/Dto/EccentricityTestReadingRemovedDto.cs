/*
 * Identifies a removed reading together with the source and reason of the removal, without
 * carrying the reading's values.
 */
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;

public record EccentricityTestReadingRemovedDto
{
    public TestReadingId ReadingId { get; init; } = null!;

    public ValueSource ChangeSource { get; init; }

    public ValueChangeReason ChangeReason { get; init; }
}
