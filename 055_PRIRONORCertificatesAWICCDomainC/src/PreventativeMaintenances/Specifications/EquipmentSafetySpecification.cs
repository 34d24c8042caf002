using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Specifications {
  /// <summary>
  /// Checks the equipment safety section by delegating to EquipmentSafety.Validate, as the other sections' specifications do.
  /// </summary>
  public class EquipmentSafetySpecification : ISpecification<EquipmentSafetyCandidate> {
    public Result<Unit, IValidationState> IsSatisfiedBy(EquipmentSafetyCandidate candidate) {
      if (candidate == null) throw new ArgumentNullException(nameof(candidate));

      return EquipmentSafety.Validate(candidate);
    }
  }
}
