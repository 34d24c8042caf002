/*
 * Value object that groups a mass, a speed and a length unit. Create parses the three strings
 * through each unit type's own Create, combines the results, and builds the instance only on
 * success. Validate runs the three unit validations without building anything. Equality compares
 * the three units.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects
{
    public class UnitsOfMeasure : ValueObject
    {
        public MassUnitOfMeasure MassUnitOfMeasure { get; init; } = null!;

        public SpeedUnitOfMeasure SpeedUnitOfMeasure { get; init; } = null!;

        public DimensionUnitOfMeasure LengthUnitOfMeasure { get; init; } = null!;

        /// <summary>
        /// Leaves all three units null until their init setters assign them.
        /// </summary>
        private UnitsOfMeasure()
        {
        }

        private UnitsOfMeasure(MassUnitOfMeasure massUnitOfMeasure,
            SpeedUnitOfMeasure speedUnitOfMeasure,
            DimensionUnitOfMeasure lengthUnitOfMeasure)
        {
            MassUnitOfMeasure = massUnitOfMeasure;
            SpeedUnitOfMeasure = speedUnitOfMeasure;
            LengthUnitOfMeasure = lengthUnitOfMeasure;
        }

        /// <summary>
        /// Takes the triple produced by the second Combine, which lets it be passed to Map as a
        /// method group.
        /// </summary>
        private static UnitsOfMeasure Create((MassUnitOfMeasure, SpeedUnitOfMeasure, DimensionUnitOfMeasure) input)
            => new(input.Item1, input.Item2, input.Item3);

        public static Result<UnitsOfMeasure, IValidationState> Create(
            string massUnitOfMeasure, string speedUnitOfMeasure, string lengthUnitOfMeasure)
        {
            // Mass and speed are paired first, then the pair is extended with length into a
            // triple.
            return ValidationStateBuilder
                .Combine(MassUnitOfMeasure.Create(massUnitOfMeasure),
                    SpeedUnitOfMeasure.Create(speedUnitOfMeasure),
                    (mass, speed) => (mass, speed))
                .Combine(DimensionUnitOfMeasure.Create(lengthUnitOfMeasure),
                    (fst, length) => (fst.mass, fst.speed, length))
                .Map(Create);
        }

        public static Result<Unit, IValidationState> Validate(
            string massUnitOfMeasure, string speedUnitOfMeasure, string lengthUnitOfMeasure)
        {
            // Pure starts from success, and Ignore discards each successful value, so the result
            // is only Unit or the validation state.
            return ValidationStateBuilder.Pure()
                .Combine(MassUnitOfMeasure.Validate(massUnitOfMeasure), ValidationStateBuilder.Ignore)
                .Combine(SpeedUnitOfMeasure.Validate(speedUnitOfMeasure), ValidationStateBuilder.Ignore)
                .Combine(DimensionUnitOfMeasure.Validate(lengthUnitOfMeasure),
                    ValidationStateBuilder.Ignore);
        }

        /// <summary>
        /// Two instances are equal when their mass, speed and length units are equal, in that
        /// order.
        /// </summary>
        protected override IEnumerable<object?> GetEqualityComponents()
        {
            yield return MassUnitOfMeasure;
            yield return SpeedUnitOfMeasure;
            yield return LengthUnitOfMeasure;
        }
    }
}
