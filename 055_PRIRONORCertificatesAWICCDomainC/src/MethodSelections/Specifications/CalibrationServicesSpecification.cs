using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Specifications
{
    /// <summary>
    /// Checks the calibration services chosen on the method selection screen (the dynamic
    /// calibration is required); the calibration services validator runs it.
    /// </summary>
    public sealed class CalibrationServicesSpecification : ISpecification<CalibrationServicesCandidate>
    {
        public Result<Unit, IValidationState> IsSatisfiedBy(CalibrationServicesCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return CalibrationServices.Create(CalibrationServicesEssence.Create(candidate)).AsUnit();
        }
    }
}
