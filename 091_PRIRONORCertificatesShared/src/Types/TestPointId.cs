namespace PRIRONOR.Certificates.Shared.Types;

using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

/// <summary>
/// A test point: the test it belongs to and its number (from 1) within that test.
/// </summary>
public class TestPointId : ValueObject, System.IComparable<TestPointId>
{
    public TestId TestId { get; }

    public int PointNo { get; }

    private TestPointId(TestId testId, int pointNo)
    {
        this.TestId = testId;
        this.PointNo = pointNo;
    }

    public override string ToString() => $"TestPointId:({this.TestId}, {this.PointNo})";

    public static Result<TestPointId, IValidationState> Create(TestId testId, int pointNo)
    {
        return Validate(testId, pointNo)
            .Map(() => new TestPointId(testId, pointNo));
    }

    public static Result<Unit, IValidationState> Validate(TestId testId, int pointNo)
    {
        return ValidationStateBuilder.Pure()
            .AppendErrors(testId.AutoRequireArgument(nameof(testId)).NotNull().Errors)
            .AppendErrors(pointNo.AutoRequireArgument(nameof(pointNo)).GreaterThan(0).Errors);
    }

    public int CompareTo(TestPointId other)
    {
        if (other is null) return 1;
        var byTest = this.TestId.CompareTo(other.TestId);
        return byTest != 0 ? byTest : this.PointNo.CompareTo(other.PointNo);
    }

    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return this.TestId;
        yield return this.PointNo;
    }
}
