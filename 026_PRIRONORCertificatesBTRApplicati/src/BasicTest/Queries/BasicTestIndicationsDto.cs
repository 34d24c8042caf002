/*
 * Shapes the per-point reading data returned by the basic test indication queries.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;

/// <summary>
/// Either reading may be null.
/// </summary>
public record BasicTestPointReadingDto(int PointNo, BasicTestReadingDto? AsFound, BasicTestReadingDto? AsLeft);

public record BasicTestReadingDto(TestReadingId ReadingId, RangedNumeric? Value, bool Confirmed, Numeric? PercentError);
