using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Specifications {
  /// <summary>
  /// Checks the covers and guards section by delegating to CoversGuards.Validate, as the other sections' specifications do.
  /// </summary>
  public class CoversGuardsSpecification : ISpecification<CoversGuardsCandidate> {
    public Result<Unit, IValidationState> IsSatisfiedBy(CoversGuardsCandidate candidate) {
      if (candidate == null) throw new ArgumentNullException(nameof(candidate));

      return CoversGuards.Validate(candidate);
    }
  }
}
