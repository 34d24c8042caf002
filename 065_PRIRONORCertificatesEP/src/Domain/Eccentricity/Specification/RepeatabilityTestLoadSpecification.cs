/*
 * Validates a repeatability test load candidate in the same way as the eccentricity load check,
 * with one difference: the capacity rule also counts the candidate's tare. The device unit and
 * maximum capacity are fetched first, blocking on the courier. A failure of either lookup is
 * returned flattened before any load rule runs. Otherwise the four rules (required, within
 * capacity, within bounds, matching the used weights) add their errors to one validation state.
 * AsUnit drops the looked-up values from a successful result.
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
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.EP.Domain.Eccentricity.Specification;

public class RepeatabilityTestLoadSpecification: ISpecification<AuditableRepeatabilityTestLoadCandidate>
{
    /// <summary>
    /// Serves the two device lookups and the weights query inside the last rule.
    /// </summary>
    private readonly IRequestCourier _courier;
    private readonly IWeightUnitConversion _weightUnitConversion;

    public RepeatabilityTestLoadSpecification(IRequestCourier courier, IWeightUnitConversion weightUnitConversion)
    {
        _courier = courier ?? throw new ArgumentNullException(nameof(courier));
        _weightUnitConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
    }

    public Result<Unit, IValidationState> IsSatisfiedBy(AuditableRepeatabilityTestLoadCandidate candidate)
    {
        _ = candidate ?? throw new ArgumentNullException(nameof(candidate));
        // lookup.Item1 is the unit and Item2 the capacity. The capacity rule adds the tare to the
        // load, with a null load or tare counting as 0. For example, a load of 8 plus a tare of 3
        // against a capacity of 10 adds TestLoadExceedsMaxCapacity, although 8 alone would pass.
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
                            l => ((decimal?)l?.TestLoad ?? 0m) + ((decimal?)candidate.Tare ?? 0m) <= (decimal)lookup.Item2,
                            null,
                            "TestLoadExceedsMaxCapacity")
                        .Must(
                            l =>
                            {
                                // A null or empty load is already reported as TestLoadRequired, so
                                // it passes here.
                                if (l is null || l.TestLoad.IsEmpty)
                                {
                                    return true;
                                }

                                // Bounds are optional; a null Minimum or Maximum skips that side
                                // of the check.
                                return
                                    (l.TestLoad.Minimum is null || (decimal?)l.TestLoad >= l.TestLoad.Minimum) &&
                                    (l.TestLoad.Maximum is null || (decimal?)l.TestLoad <= l.TestLoad.Maximum);
                            },
                            null,
                            "TestLoadValueOutOfRange")
                        .Must(
                            l =>
                            {
                                // Only null is skipped, so an empty load still triggers the
                                // weights query.
                                if (l is null)
                                {
                                    return true;
                                }

                                // Blocks on the weights query inside the rule. A failed query
                                // makes the rule fail with CouldNotFindWeightSets rather than
                                // returning the query's own failure.
                                var weightsResult = _courier.Send(new GetWeightsQuery { WeightIds = l.UsedWeights })
                                    .GetAwaiter()
                                    .GetResult();
                                if (weightsResult.IsFailure)
                                {
                                    return false;
                                }

                                var weights = weightsResult.Value;

                                // The load must equal the converted nominal sum, rounded as the
                                // test load factory rounds it (a 5 lb weight held in grams).
                                return (decimal)l.TestLoad == _weightUnitConversion.Convert(weights.Sum(w => w.NominalInGrams), MassUnitOfMeasure.Grams, lookup.Item1).RoundToMaxPrecision();
                            },
                            null,
                            "CouldNotFindWeightSets")
                        .Errors
                ))
            .AsUnit();
    }
}
