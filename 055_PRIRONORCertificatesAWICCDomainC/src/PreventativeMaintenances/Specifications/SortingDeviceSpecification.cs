/*
 * Checks a SortingDeviceCandidate through SortingDevice.Validate, exposing only whether it passed.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Specifications {
  public class SortingDeviceSpecification : ISpecification<SortingDeviceCandidate> {
    public Result<Unit, IValidationState> IsSatisfiedBy(SortingDeviceCandidate candidate) {
      // A null candidate throws immediately rather than producing a failed Result.
      if (candidate == null) throw new ArgumentNullException(nameof(candidate));

      // AsUnit swaps the success value for Unit, while any IValidationState failure passes
      // through.
      return SortingDevice.Validate(candidate).AsUnit();
    }
  }
}
