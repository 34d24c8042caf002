using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Specifications {
  /// <summary>
  /// Checks the electrical system section by delegating to ElectricalSystem.Validate, as the other sections' specifications do.
  /// </summary>
  public class ElectricalSystemSpecification : ISpecification<ElectricalSystemCandidate> {
    public Result<Unit, IValidationState> IsSatisfiedBy(ElectricalSystemCandidate candidate) {
      if (candidate == null) throw new ArgumentNullException(nameof(candidate));

      return ElectricalSystem.Validate(candidate);
    }
  }
}
