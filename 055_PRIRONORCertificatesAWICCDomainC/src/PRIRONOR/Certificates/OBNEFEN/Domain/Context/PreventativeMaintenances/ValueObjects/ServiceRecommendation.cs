/*
 * Builds an immutable service recommendation from a candidate carrying three answers, or checks a
 * candidate's answers without building anything. Create wraps the candidate and chains each answer
 * type's own Create result onto it, so the object is built from the created answers only when the
 * chain succeeds. Validate chains the answer types' Validate methods instead and keeps the
 * candidate as its value. Equality compares the three answers in declaration order.
 */
using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.OBNEFEN.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.OBNEFEN.Domain.Context.PreventativeMaintenances.ValueObjects.PMAnswers;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.OBNEFEN.Domain.Context.PreventativeMaintenances.ValueObjects
{
    public class ServiceRecommendation : ValueObject
    {
        public PMListYesNoAnswer AllSpareParts { get; private set; }
        public PMListFrequencyAnswer RecommendedMaintenance { get; private set; }
        public PMListFrequencyAnswer RecommendedPerformance { get; private set; }

        /// <summary>
        /// Leaves all three answers null; populated instances come only from Create through the
        /// three-argument constructor.
        /// </summary>
        private ServiceRecommendation() { }

        /// <summary>
        /// Stores the answers without checking them, relying on Create to pass in only answers
        /// built by their own Create methods.
        /// </summary>
        private ServiceRecommendation(PMListYesNoAnswer allSpareParts,
                                      PMListFrequencyAnswer recommendedMaintenance,
                                      PMListFrequencyAnswer recommendedPerformance)
        {
            AllSpareParts = allSpareParts;
            RecommendedMaintenance = recommendedMaintenance;
            RecommendedPerformance = recommendedPerformance;
        }

        /// <summary>
        /// Flatten keeps the accumulated values as one flat tuple whose first item is the
        /// candidate, so Item2 to Item4 are the spare-parts, maintenance and performance answers in
        /// the order they are combined; reordering the Combine calls would hand the constructor the
        /// wrong answers.
        /// </summary>
        public static Result<ServiceRecommendation, IValidationState> Create(ServiceRecommendationCandidate candidate) =>
            ValidateForCreation(candidate)
                .Combine(PMListYesNoAnswer.Create(candidate.AllSpareParts), ValidationStateBuilder.Flatten)
                .Combine(PMListFrequencyAnswer.Create(candidate.RecommendedMaintenance), ValidationStateBuilder.Flatten)
                .Combine(PMListFrequencyAnswer.Create(candidate.RecommendedPerformance), ValidationStateBuilder.Flatten)
                .Map(x => new ServiceRecommendation(x.Item2, x.Item3, x.Item4));

        /// <summary>
        /// For validation during construction, wraps the input candidate.
        /// </summary>
        /// <param name="candidate">Candidate to validate</param>
        /// <returns>Single validation result containing the candidate</returns>
        public static Result<ServiceRecommendationCandidate, IValidationState> ValidateForCreation(ServiceRecommendationCandidate candidate) =>
            ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)));

        /// <summary>
        /// For validation of a supplied payload before construction
        /// </summary>
        /// <param name="candidate">Candidate to be validated</param>
        /// <returns>Single validation result containing the candidate, otherwise key-based validation messages for the caller to handle</returns>
        public static Result<ServiceRecommendationCandidate, IValidationState> Validate(ServiceRecommendationCandidate candidate) =>
            ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
            .Combine(PreventativeMaintenanceAnswer.Validate(candidate.AllSpareParts), ValidationStateBuilder.Fst)
            .Combine(PMListFrequencyAnswer.Validate(candidate.RecommendedMaintenance), ValidationStateBuilder.Fst)
            .Combine(PMListFrequencyAnswer.Validate(candidate.RecommendedPerformance), ValidationStateBuilder.Fst);

        /// <summary>
        /// Two recommendations are equal when all three answers match under the answer types' own
        /// equality.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return AllSpareParts;
            yield return RecommendedMaintenance;
            yield return RecommendedPerformance;
        }
    }
}
