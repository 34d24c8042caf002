/*
 * Summary shape of a repeatability test, holding its title, identity, load, optional tare, source
 * and finished flag as init-only values.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;

public class RepeatabilityTestLookupDto
{
    public string Title { get; init; }

    public TestId TestId { get; init; }

    public TestLoadDto TestLoad { get; init; }

    /// <summary>
    /// Declared nullable, so a test may carry no tare value.
    /// </summary>
    public RangedNumeric? Tare { get; init; }

    public TestSource TestSource { get; init; }

    public bool IsFinished { get; init; }
}
