using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.ValueObjects
{
    /// <summary>
    /// The answer to one performance verification question. A new checklist starts with every
    /// question not applicable, so nothing counts as checked until the technician answers it.
    /// </summary>
    public sealed class PerformanceVerificationAnswer : EnumTypeValueObject<PerformanceVerificationAnswer>
    {
        public static readonly PerformanceVerificationAnswer Pass = new(nameof(Pass), "Pass");
        public static readonly PerformanceVerificationAnswer PassButNeedsAttention = new(nameof(PassButNeedsAttention), "Pass But Needs Attention");
        public static readonly PerformanceVerificationAnswer Fail = new(nameof(Fail), "Fail");
        public static readonly PerformanceVerificationAnswer NotApplicable = new(nameof(NotApplicable), "Not Applicable");

        public static PerformanceVerificationAnswer DefaultAnswer => NotApplicable;

        /// <summary>The names of every answer, as the answer lists offer them.</summary>
        public static IReadOnlyCollection<string> DefaultAnswers => GetAll.Select(x => x.Name).ToArray();

        private PerformanceVerificationAnswer()
        {
        }

        private PerformanceVerificationAnswer(string name, string displayName) : base(name, displayName)
        {
        }

        public static Result<PerformanceVerificationAnswer, IValidationState> Create(string value) =>
            ValidateName(value).Map(GetValueFromNameOrDisplayName);
    }
}
