using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects
{
    /// <summary>
    /// Short name of an AWICC test (the codes of the LMDC test types), under which a test's
    /// initial setup data is kept.
    /// </summary>
    public sealed class AwiccTestName : EnumTypeValueObject<AwiccTestName>
    {
        public static readonly AwiccTestName ABBA = new(nameof(ABBA));
        public static readonly AwiccTestName SECC = new(nameof(SECC));
        public static readonly AwiccTestName SREP = new(nameof(SREP));
        public static readonly AwiccTestName SEOI = new(nameof(SEOI));
        public static readonly AwiccTestName DREP = new(nameof(DREP));
        public static readonly AwiccTestName DECC = new(nameof(DECC));
        public static readonly AwiccTestName DRPR = new(nameof(DRPR));

        private AwiccTestName()
        {
        }

        private AwiccTestName(string name) : base(name)
        {
        }

        public static Result<AwiccTestName, IValidationState> Create(string value) =>
            ValidateName(value).Map(GetValueFromNameOrDisplayName);
    }
}
