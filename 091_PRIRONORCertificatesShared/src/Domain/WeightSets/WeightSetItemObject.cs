/*
 * Builds an immutable weight-set item from nominal, conventional, uncertainty and tolerance
 * inputs, and derives display values in units of measure. The Create overloads first run Validate
 * or ValidateInUoM and construct the object only when validation succeeds. The constructor
 * converts nominal and conventional with the nominal unit. It then asks the weight-details process
 * for a finer unit and expresses tolerance and uncertainty in that unit. Equality rests on the
 * input values, not on the derived ones.
 */
namespace PRIRONOR.Certificates.Shared.Domain.WeightSets
{
    using CSharpFunctionalExtensions;
    using PRIRONOR.Certificates.Common.Processes;
    using PRIRONOR.Certificates.Common.Utils;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
    using PRIRONOR.Certificates.Shared.Domain.General;
    using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
    using PRIRONOR.Certificates.Shared.Types;
    using PRIRONOR.TD.Contracts.Devices.Enums;
    using PRIRONOR.ValueMap.EnumConverting;

    using System;
    using System.Collections.Generic;

    using Unit = MediatR.Unit;

    /// <summary>
    /// Value object whose get-only properties are set once in private constructors, so instances
    /// come only from the Create methods.
    /// </summary>
    public class WeightSetItemObject : ValueObject
    {
        /// <summary>
        /// Computes every derived value. The order matters because the unit for tolerance and
        /// uncertainty is chosen from NominalInUoM, so that value is computed first.
        /// </summary>
        private WeightSetItemObject(
            IWeightUnitConversion unitConversion,
            IWeightDetailsProcess weightDetails,
            IEnumConverter<MassUnitOfMeasure> uomConverter,
            IPrecisionProvider precisionProvider,
            WeightId weightId,
            decimal nominal,
            MassUnitOfMeasure nominalUnitOfMeasure,
            decimal? conventional,
            decimal uncertainty,
            decimal tolerance,
            bool isWeightBasket,
            string? description = null)
        {
            WeightId = weightId;
            Nominal = nominal;
            NominalUnitOfMeasure = nominalUnitOfMeasure;
            Conventional = conventional;

            // Converts Nominal using Grams and the nominal unit, rounds to the provider's maximum
            // precision, then drops insignificant fractional digits; conventional, tolerance and
            // uncertainty go through the same three steps.
            var nominalInMg = unitConversion.Convert(Nominal, MassUnitOfMeasure.Grams, NominalUnitOfMeasure);

            NominalInUoM = nominalInMg
                .RoundToMaxPrecision(precisionProvider.WeightMaxPrecision)
                .FractionalTruncateInsignificantDigits();

            // Without a conventional value, ConventionalInUoM stays null.
            if (Conventional.HasValue)
            {
                var conventionalInMg = unitConversion.Convert(Conventional.Value, MassUnitOfMeasure.Grams, NominalUnitOfMeasure);

                ConventionalInUoM = conventionalInMg
                    .RoundToMaxPrecision(precisionProvider.WeightMaxPrecision)
                    .FractionalTruncateInsignificantDigits();
            }

            Uncertainty = uncertainty;
            // The nominal unit goes to the weight-details process as a string through
            // uomConverter, together with the rounded NominalInUoM as a double. The returned unit
            // string is converted back to the enum, and tolerance and uncertainty always share it.
            // It must be set before the two conversions below, which read it.
            ToleranceUnitOfMeasure = UncertaintyUnitOfMeasure = uomConverter.ConvertToEnum(weightDetails.GetOneUnitOfMeasureFiner(uomConverter.ConvertToString(NominalUnitOfMeasure), true, (double)NominalInUoM));

            Tolerance = tolerance;
            var toleranceInMg = unitConversion.Convert(Tolerance, MassUnitOfMeasure.Grams, ToleranceUnitOfMeasure);

            ToleranceInUoM = toleranceInMg
                .RoundToMaxPrecision(precisionProvider.WeightMaxPrecision)
                .FractionalTruncateInsignificantDigits();

            var uncertaintyInMg = unitConversion.Convert(Uncertainty, MassUnitOfMeasure.Grams, UncertaintyUnitOfMeasure);

            UncertaintyInUoM = uncertaintyInMg
                .RoundToMaxPrecision(precisionProvider.WeightMaxPrecision)
                .FractionalTruncateInsignificantDigits();

            IsWeightBasket = isWeightBasket;
            Description = description;
        }

