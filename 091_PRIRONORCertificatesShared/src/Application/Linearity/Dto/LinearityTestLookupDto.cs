/*
 * Read-side records for linearity tests: a test summary, point lookups, a full point with its
 * reading, and a removed-point notice. Every property is init-only, so values are set through
 * object initializers or with-expressions.
 */
using System;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Dto;

public record LinearityTestLookupDto
{
	public TestId TestId { get; init; }

	public TestResult Result { get; init; }

	public TestSource TestSource { get; init; }

	public bool IsFinished { get; init; }
}

public record LinearityTestPointLookupDto
{
	public TestPointId PointId { get; init; }

	public Common.Dto.TestLoadDto TestLoad { get; init; }

	public RangedNumeric? Tare { get; init; }

	public Numeric Tolerance { get; init; }

	public Numeric? Deviation { get; init; }

	/// <summary>
	/// A point's source is a TestSource, whereas a reading's source is a ValueSource.
	/// </summary>
	public TestSource Source { get; init; }

	public TestResult Result { get; init; }

	public bool IsSensitivityPoint { get; init; }
}

/// <summary>
/// Inherits every lookup field, so a full point can be passed wherever a point lookup is expected.
/// </summary>
public record LinearityTestPointDto : LinearityTestPointLookupDto
{
	public LinearityTestReadingDto Reading { get; init; }
}

public record LinearityTestReadingDto
{
	public TestReadingId ReadingId { get; init; }

	public RangedNumeric Value { get; init; }

	public DateTimeOffset TimeStamp { get; init; }

	public ValueSource Source { get; init; }
}

public record LinearityTestPointRemovedDto
{
	public TestPointId PointId { get; init; }

	public ValueSource ChangeSource { get; init; }

	public ValueChangeReason ChangeReason { get; init; }
}
