/*
 * Yes, No and N/A service recommendation answers, held as shared static instances. Create checks
 * the string through the Validate delegate and, only on success, maps it to an instance with the
 * base class lookup. Otherwise it returns the validation failure.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects
{
    using Common;
    using CSharpFunctionalExtensions;
    using DDD.Core.Domain.Validation;
    using System;

    public class ServiceRecommendationAnswer : EnumTypeValueObject<ServiceRecommendationAnswer>
    {
        public static readonly ServiceRecommendationAnswer No = new ServiceRecommendationAnswer("No");
        public static readonly ServiceRecommendationAnswer Yes = new ServiceRecommendationAnswer("Yes");
        /// <summary>
        /// The stored string is "N/A", not the field name NA.
        /// </summary>
        public static readonly ServiceRecommendationAnswer NA = new ServiceRecommendationAnswer("N/A");

        private ServiceRecommendationAnswer() { }

        private ServiceRecommendationAnswer(string name) : base(name)
        {
        }

        public static Func<string, Result<string, IValidationState>> Validate => ValidateName;

        public static Result<ServiceRecommendationAnswer, IValidationState> Create(string value) =>
            Validate(value).Map(GetValueFromNameOrDisplayName);
    }
}
