/*
 * Checks a SensorsAlarmsCandidate via SensorsAlarms.Validate and returns only pass or fail.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Specifications {
  public class SensorsAlarmsSpecification : ISpecification<SensorsAlarmsCandidate> {
    public Result<Unit, IValidationState> IsSatisfiedBy(SensorsAlarmsCandidate candidate) {
      // Throws for null so that an absent section never reads as an ordinary validation failure.
      if (candidate == null) throw new ArgumentNullException(nameof(candidate));

      // AsUnit replaces the success value with Unit; failures keep their IValidationState.
      return SensorsAlarms.Validate(candidate).AsUnit();
    }
  }
}
