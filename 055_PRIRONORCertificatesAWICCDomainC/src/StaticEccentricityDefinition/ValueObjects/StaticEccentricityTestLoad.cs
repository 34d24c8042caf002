/*
 * A static-type test load is accepted only when its rounded value is above zero and at most the
 * largest range capacity, and when the shared AwiccTestLoad checks also pass. Create calls
 * Validate first and builds the instance only on success, keeping the unrounded RangedNumeric and
 * the used weight ids. Validate is internal, so other code can run the same checks without
 * building anything.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ValueObjects
{
    using Common.Candidates;
    using Common.ValueObjects;
    using CSharpFunctionalExtensions;
    using DDD.Core.Domain;
    using DDD.Core.Domain.Validation;
    using CertificatesInitialization.ValueObjects;
    using DDD.Core.Domain.Validation.Fluent;
    using MediatR;
    using Shared.Types;
    using System;
    using System.Collections.Generic;

    public sealed class StaticEccentricityTestLoad : AwiccTestLoad
    {
        /// <summary>
        /// This is an exclusive lower bound because GreaterThan is used: a rounded load of 0 yields
        /// TestLoadMinimumValue, while 0.01 passes.
        /// </summary>
        private static readonly decimal TestLoadMinimum = 0;

        private StaticEccentricityTestLoad(RangedNumeric value, IReadOnlyCollection<WeightId> usedWeightIds)
        : base(value, usedWeightIds, AwiccTestType.Static)
        { }

        public static Result<StaticEccentricityTestLoad, IValidationState> Create(
            AwiccTestLoadCandidate candidate,
            RangeList ranges,
            ISpecificationFactory specifications)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            return
                Validate(candidate, ranges, specifications)
                    .Map(() => new StaticEccentricityTestLoad(candidate.TestLoad.TestLoad, candidate.TestLoad.UsedWeights));
        }

        internal static Result<Unit, IValidationState> Validate(
            AwiccTestLoadCandidate candidate,
            RangeList ranges,
            ISpecificationFactory specifications)
        {
            // Validate can be called without Create, so it repeats the candidate check, and it is
            // the place where ranges is checked.
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));
            if (ranges == null) throw new ArgumentNullException(nameof(ranges));
            return
                ValidationStateBuilder.Pure()
                    .AppendErrors(ValidateValue(candidate.TestLoad.TestLoad.RoundedValue, ranges))
                    .Combine(AwiccTestLoad.Validate(candidate, specifications), ValidationStateBuilder.Fst);
        }

        private static IReadOnlyCollection<ValidationError> ValidateValue(decimal value, RangeList ranges)
        {
            // With a largest capacity of 500, a rounded value of 500 passes and 500.01 fails with
            // TestLoadMaximumValue.
            return value
                .RequireArgument("TestLoad")
                .GreaterThan(TestLoadMinimum, "TestLoadMinimumValue")
                .LessThanOrEqualTo(ranges.GetMaxCapacityRange().Capacity, "TestLoadMaximumValue")
                .Errors;
        }
    }
}
