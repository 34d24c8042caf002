using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums
{
    /// <summary>
    /// Accuracy class of a weight set (OIML R111, ASTM E617, NIST), named as the registry and 091's class converter
    /// name it ("ASTM 1", "M1-2"), the names the weight-set mappings hand in and read back.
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
        public static readonly WeightSetClass M1_2 = new("M1-2");
        public static readonly WeightSetClass M2_3 = new("M2-3");
        public static readonly WeightSetClass Astm0 = new("ASTM 0");
        public static readonly WeightSetClass Astm1 = new("ASTM 1");
        public static readonly WeightSetClass Astm2 = new("ASTM 2");
        public static readonly WeightSetClass Astm3 = new("ASTM 3");
        public static readonly WeightSetClass Astm4 = new("ASTM 4");
        public static readonly WeightSetClass Astm5 = new("ASTM 5");
        public static readonly WeightSetClass Astm6 = new("ASTM 6");
        public static readonly WeightSetClass Astm7 = new("ASTM 7");
        public static readonly WeightSetClass NistF = new("NIST-F");
        public static readonly WeightSetClass M3000 = new("M''3000");
        public static readonly WeightSetClass M5000 = new("M'5000");
        public static readonly WeightSetClass M6000 = new("M'6000");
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
