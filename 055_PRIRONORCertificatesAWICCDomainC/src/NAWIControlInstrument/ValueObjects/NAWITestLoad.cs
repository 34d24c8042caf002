/*
 * Value object for a control-instrument test load, built on the shared test load. Create takes a
 * nominal gross weight, converts its unit, gets the resolution and asks the series service for a
 * suggested range. It then rounds the suggested value and checks it against that range. Validate
 * and SetValue run the candidate specification from the factory, and ValidateSelf is the range
 * check shared by Create and Validate.
 */
using System;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.ValueObjects;

public class NAWITestLoad : AwiccTestLoad
{
    private NAWITestLoad()
    {
    }

    /// <summary>
    /// Starts with no weight identifiers; only the ranged value is supplied.
    /// </summary>
    private NAWITestLoad(RangedNumeric value) : base(value, Array.Empty<WeightId>())
    {
    }

    public static Result<NAWITestLoad, IValidationState> Create(
        decimal nominalGrossWeight,
        decimal maxCapacity,
        string uom,
        string deviceUom,
        INAWIIndicationService? nAWIIndicationService,
        ISpecificationFactory specificationFactory,
        ITestLoadSeriesService? testLoadSeriesService)
    {
        // All three services are required even though two are declared nullable; a null throws
        // instead of returning a validation failure.
        if (nAWIIndicationService == null)
        {
            throw new ArgumentNullException(nameof(nAWIIndicationService));
        }

        if (specificationFactory == null)
        {
            throw new ArgumentNullException(nameof(specificationFactory));
        }

        if (testLoadSeriesService == null)
        {
            throw new ArgumentNullException(nameof(testLoadSeriesService));
        }

        // Both unit strings must parse, and any errors from the two are merged. When the units
        // differ, the nominal weight is converted from the device unit into the test unit and the
        // captured parameter is overwritten. That way the resolution and the suggested range below
        // use the converted value. When the units are equal, the weight passes through unchanged.
        return ValidationStateBuilder
            .Combine(
                MassUnitOfMeasure.Create(uom),
                MassUnitOfMeasure.Create(deviceUom),
                ValidationStateBuilder.Flatten)
            .CheckIf(
                units => !units.Item1.Equals(units.Item2),
                units => units.Item2.ConvertTo(units.Item1, nominalGrossWeight)
                    .Tap(conv => nominalGrossWeight = conv))
            .Map(uoms => (nAWIIndicationService.GetResolution(nominalGrossWeight), uoms.Item1))
            .Bind(combined => ValidationStateBuilder.Pure(testLoadSeriesService.GetSuggestedTestLoadRange(
                        nominalGrossWeight,
                        maxCapacity,
                        TestLoadSeriesTypes.F,
                        combined.Item2)
                            .GetAwaiter()
                            .GetResult())
                        .Map(suggested =>
                        {
                            // Only the suggested value is rounded to the resolution. The two
                            // suggested bounds are kept as returned, and the resolution is passed
                            // to RangedNumeric twice.
                            suggested.Item1 = RoundValue(suggested.Item1, combined.Item1);

                            return new LoadCandidate
                            {
                                TestLoad = new TestLoadDto
                                {
                                    TestLoad = RangedNumeric.Create(
                                        Numeric.Create(suggested.Item1),
                                        suggested.Item2,
                                        suggested.Item3,
                                        combined.Item1,
                                        combined.Item1,
                                        false)
                                }
                            };
                        })
                .Check(res => ValidateSelf(res.TestLoad.TestLoad))
                .Map(candidate => new NAWITestLoad(candidate.TestLoad.TestLoad)));
    }

    /// <summary>
    /// Runs the candidate specification built by the factory, then appends the range-check errors
    /// of the candidate's own value, so both sets end up in one validation state.
    /// </summary>
    internal static Result<Unit, IValidationState> Validate(
        NAWITestLoadCandidate candidate,
        decimal resolution,
        decimal maxCap,
        ISpecificationFactory specifications)
    {
        if (candidate == null)
        {
            throw new ArgumentNullException(nameof(candidate));
        }

        return ValidationStateBuilder.Pure(specifications.CreateSpecification<NAWITestLoadCandidate>())
            .Check(spec => spec.IsSatisfiedBy(candidate))
            .AppendErrors(ValidateSelf(candidate.TestLoad))
            .AsUnit();
    }

    /// <summary>
    /// Checks that the rounded value lies inside the range, with both ends inclusive and the same
    /// error code for either side. For example, with bounds 10 and 20, the values 10 and 20 pass
    /// while 5 and 25 fail. A missing bound is replaced by its default through GetValueOrDefault.
    /// </summary>
    private static Result<Unit, IValidationState> ValidateSelf(RangedNumeric value)
    {
        return ValidationStateBuilder.Pure()
            .AppendErrors(value.RoundedValue.RequireArgument("TestLoad").LessThanOrEqualTo(
                    value.Maximum.GetValueOrDefault(),
                    "TestLoadOutOfSuggestedRangeError")
                .GreaterOrEqualTo(
                    value.Minimum.GetValueOrDefault(),
                    "TestLoadOutOfSuggestedRangeError")
                .Errors);
    }

    /// <summary>
    /// A null indication service throws. Value and WeightIds are assigned before the specification
    /// runs, so if that check fails the object still holds the new value and weights.
    /// </summary>
    public Result<Unit, IValidationState> SetValue(
        NAWITestLoadCandidate newValue,
        INAWIIndicationService? nAWIIndicationService,
        ISpecificationFactory specificationFactory)
            => ValidationStateBuilder.Pure(nAWIIndicationService ?? throw new ArgumentNullException(nameof(nAWIIndicationService)))
                .Map(
                    _ => nAWIIndicationService.GetResolution(
                        (decimal)newValue.TestLoad))
                .Tap(_ => Value = newValue.TestLoad)
                .Tap(_ => WeightIds = newValue.UsedWeights)
                .Map(
                    _ => specificationFactory.CreateSpecification<NAWITestLoadCandidate>())
                .Check(spec => spec.IsSatisfiedBy(newValue))
                .AsUnit();
}
