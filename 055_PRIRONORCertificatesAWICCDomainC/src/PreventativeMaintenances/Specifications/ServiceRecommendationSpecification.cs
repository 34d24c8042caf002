/*
 * Checks a ServiceRecommendationCandidate by passing it to ServiceRecommendation.Validate; a null
 * candidate throws ArgumentNullException before validation runs.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Specifications {
  public class ServiceRecommendationSpecification : ISpecification<ServiceRecommendationCandidate> {
    public Result<Unit, IValidationState> IsSatisfiedBy(ServiceRecommendationCandidate candidate) {
      if (candidate == null) throw new ArgumentNullException(nameof(candidate));

      // AsUnit throws away the success payload, so a caller that needs the validated value has to
      // call ServiceRecommendation.Validate itself.
      return ServiceRecommendation.Validate(candidate).AsUnit();
    }
  }
}
