/*
 * Holds a certificate stage's belt conditions: inbound and outbound belt speeds, which are rounded
 * on the way in, and a text unit for speeds that can't be measured. The aggregate's id is its
 * CertificateStage. The stage factories build a blank instance through CreateDefault and then
 * overwrite its values, so every stored speed goes through GetRoundedBeltSpeed.
 * SetSpeedUnitsRelatedValues then clears whichever kind of speed data doesn't match the configured
 * unit type.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.ValidationErrors;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates
{
    public class ConditionEssence : DomainAggregateRoot<CertificateStage>
    {
        private const int _beltSpeedPrecision = 1;
        public const int NonMeasurableSpeedUnitMaxLength = 20;

        private ConditionEssence() { }

        /// <summary>
        /// Throws on a null candidate; otherwise copies its values, rounding both speeds, and uses
        /// the stage as the aggregate id.
        /// </summary>
        protected ConditionEssence(
            CertificateStage stage,
            ConditionCandidate candidate)
        {
            if (candidate == null)
                throw new ArgumentNullException(nameof(candidate));

            InboundBeltSpeed = GetRoundedBeltSpeed(candidate.InboundBeltSpeed);
            OutboundBeltSpeed = GetRoundedBeltSpeed(candidate.OutboundBeltSpeed);
            NonMeasurableSpeedUnit = candidate.NonMeasurableSpeedUnit;

            Id = stage;
        }

        public decimal? InboundBeltSpeed { get; private set; }
        public decimal? OutboundBeltSpeed { get; private set; }
        public string NonMeasurableSpeedUnit { get; private set; }

        /// <summary>
        /// An empty candidate has null speeds and a null unit, so the result carries only the stage
        /// id.
        /// </summary>
        public static ConditionEssence CreateDefault(CertificateStage stage) => new ConditionEssence(stage, new ConditionCandidate());

        public static ConditionEssence CreateForAsFound(
            decimal? inboundBeltSpeed,
            decimal? outboundBeltSpeed,
            string nonMeasurableSpeedUnit)
        {
            // Starts from the blank AsFound instance and overwrites all three values;
            // CreateForAsLeft does the same for AsLeft.
            var newConditions = CreateDefault(CertificateStage.AsFound);
            newConditions.InboundBeltSpeed = GetRoundedBeltSpeed(inboundBeltSpeed);
            newConditions.OutboundBeltSpeed = GetRoundedBeltSpeed(outboundBeltSpeed);
            newConditions.NonMeasurableSpeedUnit = nonMeasurableSpeedUnit;
            return newConditions;
        }

        public static ConditionEssence CreateForAsLeft(
            decimal? inboundBeltSpeed,
            decimal? outboundBeltSpeed,
            string nonMeasurableSpeedUnit)
        {
            var newConditions = CreateDefault(CertificateStage.AsLeft);
            newConditions.InboundBeltSpeed = GetRoundedBeltSpeed(inboundBeltSpeed);
            newConditions.OutboundBeltSpeed = GetRoundedBeltSpeed(outboundBeltSpeed);
            newConditions.NonMeasurableSpeedUnit = nonMeasurableSpeedUnit;
            return newConditions;
        }

        /// <summary>
        /// Null stays null, meaning no speed; a value is passed to Numeric with precision
        /// _beltSpeedPrecision (1), and its RoundedValue is kept.
        /// </summary>
        private static decimal? GetRoundedBeltSpeed(decimal? beltSpeed) => !beltSpeed.HasValue ? null : (decimal?)new Numeric(beltSpeed.Value, _beltSpeedPrecision).RoundedValue;

        /// <summary>
        /// The two conditions are complements: true resets both numeric speeds to null, and false
        /// resets the non-measurable unit text to null; no validation error is added here.
        /// </summary>
        public Result<Unit, IValidationState> SetSpeedUnitsRelatedValues(bool configuredNonNumericSpeedUnits)
            => ValidationStateBuilder.Pure()
                .TapIf(configuredNonNumericSpeedUnits, () =>
                {
                    InboundBeltSpeed = default;
                    OutboundBeltSpeed = default;
                })
                .TapIf(!configuredNonNumericSpeedUnits, () => NonMeasurableSpeedUnit = default);
    }
}
