/*
 * Validates a SafetyCandidate through Safety.Validate, throwing ArgumentNullException for a null
 * candidate instead of returning a failure.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Specifications {
  public class SafetySpecification : ISpecification<SafetyCandidate> {
    public Result<Unit, IValidationState> IsSatisfiedBy(SafetyCandidate candidate) {
      if (candidate == null) throw new ArgumentNullException(nameof(candidate));

      // Only success or the IValidationState failure reaches the caller, because AsUnit drops the
      // success value.
      return Safety.Validate(candidate).AsUnit();
    }
  }
}
