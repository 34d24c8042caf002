/*
 * Names the kind of source an indication value comes from, with two shared instances:
 * StandardWeights and TestLoad.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.ValueObjects
{
    public sealed class IndicationValueType : EnumTypeValueObject<IndicationValueType>
    {
        private IndicationValueType(string name) : base(name)
        {
        }

        /// <summary>
        /// Validates the text first; only a valid name is then matched, by name or display name,
        /// through GetValueFromNameOrDisplayName.
        /// </summary>
        public static Result<IndicationValueType, IValidationState> Create(string valueType) =>
            ValidateName(valueType).Map(GetValueFromNameOrDisplayName);

        // Static members (flyweight instances)
        public static readonly IndicationValueType StandardWeights = new IndicationValueType(nameof(StandardWeights));
        public static readonly IndicationValueType TestLoad = new IndicationValueType(nameof(TestLoad));
    }
}
