using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects
{
    /// <summary>
    /// The preventative maintenance answers on the service recommendation (yes or no answers); an answer not given stays empty.
    /// </summary>
    public sealed class ServiceRecommendation : ValueObject
    {
        private ServiceRecommendation()
        {
        }

        public ServiceRecommendationAnswer AllSpareParts { get; private set; }
        public ServiceRecommendationAnswer RecommendedMaintenance { get; private set; }
        public ServiceRecommendationAnswer RecommendedPerformance { get; private set; }

        public static Result<ServiceRecommendation, IValidationState> Create(ServiceRecommendationCandidate candidate)
        {
            candidate ??= new ServiceRecommendationCandidate();
            return Validate(candidate).Map(_ => new ServiceRecommendation
            {
                AllSpareParts = PMAnswer.From(candidate.AllSpareParts, ServiceRecommendationAnswer.Create),
                RecommendedMaintenance = PMAnswer.From(candidate.RecommendedMaintenance, ServiceRecommendationAnswer.Create),
                RecommendedPerformance = PMAnswer.From(candidate.RecommendedPerformance, ServiceRecommendationAnswer.Create)
            });
        }

        public static Result<Unit, IValidationState> Validate(ServiceRecommendationCandidate candidate) =>
            ValidationStateBuilder.Pure()
                .AppendErrors(PMAnswer.Errors(candidate?.AllSpareParts, ServiceRecommendationAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.RecommendedMaintenance, ServiceRecommendationAnswer.Create))
                .AppendErrors(PMAnswer.Errors(candidate?.RecommendedPerformance, ServiceRecommendationAnswer.Create));

        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return AllSpareParts;
            yield return RecommendedMaintenance;
            yield return RecommendedPerformance;
        }
    }
}
