using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Specifications {
  /// <summary>
  /// Checks the pneumatics section by delegating to Pneumatics.Validate, as the other sections' specifications do.
  /// </summary>
  public class PneumaticsSpecification : ISpecification<PneumaticsCandidate> {
    public Result<Unit, IValidationState> IsSatisfiedBy(PneumaticsCandidate candidate) {
      if (candidate == null) throw new ArgumentNullException(nameof(candidate));

      return Pneumatics.Validate(candidate);
    }
  }
}
