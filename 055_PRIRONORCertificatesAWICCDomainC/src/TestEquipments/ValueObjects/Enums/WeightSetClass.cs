using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums
{
    /// <summary>
    /// Accuracy class of a weight set (OIML R111, ASTM E617, NIST).
    /// </summary>
    public sealed class WeightSetClass : EnumTypeValueObject<WeightSetClass>
    {
        public static readonly WeightSetClass E1 = new(nameof(E1));
        public static readonly WeightSetClass E2 = new(nameof(E2));
        public static readonly WeightSetClass F1 = new(nameof(F1));
        public static readonly WeightSetClass F2 = new(nameof(F2));
        public static readonly WeightSetClass M1 = new(nameof(M1));
        public static readonly WeightSetClass M2 = new(nameof(M2));
        public static readonly WeightSetClass M3 = new(nameof(M3));
        public static readonly WeightSetClass M1_2 = new(nameof(M1_2));
        public static readonly WeightSetClass M2_3 = new(nameof(M2_3));
        public static readonly WeightSetClass Astm0 = new(nameof(Astm0));
        public static readonly WeightSetClass Astm1 = new(nameof(Astm1));
        public static readonly WeightSetClass Astm2 = new(nameof(Astm2));
        public static readonly WeightSetClass Astm3 = new(nameof(Astm3));
        public static readonly WeightSetClass Astm4 = new(nameof(Astm4));
        public static readonly WeightSetClass Astm5 = new(nameof(Astm5));
        public static readonly WeightSetClass Astm6 = new(nameof(Astm6));
        public static readonly WeightSetClass Astm7 = new(nameof(Astm7));
        public static readonly WeightSetClass NistF = new(nameof(NistF));
        public static readonly WeightSetClass M3000 = new(nameof(M3000));
        public static readonly WeightSetClass M5000 = new(nameof(M5000));
        public static readonly WeightSetClass M6000 = new(nameof(M6000));
        public static readonly WeightSetClass Seuil = new(nameof(Seuil));

        private WeightSetClass()
        {
        }

        private WeightSetClass(string name, string displayName = null) : base(name, displayName)
        {
        }

        public static Result<WeightSetClass, IValidationState> Create(string value) =>
            ValidateName(value).Map(GetValueFromNameOrDisplayName);
    }
}
