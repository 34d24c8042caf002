/*
 * Defines the certificate stages as a flags value object with ids 0, 1, 2 and 4, and turns a stage
 * name into a stage through a validation result.
 */
namespace NorreRo.Common.Domain.Common.ValueObjects
{
    using CSharpFunctionalExtensions;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using Common.ValidationErrors.Errors;

    public sealed class CertificateStage : FlagsEnumValueObject<CertificateStage>
    {
        public CertificateStage(int id, string name) : base(id, name)
        {
        }

        /// <summary>
        /// Because BitwiseOr only returns ids listed in All, combining stages works only when the
        /// result is one of these four, e.g. Initial | AsFound = 0 | 1 = 1 gives AsFound.
        /// </summary>
        public static readonly CertificateStage Initial = new CertificateStage(0, "Initial");

        public static readonly CertificateStage AsFound = new CertificateStage(1, "AsFound");

        public static readonly CertificateStage AsLeft = new CertificateStage(2, "AsLeft");

        public static readonly CertificateStage Final = new CertificateStage(4, "Final");

        /// <summary>
        /// Validate runs first, so FromName(x).Value is reached only for a name already found.
        /// </summary>
        public static Result<CertificateStage, IValidationState> Create(string value) =>
            Validate(value).Map(x => FromName(x).Value);

        /// <summary>
        /// A null name throws ArgumentNullException at once, while an unknown name becomes a
        /// ValueNotSupported error for Name.
        /// </summary>
        public static Result<string, IValidationState> Validate(string value) =>
            ValidationStateBuilder.Pure(value ?? throw new System.ArgumentNullException(nameof(value)))
                .AppendErrorIf(FromName(value).HasNoValue, GeneralErrors.ValueNotSupported("Name"));
    }
}
