/*
 * A closed set of preventative maintenance answers, each a shared static instance, with private
 * constructors so no other values can be made outside the class. Create runs the string through
 * Validate and, only when that succeeds, maps it to an instance with the base class lookup. A
 * failure passes through unchanged.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects
{
    using Common;
    using CSharpFunctionalExtensions;
    using DDD.Core.Domain.Validation;
    using System;

    public class PreventativeMaintenanceAnswer : EnumTypeValueObject<PreventativeMaintenanceAnswer>
    {
        public static readonly PreventativeMaintenanceAnswer Pass = new PreventativeMaintenanceAnswer("Pass");
        public static readonly PreventativeMaintenanceAnswer Fail = new PreventativeMaintenanceAnswer("Fail");
        /// <summary>
        /// The stored string is "N/A", not the field name NA.
        /// </summary>
        public static readonly PreventativeMaintenanceAnswer NA = new PreventativeMaintenanceAnswer("N/A");
        public static readonly PreventativeMaintenanceAnswer Adjusted = new PreventativeMaintenanceAnswer("Pass with Adjustments");

        private PreventativeMaintenanceAnswer() { }

        private PreventativeMaintenanceAnswer(string name) : base(name)
        {
        }

        public static Func<string, Result<string, IValidationState>> Validate => ValidateName;

        public static Result<PreventativeMaintenanceAnswer, IValidationState> Create(string value) =>
            Validate(value).Map(GetValueFromNameOrDisplayName);
    }
}
