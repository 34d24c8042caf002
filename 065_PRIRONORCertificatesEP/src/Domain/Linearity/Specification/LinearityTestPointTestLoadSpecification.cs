/*
 * Validates a linearity test point's test load against the weighing device. It sends two queries
 * synchronously, for the device's unit of measure and its maximum capacity, and combines them.
 * Failed lookups are flattened into the returned validation state. On success, Check runs the
 * test-load rules. These require that a load is given, lies between 5% of capacity and capacity,
 * with tare stays within capacity, keeps within its own bounds, and equals the summed nominal mass
 * of its used weights converted from grams into the device unit. The result is reduced to Unit.
 */
using System;
using System.Linq;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Queries;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared.Exceptions;
using PRIRONOR.Certificates.Shared.Extensions;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Linearity.Specification
{
    public class LinearityTestPointTestLoadSpecification :
        ISpecification<AuditableLinearityTestPointTestLoadCandidate>
    {
        /// <summary>
        /// Sends the device lookups and the weights lookup, each awaited synchronously inside
        /// validation.
        /// </summary>
        private readonly IRequestCourier _courier;

        /// <summary>
        /// Converts the summed nominal weight mass from grams into the device's unit before it is
        /// compared with the load.
        /// </summary>
        private readonly IWeightUnitConversion _weightUnitConversion;

        /// <summary>
        /// Taken in account 5% <see cref="MinLoadThresholdFactor"/> relation to device capacity.
        /// </summary>
        private const decimal
            MinLoadThresholdFactor = 0.05m;

        public LinearityTestPointTestLoadSpecification(IRequestCourier courier, IWeightUnitConversion weightUnitConversion)
        {
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _weightUnitConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
        }

        /// <summary>
        /// Every rule runs on the same candidate and all failures are collected, so one bad load
        /// can report several keys. A null load is reported only as TestLoadRequired; the later
        /// rules let null pass or treat it as zero. A failed weights query and a sum that differs
        /// from the load both yield CouldNotFindWeightSets, and the comparison is exact after
        /// RoundToMaxPrecision.
        /// </summary>
        public Result<Unit, IValidationState> IsSatisfiedBy(AuditableLinearityTestPointTestLoadCandidate candidate)
        {
            if (candidate == null)
            {
                throw new ArgumentNullException(nameof(candidate));
            }

            // lookup.Item1 is the device unit and lookup.Item2 its maximum capacity, in the order
            // of the Combine call. Example with capacity 200 and tare 15: a load of 10 passes the
            // range rule (10 ≥ 0.05 × 200 = 10, and 10 ≤ 200), but a load of 190 fails the tare
            // rule because 190 + 15 = 205 > 200. In the weight rule, weights of 5000 g and 2000 g
            // sum to 7000 g, which on a kilogram device must match a load of exactly 7.
            return
                _courier.Send(new GetWeighingDeviceUnitOfMeasureQuery()).GetAwaiter().GetResult()
                        .Combine(_courier.Send(new GetDeviceMaxCapacityQuery()).GetAwaiter().GetResult(), ValidationStateBuilder.Flatten)
                        .Check(
                            lookup =>
                                ValidationStateBuilder.Pure()
                                                      .AppendErrors(
                                                          candidate.TestLoad.AutoRequireArgument("candidate.TestLoad")
                                                                   .Must(l => l != null && !l.TestLoad.IsEmpty, null, "TestLoadRequired")
                                                                   .Must(
                                                                       l =>
                                                                           l == null
                                                                           || (decimal)l.TestLoad
                                                                               >= MinLoadThresholdFactor
                                                                               * (decimal)lookup.Item2
                                                                           && l.TestLoad <= lookup.Item2,
                                                                       null,
                                                                       "TestLoadInRange")
                                                                   .Must(
                                                                       l =>
                                                                           (l?.TestLoad ?? decimal.Zero)
                                                                           + (candidate.Tare ?? decimal.Zero)
                                                                               <= (decimal)lookup.Item2,
                                                                       null,
                                                                       "TestLoadAndTareExceedCapacity")
                                                                   .Must(
                                                                       l =>
                                                                           l == null
                                                                           || l.TestLoad.IsEmpty
                                                                           || (l.TestLoad.Minimum == null
                                                                               || l.TestLoad >= l.TestLoad.Minimum)
                                                                           && (l.TestLoad.Maximum == null
                                                                               || l.TestLoad <= l.TestLoad.Maximum),
                                                                       null,
                                                                       "TestLoadValueOutOfRange")
                                                                   .Must(
                                                                       l =>
                                                                           l == null
                                                                           || _courier.Send(
                                                                                       new GetWeightsQuery
                                                                                       {
                                                                                           WeightIds = l.UsedWeights
                                                                                       })
                                                                                   .GetAwaiter()
                                                                                   .GetResult() is var weights
                                                                           && weights.IsSuccess
                                                                           && (decimal)l.TestLoad
                                                                               == _weightUnitConversion.Convert(
                                                                                   weights
                                                                                           .Value
                                                                                           .Sum(
                                                                                               w => w
                                                                                                   .NominalInGrams),
                                                                                   MassUnitOfMeasure.Grams,
                                                                                   lookup.Item1).RoundToMaxPrecision(),
                                                                       null,
                                                                       "CouldNotFindWeightSets")
                                                                   .Errors))
                        .AsUnit();
        }
    }
}
