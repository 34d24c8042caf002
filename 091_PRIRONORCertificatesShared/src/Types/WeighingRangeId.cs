namespace PRIRONOR.Certificates.Shared.Types;

using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

/// <summary>
/// A weighing range of a device by its number (from 1, finest range first); Empty (0) names no range.
/// </summary>
public class WeighingRangeId : ValueObject
{
    public static readonly WeighingRangeId Empty = new WeighingRangeId(0);

    public int RangeNo { get; }

    /// <summary>The range number, as the AWICC callers read it.</summary>
    public int Value => this.RangeNo;

    public WeighingRangeId(int rangeNo)
    {
        this.RangeNo = rangeNo;
    }

    public override string ToString() => $"WeighingRangeId:({this.RangeNo})";

    public static Result<WeighingRangeId, IValidationState> Create(int rangeNo)
    {
        return Validate(rangeNo)
            .Map(() => new WeighingRangeId(rangeNo));
    }

    public static Result<Unit, IValidationState> Validate(int rangeNo)
    {
        return ValidationStateBuilder.Pure()
            .AppendErrors(rangeNo.AutoRequireArgument(nameof(rangeNo)).GreaterThan(0).Errors);
    }

    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return this.RangeNo;
    }
}
