using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects
{
    /// <summary>
    /// Accuracy class of the automatic weighing instrument: the X classes (with their factor) for
    /// checkweighers, the Y classes for catchweighers, and the NIST classes.
    /// </summary>
    public sealed class AutomaticWeighingClass : EnumTypeValueObject<AutomaticWeighingClass>
    {
        public static readonly AutomaticWeighingClass XI_0_1 = new(nameof(XI_0_1));
        public static readonly AutomaticWeighingClass XI_0_2 = new(nameof(XI_0_2));
        public static readonly AutomaticWeighingClass XI_0_5 = new(nameof(XI_0_5));
        public static readonly AutomaticWeighingClass XII_0_2 = new(nameof(XII_0_2));
        public static readonly AutomaticWeighingClass XII_0_5 = new(nameof(XII_0_5));
        public static readonly AutomaticWeighingClass XIII_1 = new(nameof(XIII_1));
        public static readonly AutomaticWeighingClass XIIII_2 = new(nameof(XIIII_2));
        public static readonly AutomaticWeighingClass YI = new(nameof(YI));
        public static readonly AutomaticWeighingClass YII = new(nameof(YII));
        public static readonly AutomaticWeighingClass Ya = new(nameof(Ya));
        public static readonly AutomaticWeighingClass Yb = new(nameof(Yb));
        public static readonly AutomaticWeighingClass II = new(nameof(II));
        public static readonly AutomaticWeighingClass III = new(nameof(III));
        public static readonly AutomaticWeighingClass IIIs = new(nameof(IIIs));

        private AutomaticWeighingClass()
        {
        }

        private AutomaticWeighingClass(string name) : base(name)
        {
        }

        public static Result<AutomaticWeighingClass, IValidationState> Create(string value) =>
            ValidateName(value).Map(GetValueFromNameOrDisplayName);
    }
}
