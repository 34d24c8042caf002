/*
 * Checks a WeighingComponentsCandidate by delegating to WeighingComponents.Validate and keeping
 * only the outcome.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Specifications {
  public class WeighingComponentsSpecification : ISpecification<WeighingComponentsCandidate> {
    public Result<Unit, IValidationState> IsSatisfiedBy(WeighingComponentsCandidate candidate) {
      // Throws on null so callers cannot mistake an absent section for a validation result.
      if (candidate == null) throw new ArgumentNullException(nameof(candidate));

      // AsUnit maps success to Unit and leaves failures as the IValidationState.
      return WeighingComponents.Validate(candidate).AsUnit();
    }
  }
}
