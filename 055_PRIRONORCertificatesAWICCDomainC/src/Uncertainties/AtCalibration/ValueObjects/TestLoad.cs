/*
 * Builds a test load from a recorded load and its indication. Each weight id in the load is
 * resolved against the weight sets, and ids that cannot be found are collected as validation
 * errors. On success the object stores the load, the indication, the classes of the weight sets in
 * use and the resolved weights. Each weight carries its tolerance and uncertainty in the device
 * mass unit, and GetTotalMPE and GetTotalUncertainty sum these for the uncertainty contributions.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Enities;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.ValueObjects
{
    public class TestLoad : ValueObject
    {
        public StaticTestId TestId { get; }
        public int LoadPosition { get; }
        public RangedNumeric Value { get; }
        public RangedNumeric Indication { get; }
        public IReadOnlyCollection<WeightSetClass> Classes { get; }
        public IEnumerable<Weight> Weights { get; }

        public static Result<TestLoad, IValidationState> Create(
            StaticTestId testId,
            SEOITestLoad load,
            SEOITestIndication indication,
            IReadOnlyCollection<WeightSet> allWeightSets,
            IWeightConversionService weightConversion,
            MassUnitOfMeasure deviceUom)
        {
            // GetWeights runs first, and Map builds the TestLoad only if it succeeds, so any
            // missing weight returns the failure instead. ToList turns the weights into a list,
            // which satisfies the IReadOnlyCollection parameter.
            return ValidationStateBuilder
                .Pure()
                .Bind(_ => GetWeights(load, allWeightSets, weightConversion, deviceUom))
                .Map(weights => new TestLoad(
                    testId,
                    load.Position,
                    load.Value,
                    indication.Value,
                    GetClasses(load, allWeightSets),
                    weights
                        .ToList()
                    ));
        }

        /// <summary>
        /// Returns one class for each distinct weight set number used by the load. Set ids are
        /// matched case-insensitively, and two sets of the same class give two entries.
        /// </summary>
        private static IReadOnlyCollection<WeightSetClass> GetClasses(
            SEOITestLoad load,
            IReadOnlyCollection<WeightSet> allWeightSets)
        {
            var weightSetInUseNumbers = load
                .WeightIds
                .Select(x => x.WeightSetNumber.Value)
                .Distinct();

            return weightSetInUseNumbers
                .Select(x => allWeightSets.FirstOrDefault(y => string.Equals(y.Id, x, StringComparison.OrdinalIgnoreCase)))
                .Select(x => x.Class)
                .ToList();
        }

        private static Result<IEnumerable<Weight>, IValidationState> GetWeights(
            SEOITestLoad load,
            IReadOnlyCollection<WeightSet> allWeightSets,
            IWeightConversionService weightConversion,
            MassUnitOfMeasure deviceUom)
        {
            // ToDictionary throws on duplicate set ids. Lookups through it use the dictionary's
            // default key comparison.
            var weightSets = allWeightSets.ToDictionary(x => x.Id);
            // Each weight id becomes either a Weight or an error result naming the id; Aggregate
            // combines the results for all ids.
            return ValidationStateBuilder.Aggregate(load.WeightIds.Select(id =>
            {
                // The set must exist and must contain an item with the same number and nominal.
                if (weightSets.TryGetValue(id.WeightSetNumber.Value, out WeightSet weightSet) &&
                    FindWeight(weightSet, id, out WeightSetItem wsi))
                {
                    return (Result<Weight, IValidationState>)GetWeight(wsi, weightSet, deviceUom);
                }

                return ValidationStateBuilder
                        .Zero<Weight>()
                        .AppendError(CannotFindWeightError(id));

                // The nominal stays in grams, while tolerance and uncertainty are converted from
                // grams to the device unit, so the totals come out in that unit.
                Weight GetWeight(WeightSetItem item, WeightSet ws, MassUnitOfMeasure uom)
                {
                    return new Weight(
                        item.NominalInGrams,
                        weightConversion.Convert(item.ToleranceInGrams, MassUnitOfMeasure.Gram, uom),
                        weightConversion.Convert(item.UncertaintyInGrams, MassUnitOfMeasure.Gram, uom),
                        ws.Class,
                        ws.WeightSystem);
                }
            }));
        }

        private static ValidationError CannotFindWeightError(WeightId id) =>
            ValidationError.Create(
                string.Empty,
                $"Cannot find weight: {id}",
                string.Empty,
                null);

        internal TestLoad(
            StaticTestId testId,
            int loadPosition,
            RangedNumeric value,
            RangedNumeric indication,
            IReadOnlyCollection<WeightSetClass> classes,
            IReadOnlyCollection<Weight> weights)
        {
            // testId, classes and weights are required; value and indication are stored as given.
            TestId = testId ?? throw new ArgumentNullException(nameof(testId));
            LoadPosition = loadPosition;
            Value = value;
            Indication = indication;
            Classes = classes ?? throw new ArgumentNullException(nameof(classes));
            Weights = weights ?? throw new ArgumentNullException(nameof(weights));
        }

        /// <summary>
        /// Sum of the weights' tolerances in the device unit; it is zero for a load without
        /// weights.
        /// </summary>
        public decimal GetTotalMPE()
        {
            return Weights.Sum(x => x.ToleranceInUoMOfWeight);
        }

        public decimal GetTotalUncertainty()
        {
            return Weights.Sum(x => x.UncertaintyInUoMOfWeight);
        }
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return TestId;
            yield return LoadPosition;
            yield return Value;
            yield return Indication;
            yield return Classes;
            yield return Weights;
        }

        /// <summary>
        /// Both number and nominal must match. The first matching item is returned, and weight is
        /// null when none matches.
        /// </summary>
        internal static bool FindWeight(WeightSet ws, WeightId weightId, out WeightSetItem weight)
        {
            weight = ws.Items.FirstOrDefault(x => x.Number == weightId.WeightNo && x.NominalInGrams == weightId.Nominal);
            return weight != null;
        }
    }
}
