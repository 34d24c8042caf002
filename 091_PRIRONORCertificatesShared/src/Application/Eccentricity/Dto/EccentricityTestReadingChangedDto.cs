/*
 * Extends the reading record with how the change came about, whether it is confirmed, and the
 * indication it replaced.
 */
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;

public record EccentricityTestReadingChangedDto : EccentricityTestReadingDto
{
    public ValueSource ChangeSource { get; init; }

    public ValueChangeReason ChangeReason { get; init; }

    public bool IsConfirmed { get; init; }

    /// <summary>
    /// Null when no earlier indication exists.
    /// </summary>
    public RangedNumeric? PreviousIndication { get; init; }
}
