using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects
{
    /// <summary>
    /// The preventative maintenance answers on the recommendations to the customer (care contract, spare part kits and user training from the care answers, the others yes or no; the maintenance frequency as entered); an answer not given stays empty.
    /// </summary>
    public sealed class Recommendations : ValueObject
    {
        private Recommendations()
        {
        }

        public RecommendationsAnswer CareContract { get; private set; }
        public RecommendationsAnswer SparePartKits { get; private set; }
        public RecommendationsAnswer UserTraining { get; private set; }
        public ServiceRecommendationAnswer SystemUpgrade { get; private set; }
        public ServiceRecommendationAnswer TestSamples { get; private set; }
        public ServiceRecommendationAnswer SpareWearParts { get; private set; }
        public string PreventativeMaintenance { get; private set; }
        public ServiceRecommendationAnswer SystemReplacement { get; private set; }
        public string Comments { get; private set; }
        public decimal? PhaseOutYear { get; private set; }

        public static Result<Recommendations, IValidationState> Create(RecommendationsCandidate candidate)
        {
            candidate ??= new RecommendationsCandidate();
            return Validate(candidate).Map(_ => new Recommendations
            {
                CareContract = PMAnswer.From(candidate.CareContract, RecommendationsAnswer.Create),
                SparePartKits = PMAnswer.From(candidate.SparePartKits, RecommendationsAnswer.Create),
                UserTraining = PMAnswer.From(candidate.UserTraining, RecommendationsAnswer.Create),
                SystemUpgrade = PMAnswer.From(candidate.SystemUpgrade, ServiceRecommendationAnswer.Create),
                TestSamples = PMAnswer.From(candidate.TestSamples, ServiceRecommendationAnswer.Create),
                SpareWearParts = PMAnswer.From(candidate.SpareWearParts, ServiceRecommendationAnswer.Create),
                PreventativeMaintenance = candidate.PreventativeMaintenance,
                SystemReplacement = PMAnswer.From(candidate.SystemReplacement, ServiceRecommendationAnswer.Create),
                Comments = candidate.Comments,
                PhaseOutYear = candidate.PhaseOutYear
            });
        }

        public static Result<Unit, IValidationState> Validate(RecommendationsCandidate candidate) =>
            ValidationStateBuilder.Pure()
                .AppendErrors(PMAnswer.Errors(candidate?.CareContract, RecommendationsAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.SparePartKits, RecommendationsAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.UserTraining, RecommendationsAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.SystemUpgrade, ServiceRecommendationAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.TestSamples, ServiceRecommendationAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.SpareWearParts, ServiceRecommendationAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.SystemReplacement, ServiceRecommendationAnswer.Create));

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return CareContract;
            yield return SparePartKits;
            yield return UserTraining;
            yield return SystemUpgrade;
            yield return TestSamples;
            yield return SpareWearParts;
            yield return PreventativeMaintenance;
            yield return SystemReplacement;
            yield return Comments;
            yield return PhaseOutYear;
        }
    }
}