        /// <summary>
        /// Runs the computing constructor first, then replaces NominalInUoM and ConventionalInUoM
        /// with supplied values when present. The tolerance and uncertainty unit was already chosen
        /// from the computed NominalInUoM, so a supplied nominalInUoM does not change it.
        /// </summary>
        private WeightSetItemObject(
            IWeightUnitConversion unitConversion,
            IWeightDetailsProcess weightDetails,
            IEnumConverter<MassUnitOfMeasure> uomConverter,
            IPrecisionProvider precisionProvider,
            WeightId weightId,
            decimal nominal,
            MassUnitOfMeasure nominalUnitOfMeasure,
            decimal? conventional,
            decimal uncertainty,
            decimal tolerance,
            bool isWeightBasket,
            string? description = null,
            decimal? nominalInUoM = null,
            decimal? conventionalInUoM = null)
            : this(unitConversion, weightDetails, uomConverter, precisionProvider, weightId, nominal, nominalUnitOfMeasure, conventional, uncertainty, tolerance, isWeightBasket, description)
        {
            if (nominalInUoM.HasValue)
            {
                NominalInUoM = nominalInUoM.Value;
            }

            if (conventionalInUoM.HasValue)
            {
                ConventionalInUoM = conventionalInUoM.Value;
            }
        }

        /// <summary>
        /// Validates the raw inputs and calls the constructor only on success, so the conversions
        /// and the unit lookup never run for invalid input; a failed validation state is passed
        /// through as the result.
        /// </summary>
        public static Result<WeightSetItemObject, IValidationState> Create(
            IWeightUnitConversion conversion,
            IWeightDetailsProcess weightDetails,
            IEnumConverter<MassUnitOfMeasure> uomConverter,
            IPrecisionProvider precisionProvider,
            WeightId weightId,
            decimal nominal,
            MassUnitOfMeasure nominalUnitOfMeasure,
            decimal? conventional,
            decimal uncertainty,
            decimal tolerance,
            bool isWeightBasket,
            string? description = null)
        {
            return Validate(weightId, nominal, nominalUnitOfMeasure, conventional, uncertainty, tolerance, isWeightBasket, description)
                .Map(
                    () => new WeightSetItemObject(
                        conversion,
                        weightDetails,
                        uomConverter,
                        precisionProvider,
                        weightId,
                        nominal,
                        nominalUnitOfMeasure,
                        conventional,
                        uncertainty,
                        tolerance,
                        isWeightBasket,
                        description));
        }

        /// <summary>
        /// Works like the other Create, but validates with ValidateInUoM and builds through the
        /// constructor that keeps the supplied nominalInUoM and conventionalInUoM instead of the
        /// computed ones.
        /// </summary>
        public static Result<WeightSetItemObject, IValidationState> Create(
            IWeightUnitConversion conversion,
            IWeightDetailsProcess weightDetails,
            IEnumConverter<MassUnitOfMeasure> uomConverter,
            IPrecisionProvider precisionProvider,
            WeightId weightId,
            decimal nominal,
            MassUnitOfMeasure nominalUnitOfMeasure,
            decimal nominalInUoM,
            decimal? conventional,
            decimal? conventionalInUoM,
            decimal uncertainty,
            decimal tolerance,
            bool isWeightBasket,
            string? description = null)
        {
            return ValidateInUoM(
                weightId,
                nominal,
                nominalUnitOfMeasure,
                nominalInUoM,
                conventional,
                conventionalInUoM,
                uncertainty,
                tolerance,
                isWeightBasket,
                description)
                .Map(
                    () => new WeightSetItemObject(
                        conversion,
                        weightDetails,
                        uomConverter,
                        precisionProvider,
                        weightId,
                        nominal,
                        nominalUnitOfMeasure,
                        conventional,
                        uncertainty,
                        tolerance,
                        isWeightBasket,
                        description,
                        nominalInUoM,
                        conventionalInUoM));
        }

