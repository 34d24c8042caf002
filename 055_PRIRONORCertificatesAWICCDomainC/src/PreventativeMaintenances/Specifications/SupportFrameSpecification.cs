/*
 * Checks a SupportFrameCandidate with SupportFrame.Validate. Null throws ArgumentNullException,
 * and any other input yields Unit or an IValidationState failure.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Specifications {
  public class SupportFrameSpecification : ISpecification<SupportFrameCandidate> {
    public Result<Unit, IValidationState> IsSatisfiedBy(SupportFrameCandidate candidate) {
      if (candidate == null) throw new ArgumentNullException(nameof(candidate));

      // AsUnit discards whatever Validate builds on success.
      return SupportFrame.Validate(candidate).AsUnit();
    }
  }
}
