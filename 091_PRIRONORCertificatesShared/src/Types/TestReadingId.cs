namespace PRIRONOR.Certificates.Shared.Types;

using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

/// <summary>
/// A reading of a test point: the point and the reading's number (from 1) at that point.
/// </summary>
public class TestReadingId : ValueObject, System.IComparable<TestReadingId>
{
    public TestPointId PointId { get; }

    public int ReadingNo { get; }

    private TestReadingId(TestPointId pointId, int readingNo)
    {
        this.PointId = pointId;
        this.ReadingNo = readingNo;
    }

    public override string ToString() => $"TestReadingId:({this.PointId}, {this.ReadingNo})";

    public static Result<TestReadingId, IValidationState> Create(TestPointId pointId, int readingNo)
    {
        return Validate(pointId, readingNo)
            .Map(() => new TestReadingId(pointId, readingNo));
    }

    public static Result<Unit, IValidationState> Validate(TestPointId pointId, int readingNo)
    {
        return ValidationStateBuilder.Pure()
            .AppendErrors(pointId.AutoRequireArgument(nameof(pointId)).NotNull().Errors)
            .AppendErrors(readingNo.AutoRequireArgument(nameof(readingNo)).GreaterThan(0).Errors);
    }

    public int CompareTo(TestReadingId other)
    {
        if (other is null) return 1;
        var byPoint = this.PointId.CompareTo(other.PointId);
        return byPoint != 0 ? byPoint : this.ReadingNo.CompareTo(other.ReadingNo);
    }

    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return this.PointId;
        yield return this.ReadingNo;
    }
}
