using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects
{
    /// <summary>
    /// Outcome of a test or of one of its indications.
    /// </summary>
    public sealed class TestResult : EnumTypeValueObject<TestResult>
    {
        public static readonly TestResult Completed = new(nameof(Completed));
        public static readonly TestResult Passed = new(nameof(Passed));
        public static readonly TestResult Failed = new(nameof(Failed));
        public static readonly TestResult Warning = new(nameof(Warning));
        public static readonly TestResult NA = new(nameof(NA));
        public static readonly TestResult Skipped = new(nameof(Skipped));

        private TestResult()
        {
        }

        private TestResult(string name) : base(name)
        {
        }

        public static Result<TestResult, IValidationState> Create(string value) =>
            ValidateName(value).Map(GetValueFromNameOrDisplayName);
    }
}
