/*
 * Defines the two verification outcomes, Right and Wrong, as an enum-like value object. Strings
 * are turned into instances by validating the name first and then looking up the matching value.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.MID.ValueObjects
{
    using System.Collections.Generic;
    using CSharpFunctionalExtensions;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

    public class VerificationsResult : EnumTypeValueObject<VerificationsResult>
    {
        private VerificationsResult() { }
        private VerificationsResult(string name) : base(name, null) { }
        public static readonly VerificationsResult Right = new VerificationsResult("Right");
        public static readonly VerificationsResult Wrong = new VerificationsResult("Wrong");

        public static CSharpFunctionalExtensions.Result<string, IValidationState> Validate(string value) => ValidateName(value);


        /// <summary>
        /// The lookup by name or display name runs only after Validate succeeds. A failed name
        /// comes back as the validation failure instead of an instance.
        /// </summary>
        public static CSharpFunctionalExtensions.Result<VerificationsResult, IValidationState> Create(string value) => Validate(value).Map(GetValueFromNameOrDisplayName);
        public static IEnumerable<VerificationsResult> VerificationsResults => GetAllEnumValues;
    }
}
