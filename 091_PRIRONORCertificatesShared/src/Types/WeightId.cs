namespace PRIRONOR.Certificates.Shared.Types;

using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

/// <summary>
/// A weight of a weight set: the set's number, the weight's nominal value and its number (from 1)
/// among the set's weights.
/// </summary>
public class WeightId : ValueObject
{
    public WeightSetNumber WeightSetNumber { get; }

    public decimal Nominal { get; }

    public int WeightNo { get; }

    private WeightId(WeightSetNumber weightSetNumber, decimal nominal, int weightNo)
    {
        this.WeightSetNumber = weightSetNumber;
        this.Nominal = nominal;
        this.WeightNo = weightNo;
    }

    public override string ToString() => $"WeightId:({this.WeightSetNumber}, {this.Nominal}, {this.WeightNo})";

    public static Result<WeightId, IValidationState> Create(string weightSetNumber, decimal nominal, int weightNo)
    {
        return WeightSetNumber.Create(weightSetNumber)
            .Bind(number => Validate(nominal, weightNo).Map(() => new WeightId(number, nominal, weightNo)));
    }

    private static Result<Unit, IValidationState> Validate(decimal nominal, int weightNo)
    {
        return ValidationStateBuilder.Pure()
            .AppendErrors(nominal.AutoRequireArgument(nameof(nominal)).GreaterThan(0).Errors)
            .AppendErrors(weightNo.AutoRequireArgument(nameof(weightNo)).GreaterThan(0).Errors);
    }

    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return this.WeightSetNumber;
        yield return this.Nominal;
        yield return this.WeightNo;
    }
}
