/*
 * Checks a SoftwareCandidate by delegating to Software.Validate and reducing the result to Unit or
 * an IValidationState failure.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Specifications {
  public class SoftwareSpecification : ISpecification<SoftwareCandidate> {
    public Result<Unit, IValidationState> IsSatisfiedBy(SoftwareCandidate candidate) {
      // Null is rejected by an exception, not through the returned Result.
      if (candidate == null) throw new ArgumentNullException(nameof(candidate));

      return Software.Validate(candidate).AsUnit();
    }
  }
}