        /// <summary>
        /// Appends errors from every check instead of stopping at the first: weightId must be
        /// non-null, nominal strictly positive, conventional absent or positive, and uncertainty
        /// and tolerance zero or more. For example, nominal 0 fails while tolerance 0 passes, and
        /// conventional -1 fails with the Cmv message.
        /// </summary>
        public static Result<Unit, IValidationState> Validate(
            WeightId? weightId,
            decimal nominal,
            MassUnitOfMeasure nominalUnitOfMeasure,
            decimal? conventional,
            decimal uncertainty,
            decimal tolerance,
            bool isWeightBasket,
            string? description = null)
        {
            return ValidationStateBuilder.Pure()
                .AppendErrors(weightId.AutoRequireArgument().NotNull().Errors)
                .AppendErrors(nominal.AutoRequireArgument().GreaterThan(decimal.Zero).Errors)
                .AppendErrors(conventional.AutoRequireArgument().Must(x => !x.HasValue || x > decimal.Zero, "Cmv must be greater than zero").Errors)
                .AppendErrors(uncertainty.AutoRequireArgument().GreaterOrEqualTo(decimal.Zero).Errors)
                .AppendErrors(tolerance.AutoRequireArgument().GreaterOrEqualTo(decimal.Zero).Errors);
        }

        /// <summary>
        /// Runs Validate and appends two more checks, nominalInUoM positive and conventionalInUoM
        /// absent or positive, so errors from both stages end up in one state.
        /// </summary>
        public static Result<Unit, IValidationState> ValidateInUoM(
            WeightId? weightId,
            decimal nominal,
            MassUnitOfMeasure nominalUnitOfMeasure,
            decimal nominalInUoM,
            decimal? conventional,
            decimal? conventionalInUoM,
            decimal uncertainty,
            decimal tolerance,
            bool isWeightBasket,
            string? description = null)
        {
            return Validate(weightId, nominal, nominalUnitOfMeasure, conventional, uncertainty, tolerance, isWeightBasket, description)
                .AppendErrors(nominalInUoM.AutoRequireArgument().GreaterThan(decimal.Zero).Errors)
                .AppendErrors(conventionalInUoM.AutoRequireArgument().Must(x => !x.HasValue || x > decimal.Zero, "Cmv in UoM must be greater than zero").Errors);
        }

        /// <summary>
        /// Only the inputs count; derived InUoM values and units are left out, so two items with
        /// equal inputs are equal even if one was created with different supplied nominalInUoM or
        /// conventionalInUoM.
        /// </summary>
        protected override IEnumerable<object?> GetEqualityComponents()
        {
            yield return WeightId;
            yield return Nominal;
            yield return NominalUnitOfMeasure;
            yield return Conventional;
            yield return Uncertainty;
            yield return Tolerance;
            yield return IsWeightBasket;
            yield return Description;
        }

        /// <summary>
        /// Nullable in type, but Create rejects a null weightId, so items built through Create
        /// always have one.
        /// </summary>
        public WeightId? WeightId { get; }

        public decimal Nominal { get; }

        public MassUnitOfMeasure NominalUnitOfMeasure { get; }

        public decimal NominalInUoM { get; }

        /// <summary>
        /// Null when Conventional is null, unless the second Create supplied conventionalInUoM.
        /// </summary>
        public decimal? ConventionalInUoM { get; }

        public decimal? Conventional { get; }

        public decimal Uncertainty { get; }

        /// <summary>
        /// Always the same unit as ToleranceUnitOfMeasure, namely the one returned by
        /// GetOneUnitOfMeasureFiner for the nominal unit.
        /// </summary>
        public MassUnitOfMeasure UncertaintyUnitOfMeasure { get; }

        public decimal UncertaintyInUoM { get; }

        public decimal Tolerance { get; }

        public MassUnitOfMeasure ToleranceUnitOfMeasure { get; }

        public decimal ToleranceInUoM { get; }

        public bool IsWeightBasket { get; }

        public string? Description { get; }
    }
}
