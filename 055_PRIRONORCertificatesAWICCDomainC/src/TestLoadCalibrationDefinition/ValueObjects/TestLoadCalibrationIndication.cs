/*
 * Represents one indication of a package calibration test, pairing the audited indication from the
 * base class with its value type. Indications are built either directly from known values without
 * validation, or from a candidate with validation. Later changes go through SetNominalWeight,
 * which records a domain event whether the value is accepted or rejected, or through
 * SetLMDCIndication, which records none.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValidationErrors;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects
{
    public sealed  class TestLoadCalibrationIndication : AwiccAuditedIndication
    {
        /// <summary>
        /// Fixed for every instance; marks the indication as belonging to the package calibration
        /// test.
        /// </summary>
        public override AwiccTestType TestType => AwiccTestType.PackageCalibration;
        public IndicationValueType ValueType { get;}

        private TestLoadCalibrationIndication(IndicationValueType valueType,
                                             AwiccIndication indication) : base(indication)
        {
            // A null value type throws here rather than yielding a validation error.
            ValueType = valueType ?? throw new ArgumentNullException(nameof(valueType));
        }
        /// <summary>
        /// Builds without any validation, so callers inside the assembly must pass values that are
        /// already valid. Only a null value type is rejected, and that is done by the constructor.
        /// </summary>
        internal static TestLoadCalibrationIndication Create(IndicationId id,
                                          IndicationValueType valueType,
                                          decimal value,
                                          int position) => new TestLoadCalibrationIndication(valueType,
                                                                                  AwiccIndication.Create(id, value, position));


        internal static Result<TestLoadCalibrationIndication, IValidationState> Create(IndicationId id,
                                                 TestLoadCalibrationIndicationCandidate candidate)
        {
            // Both parts are always created before Combine merges them, with Flatten used on the
            // failures. A null candidate is passed on as a null value type instead of throwing
            // here. The indication is constructed only when both parts succeed.
            return ValidationStateBuilder.Combine(IndicationValueType.Create(candidate?.ValueType),
                AwiccIndication.Create(id, candidate),
                ValidationStateBuilder.Flatten)
                .Map(x => (x.Item1, x.Item2))
                .Map(x => new TestLoadCalibrationIndication(x.Item1, x.Item2));
        }




        /// <summary>
        /// Set Nominal weight and float value to safe audited indication to be recreated
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal Result<MediatR.Unit, IValidationState> SetNominalWeight(RangedNumeric value)
        {
            // An event is raised on either outcome. On success it carries the indication's Value
            // after the set and an empty error collection. On failure it carries the rejected
            // value and the errors as a collection, so listeners also learn about refused entries.
            // The original result is returned unchanged.
            return SetValue(value)
                  .Tap(result => AddDomainEvent(new NominalValueIndicationValueChanged(Id.Id, Value, ValidationErrorCollection.Empty)))
                  .TapError(err => AddDomainEvent(new NominalValueIndicationValueChanged(Id.Id, value, err.ToErrors())));
        }

        /// <summary>
        /// Set TAk float value to safe audited indication to be recreated
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal Result<MediatR.Unit, IValidationState> SetLMDCIndication(decimal value)
        {
            // The decimal is converted with NumericFromDecimal and stored through
            // UnauditedSetValue. Unlike SetNominalWeight, no domain event is raised here.
            return UnauditedSetValue(AwiccIndication.NumericFromDecimal(value), true);
        }
    }

    /// <summary>
    /// Raised by SetNominalWeight; an empty Errors collection means the value was accepted.
    /// </summary>
    public record NominalValueIndicationValueChanged(Guid IndicationId,
                                          RangedNumeric Value,
                                          ValidationErrorCollection Errors) : DomainEvent;
}
