/*
 * Validates a RecommendationsCandidate by delegating to Recommendations.Validate and keeping only
 * the outcome.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Specifications {
  public class RecommendationsSpecification : ISpecification<RecommendationsCandidate> {
    public Result<Unit, IValidationState> IsSatisfiedBy(RecommendationsCandidate candidate) {
      // Null is treated as a caller error and throws; it does not become a validation failure.
      if (candidate == null) throw new ArgumentNullException(nameof(candidate));

      // AsUnit discards whatever Validate returns on success, leaving callers with Unit or the
      // IValidationState failure.
      return Recommendations.Validate(candidate).AsUnit();
    }
  }
}
