/*
 * A closed set of recommendation answers, from the care levels to All Contracts and No, held as
 * shared static instances with private constructors. Create follows one route: Validate, a static
 * property that hands out ValidateName as a delegate, checks the string. Map then turns a success
 * into an instance through the base lookup and leaves a failure untouched.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects
{
    using Common;
    using CSharpFunctionalExtensions;
    using DDD.Core.Domain.Validation;
    using System;

    public class RecommendationsAnswer : EnumTypeValueObject<RecommendationsAnswer>
    {
        public static readonly RecommendationsAnswer BasicCare = new RecommendationsAnswer("Basic care");
        public static readonly RecommendationsAnswer StandardCare = new RecommendationsAnswer("Standard care");
        public static readonly RecommendationsAnswer ComprehensiveCare = new RecommendationsAnswer("Comprehensive care");
        public static readonly RecommendationsAnswer AllContracts = new RecommendationsAnswer("All Contracts");
        public static readonly RecommendationsAnswer No = new RecommendationsAnswer("No");

        private RecommendationsAnswer() { }

        private RecommendationsAnswer(string name) : base(name)
        {
        }

        public static Func<string, Result<string, IValidationState>> Validate => ValidateName;

        public static Result<RecommendationsAnswer, IValidationState> Create(string value) =>
            Validate(value).Map(GetValueFromNameOrDisplayName);
    }
}
