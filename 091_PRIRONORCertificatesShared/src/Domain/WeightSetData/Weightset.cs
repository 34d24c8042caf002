/*
 * Represents a calibrated weight set and its items, checked at construction. The constructor
 * copies the item list, sums nominal and conventional totals, and validates the class, type and
 * system combination and the set number. Afterwards only Order and IsImported can change.
 * FilterWeights selects the items that match a FilterWeightsParams, comparing each given criterion
 * with AlmostEqual and that criterion's epsilon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Extensions;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSetData
{
    public class WeightSet
    {
        public WeightSet(
            WeightSetType type,
            WeightSetClass wsClass,
            WeightSystem weightSystem,
            string weightSetNumber,
            string certificateNumber,
            DateTime issueDate,
            DateTime calibrationDueDate,
            string calibrationLab,
            string description1,
            string description2,
            short? sortOrder,
            bool isPrimary,
            bool isImported,
            IEnumerable<WeightSetItem> elements)
        {
            // Copying into a new list keeps later changes to the caller's sequence out of
            // Elements. A null sequence is rejected before any other validation.
            Elements = new
                List<WeightSetItem>(
                    elements
                        .RequireArgument(nameof(Elements))
                        .NotNull()
                        .Value)
                .AsReadOnly();
            // Items without a conventional value add 0 to TotalCmvInGrams. Example: items 100 (cmv
            // 100.002) and 50 (no cmv) give a nominal total of 150 and a cmv total of 100.002.
            foreach (var element in Elements)
            {
                TotalNominalInGrams += element.Nominal;
                TotalCmvInGrams += element.Conventional ?? 0;
            }

            // The class must suit the type, and the type must suit the weight system. Either
            // failure throws ArgumentException before any property is assigned.
            if (!wsClass.IsValidForType(type))
                throw new ArgumentException($"Class {wsClass} is invalid for type {type}");
            if (!type.IsValidForSystem(weightSystem))
                throw new ArgumentException($"Type  {type} is invalid in system {weightSystem}");
            
            Type = type;
            Class = wsClass;
            IsPrimary = isPrimary;
            IsImported = isImported;

            WeightSystem = weightSystem;
            WeightSetNumber = weightSetNumber
                .RequireArgument(nameof(WeightSetNumber))
                .NotNullOrEmpty();
            CertificateNumber = certificateNumber;
            IssueDate = issueDate;
            CalibrationDueDate = calibrationDueDate;
            CalibrationLab = calibrationLab;
            Description1 = description1;
            Description2 = description2;
            Order = sortOrder;
        }

        public WeightSetType Type { get; }

        public WeightSetClass Class { get; }

        public WeightSystem WeightSystem { get; }

        public string WeightSetNumber { get; }

        public string CertificateNumber { get; }

        public DateTime IssueDate { get; }

        public DateTime CalibrationDueDate { get; }

        public string CalibrationLab { get; }

        public string Description1 { get; }

        public string Description2 { get; }

        /// <summary>
        /// Starts from the short sortOrder passed to the constructor and is overwritten by
        /// ChangeOrder, which SelectedWeightSets uses to number sets from 1.
        /// </summary>
        public int? Order { get; private set; }

        public bool IsPrimary { get; }

        public bool IsImported { get; private set; }

        public decimal TotalNominalInGrams { get; }

        public decimal TotalCmvInGrams { get; }

        public IReadOnlyCollection<WeightSetItem> Elements { get; }

        public void ChangeOrder(int order)
        {
            Order = order;
        }

        public void SetImported(bool imported)
        {
            IsImported = imported;
        }

        public IEnumerable<WeightSetItem> FilterWeights(FilterWeightsParams filterWeightParams)
        {
            if (filterWeightParams == null)
                throw new ArgumentNullException(nameof(filterWeightParams));
            // At least one of the two primary targets must be given; the other criteria are
            // optional.
            if (!filterWeightParams.NominalValue.HasValue && !filterWeightParams.ConventionalValue.HasValue)
            {
                throw new ArgumentException("Either nominal or conventional (or both) values is required");
            }
            // Each local matcher returns true when its criterion is not set, so an absent
            // criterion filters nothing.
            bool MatchByNominal(decimal value)
            {
                return !filterWeightParams.NominalValue.HasValue ||
                    value.AlmostEqual(
                        filterWeightParams.NominalValue.Value,
                        filterWeightParams.NominalEpsilon);
            }

            // Unlike tolerance and uncertainty, an item with no conventional value fails once a
            // conventional target is given.
            bool MatchByConventional(decimal? conventional)
            {
                return !filterWeightParams.ConventionalValue.HasValue ||
                    (conventional.HasValue &&
                        conventional.Value.AlmostEqual(
                            filterWeightParams.ConventionalValue.Value,
                            filterWeightParams.ConventionalEpsilon));
            }

            // An item without a tolerance passes whatever the target. Example: with target 0.5 and
            // epsilon 0.01, a null tolerance passes, 0.505 passes and 0.52 fails.
            bool MatchByTolerance(decimal? tolerance)
            {
                return !filterWeightParams.ToleranceValue.HasValue ||
                    !tolerance.HasValue ||
                    tolerance.GetValueOrDefault()
                        .AlmostEqual(
                            filterWeightParams.ToleranceValue.Value,
                            filterWeightParams.ToleranceEpsilon);
            }
            
            bool MatchByUncertainty(decimal? uncertainty)
            {
                return !filterWeightParams.UncertaintyValue.HasValue ||
                    !uncertainty.HasValue ||
                    uncertainty.GetValueOrDefault()
                        .AlmostEqual(
                            filterWeightParams.UncertaintyValue.Value,
                            filterWeightParams.UncertaintyEpsilon);
            }

            // The unit check applies to every item. Where is lazy, so the parameters are read when
            // the result is enumerated, not when this method is called.
            return Elements.Where(
                x =>
                    MatchByNominal(x.Nominal) &&
                    MatchByConventional(x.Conventional) &&
                    MatchByTolerance(x.Tolerance) &&
                    MatchByUncertainty(x.Uncertainty) &&
                    x.NominalUnitOfMeasure == filterWeightParams.Unit);
        }
    }
}
