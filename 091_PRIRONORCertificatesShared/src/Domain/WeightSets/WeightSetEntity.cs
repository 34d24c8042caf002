/*
 * Models one calibrated weight set: its standard family, class, weight system, certificate data
 * and the individual weights it contains. Callers obtain instances through Create, which runs
 * Validate and only then the private constructor. The constructor copies the elements and works
 * out two totals once. After creation only Order and IsImported can change. FilterWeights selects
 * weights by nominal and/or conventional value within an epsilon, applies optional tolerance and
 * uncertainty criteria, and requires an exact unit match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSets
{
    public class WeightSetEntity : ComparableEntity<WeightSetNumber>
    {
        /// <summary>
        /// Equality through the base class depends on every value listed here, including Order and
        /// IsImported. Calling ChangeOrder or SetImported therefore changes how this instance
        /// compares with others.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Id;
            yield return Type;
            yield return Class;
            yield return IsPrimary;
            yield return IsImported;
            yield return WeightSystem;
            yield return CertificateNumber;
            yield return IssueDate;
            yield return CalibrationDueDate;
            yield return CalibrationLab;
            yield return Description1;
            yield return Description2;
            yield return Order;
            yield return Elements;
        }

        private WeightSetEntity(
            WeightSetType type,
            WeightSetClass wsClass,
            WeightSystem weightSystem,
            WeightSetNumber weightSetNumber,
            string certificateNumber,
            DateTime issueDate,
            DateTime calibrationDueDate,
            string calibrationLab,
            string description1,
            string description2,
            short? sortOrder,
            bool isPrimary,
            bool isImported,
            IEnumerable<WeightSetItemObject> elements)
        {
            // The input is copied into a list once. Later changes to the caller's sequence do not
            // affect Elements or the totals.
            Elements = elements.ToList().AsReadOnly();
            foreach (var element in Elements)
            {
                // The totals are plain sums of the element values, and a weight without a
                // conventional value adds 0 to TotalCmvInGrams. Example: nominals 1, 2 and 5 with
                // conventionals 1.00001, null and 4.99998 give 8 and 5.99999.
                TotalNominalInGrams += element.Nominal;
                TotalCmvInGrams += element.Conventional ?? 0;
            }

            Id = weightSetNumber;
            Type = type;
            Class = wsClass;
            IsPrimary = isPrimary;
            IsImported = isImported;
            WeightSystem = weightSystem;

            CertificateNumber = certificateNumber;
            IssueDate = issueDate;
            CalibrationDueDate = calibrationDueDate;
            CalibrationLab = calibrationLab;
            Description1 = description1;
            Description2 = description2;
            // sortOrder is a short? and widens implicitly to the int? property.
            Order = sortOrder;
        }

        public WeightSetType Type { get; }

        public WeightSetClass Class { get; }

        public WeightSystem WeightSystem { get; }

        public string CertificateNumber { get; }

        public DateTime IssueDate { get; }

        public DateTime CalibrationDueDate { get; }

        public string CalibrationLab { get; }

        public string Description1 { get; }

        public string Description2 { get; }

        /// <summary>
        /// Nullable. It is set at creation and afterwards changed only by ChangeOrder.
        /// </summary>
        public int? Order { get; private set; }

        public bool IsPrimary { get; }

        public bool IsImported { get; private set; }

        public decimal TotalNominalInGrams { get; }

        public decimal TotalCmvInGrams { get; }

        public IReadOnlyCollection<WeightSetItemObject> Elements { get; }

        public static Result<WeightSetEntity, IValidationState> Create(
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
            IEnumerable<WeightSetItemObject> elements)
        {
            // Map runs the constructor only when Validate succeeds.
            // WeightSetNumber.Create(...).Value is therefore reached only for a number that
            // WeightSetNumber.Validate accepted inside Validate.
            return
                Validate(
                        type,
                        wsClass,
                        weightSystem,
                        weightSetNumber,
                        certificateNumber,
                        issueDate,
                        calibrationDueDate,
                        calibrationLab,
                        description1,
                        description2,
                        sortOrder,
                        isPrimary,
                        isImported,
                        elements)
                    .Map(() => new WeightSetEntity(
                             type,
                             wsClass,
                             weightSystem,
                             WeightSetNumber.Create(weightSetNumber).Value,
                             certificateNumber,
                             issueDate,
                             calibrationDueDate,
                             calibrationLab,
                             description1,
                             description2,
                             sortOrder,
                             isPrimary,
                             isImported,
                             elements));
        }

        public static Result<Unit, IValidationState> Validate(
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
            IEnumerable<WeightSetItemObject> elements)
        {
            // Errors from each check are appended to a single validation state. The checks are:
            // elements must not be null, the class must be valid for the type, and the type must
            // be valid for the weight system. The weight set number's own validation is then
            // combined in, and its Unit value is ignored.
            return ValidationStateBuilder.Pure()
                                         .AppendErrors(
                                             elements.AutoRequireArgument()
                                                     .NotNull()
                                                     .Errors)
                                         .AppendErrors(wsClass
                                                           .AutoRequireArgument()
                                                           .Must(
                                                               x => x.IsValidForType(type),
                                                               $"Class {wsClass} is invalid for type {type}")
                                                           .Errors)
                                         .AppendErrors(type
                                                           .AutoRequireArgument()
                                                           .Must(
                                                               x => x.IsValidForSystem(weightSystem),
                                                               $"Type {type} is invalid in system {weightSystem}")
                                                           .Errors)
                                         .Combine(WeightSetNumber.Validate(weightSetNumber), ValidationStateBuilder.Ignore<Unit, Unit>);
        }

        /// <summary>
        /// No range check is made, so any int is stored, including negative values.
        /// </summary>
        public void ChangeOrder(int order)
        {
            Order = order;
        }

        /// <summary>
        /// IsImported takes part in equality, so changing it changes comparisons with other
        /// instances.
        /// </summary>
        public void SetImported(bool imported)
        {
            IsImported = imported;
        }

        /// <summary>
        /// The method returns a lazily evaluated sequence. The predicates read filterWeightParams
        /// when the result is enumerated, not when the method is called, so changes to that object
        /// in between affect the result.
        /// </summary>
        public IEnumerable<WeightSetItemObject> FilterWeights(FilterWeightsParams filterWeightParams)
        {
            if (filterWeightParams == null)
            {
                throw new ArgumentNullException(nameof(filterWeightParams));
            }

            // At least one of nominal or conventional must be given. Tolerance, uncertainty and
            // unit cannot drive a search on their own.
            if (filterWeightParams.NominalValue == null
                 && filterWeightParams.ConventionalValue == null)
            {
                throw new ArgumentException("Either nominal or conventional (or both) values is required");
            }

            // Passes every weight when no nominal value is requested; otherwise the nominal must
            // be AlmostEqual within NominalEpsilon.
            bool CheckNominal(decimal value)
            {
                return filterWeightParams.NominalValue == null ||
                    NumberExtensions.AlmostEqual(
                        value,
                        filterWeightParams.NominalValue.Value,
                        filterWeightParams.NominalEpsilon);
            }

            // When a conventional value is requested, a weight with no conventional value is
            // excluded.
            bool CheckConventional(decimal? conventional)
            {
                return filterWeightParams.ConventionalValue == null ||
                        conventional != null &&
                        NumberExtensions.AlmostEqual(
                            conventional.Value,
                            filterWeightParams.ConventionalValue.Value,
                            filterWeightParams.ConventionalEpsilon);
            }

            // Unlike the conventional check, a weight with no tolerance passes even when a
            // tolerance value is requested. The uncertainty check below follows the same rule.
            bool CheckTolerance(decimal? tolerance)
            {
                if (filterWeightParams.ToleranceValue == null)
                {
                    return true;
                }

                if (tolerance == null)
                {
                    return true;
                }

                return NumberExtensions.AlmostEqual(
                    tolerance ?? 0,
                    filterWeightParams.ToleranceValue.Value,
                    filterWeightParams.ToleranceEpsilon);
            }

            bool CheckUncertainty(decimal? uncertainty)
            {
                if (filterWeightParams.UncertaintyValue == null)
                {
                    return true;
                }

                if (uncertainty == null)
                {
                    return true;
                }

                return NumberExtensions.AlmostEqual(
                    uncertainty ?? 0,
                    filterWeightParams.UncertaintyValue.Value,
                    filterWeightParams.UncertaintyEpsilon);
            }

            // A weight is kept only if all four value checks pass and its unit equals the
            // requested unit. Example: a filter with only nominal 10 and a unit, applied to a
            // weight whose tolerance is null, is decided by the nominal and the unit alone.
            return Elements.Where(
                x => CheckNominal(x.Nominal) &&
                     CheckConventional(x.Conventional) &&
                     CheckTolerance(x.Tolerance) &&
                     CheckUncertainty(x.Uncertainty) &&
                     x.NominalUnitOfMeasure == filterWeightParams.Unit);
        }
    }
}
