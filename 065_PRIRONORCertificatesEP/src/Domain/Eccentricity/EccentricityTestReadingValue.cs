/*
 * A read-only value for one eccentricity reading: an identifier built from a test point and a
 * platter location, plus an optional ranged value, an optional deviation and an optional
 * timestamp. Both constructors end in the first one, so the platter location check runs however
 * the value is built. Equality and hashing use only ReadingId, so two readings with the same point
 * and location compare equal even when their values differ. Equals(object) also accepts a bare
 * TestReadingId.
 */
using System;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Domain.Eccentricity;

public readonly struct EccentricityTestReadingValue: IEquatable<TestReadingId>, IEquatable<EccentricityTestReadingValue>
{
    /// <summary>
    /// Derived from the identifier rather than stored, so it always matches ReadingId.ReadingNo.
    /// </summary>
    public int PlatterLoc => ReadingId.ReadingNo;
    public TestReadingId ReadingId { get; }
    public RangedNumeric? Value { get; }
    public Numeric? Deviation { get; }
    public DateTimeOffset? TimeStamp { get; }

    /// <summary>
    /// platterLoc is checked to be greater than 0 and at most 5 before TestReadingId.Create is
    /// called; for example, 0 or 6 does not pass the check.
    /// </summary>
    internal EccentricityTestReadingValue(
        TestPointId pointId,
        int platterLoc,
        RangedNumeric? value,
        Numeric? deviation,
        DateTimeOffset? timestamp = null
    )
    {
        //NOTE as per reading set validation workflows this is expected to be 1 to 5 so will enforce same constraints here
        ReadingId = TestReadingId.Create(pointId, platterLoc.RequireArgument(nameof(platterLoc))
            .GreaterThan(0)
            .LessThanOrEqualTo(5)).Value;

        Value = value;
        Deviation = deviation;
        TimeStamp = timestamp;
    }

    /// <summary>
    /// readingId is null-checked inside the base-call expression because the base call reads
    /// PointId before this body runs; its ReadingNo then goes through the same 1 to 5 check.
    /// </summary>
    internal EccentricityTestReadingValue(
        TestReadingId readingId,
        RangedNumeric? value,
        Numeric? deviation,
        DateTimeOffset? timestamp)
        : this((readingId ?? throw new ArgumentNullException(nameof(readingId))).PointId, readingId.ReadingNo, value, deviation, timestamp)
    {
    }

    public bool Equals(TestReadingId other) => ReadingId == other;
    public bool Equals(EccentricityTestReadingValue other) => ReadingId == other.ReadingId;

    public override bool Equals(object? obj)
        => obj is EccentricityTestReadingValue other
            ? Equals(other)
            : obj is TestReadingId readingId && Equals(readingId);

    /// <summary>
    /// Hashes only ReadingId, matching the equality members, so values that compare equal land in
    /// the same hash bucket.
    /// </summary>
    public override int GetHashCode() => ReadingId.GetHashCode();

    public static bool operator ==(EccentricityTestReadingValue left, EccentricityTestReadingValue right)
        => left.Equals(right);

    public static bool operator !=(EccentricityTestReadingValue left, EccentricityTestReadingValue right)
        => !(left == right);
}
