/*
 * Validates an eccentricity test load candidate against the weighing device and the weights used.
 * It first fetches the device unit of measure and maximum capacity through the courier, blocking
 * on each send. If either lookup fails, the flattened failure becomes the result and no load rules
 * run. Otherwise four rules run on candidate.TestLoad: the load is present, it is within capacity,
 * it is within its own bounds, and it equals the converted nominal sum of the used weights. Their
 * errors are collected into one validation state. AsUnit then drops the looked-up tuple, leaving
 * only success or the errors.
 */
using System;
using System.Linq;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Eccentricity.Specification;

public class EccentricityTestLoadSpecification: ISpecification<AuditableEccentricityTestLoadCandidate>
{
    /// <summary>
    /// Serves both device lookups and the weights query issued inside the last rule.
    /// </summary>
    private readonly IRequestCourier _courier;
    private readonly IWeightUnitConversion _weightUnitConversion;

    public EccentricityTestLoadSpecification(IRequestCourier courier, IWeightUnitConversion weightUnitConversion)
    {
        _courier = courier ?? throw new ArgumentNullException(nameof(courier));
        _weightUnitConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
    }
    
    /// <summary>
    /// Synchronous despite the async courier, because every Send is awaited through
    /// GetAwaiter().GetResult().
    /// </summary>
    public Result<Unit, IValidationState> IsSatisfiedBy(AuditableEccentricityTestLoadCandidate candidate)
    {
        _ = candidate ?? throw new ArgumentNullException(nameof(candidate));

        // Combine pairs the results in order, so lookup.Item1 is the unit and lookup.Item2 the
        // capacity. In the capacity rule below, a null load counts as 0 and so passes; for
        // example, a load of 15 against a capacity of 10 adds TestLoadExceedsMaxCapacity.
        return _courier.Send(new GetWeighingDeviceUnitOfMeasureQuery()).GetAwaiter().GetResult()
            .Combine(_courier.Send(new GetDeviceMaxCapacityQuery()).GetAwaiter().GetResult(), ValidationStateBuilder.Flatten)
            .Check(lookup =>
                ValidationStateBuilder.Pure().AppendErrors(
                    candidate.TestLoad.AutoRequireArgument()
                        .Must(
                            l => l != null && !l.TestLoad.IsEmpty,
                            null,
                            "TestLoadRequired")
                        .Must(
                            l => ((decimal?)l?.TestLoad ?? 0m) <= (decimal)lookup.Item2,
                            null,
                            "TestLoadExceedsMaxCapacity")
                        .Must(
                            l =>
                            {
                                // A null or empty load is already reported as TestLoadRequired, so
                                // the range rule passes it to avoid a second error.
                                if (l is null || l.TestLoad.IsEmpty)
                                {
                                    return true;
                                }

                                // Each bound applies only when set; for example, Minimum 2 with no
                                // Maximum accepts 50 but rejects 1.
                                return
                                    (l.TestLoad.Minimum is null || (decimal?)l.TestLoad >= l.TestLoad.Minimum) &&
                                    (l.TestLoad.Maximum is null || (decimal?)l.TestLoad <= l.TestLoad.Maximum);
                            },
                            null,
                            "TestLoadValueOutOfRange")
                        .Must(
                            l =>
                            {
                                // Only a null load is skipped here; an empty load still goes on to
                                // the weights query and comparison.
                                if (l is null)
                                {
                                    return true;
                                }

                                // Looks up the used weights synchronously inside the rule; a failed
                                // lookup fails the rule.
                                var weightsResult = _courier.Send(new GetWeightsQuery { WeightIds = l.UsedWeights })
                                    .GetAwaiter()
                                    .GetResult();
                                if (weightsResult.IsFailure)
                                {
                                    return false;
                                }

                                // Each returned weight contributes its NominalInGrams to the sum;
                                // the lookup's unit is the target for the conversion.
                                var weights = weightsResult.Value;

                                // Requires equality after converting the gram total into the device
                                // unit and rounding it as the test load factory does. For example,
                                // weights of 500 g and 500 g in a kg device need a load of 1.
                                return (decimal)l.TestLoad == _weightUnitConversion.Convert(
                                    weights.Sum(w => w.NominalInGrams),
                                    MassUnitOfMeasure.Grams,
                                    lookup.Item1).RoundToMaxPrecision();
                            },
                            null,
                            "CouldNotFindWeightSets")
                        .Errors
                ))
            .AsUnit();
    }
}
