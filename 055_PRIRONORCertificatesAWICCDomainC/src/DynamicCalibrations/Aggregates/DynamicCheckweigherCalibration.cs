using System;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicCalibrations.Aggregates
{
    /// <summary>
    /// A checkweigher's calibration passes when its repeatability test and, when one was run, both sides of its
    /// eccentricity test (standard deviation and systematic error) pass; it is not applicable while any is.
    /// </summary>
    public sealed class DynamicCheckweigherCalibration : DynamicCalibration
    {
        private DynamicCheckweigherCalibration()
        {
        }

        private DynamicCheckweigherCalibration(CertificateTestId id) : base(id)
        {
        }

        public static DynamicCheckweigherCalibration Create(CertificateTestId id) =>
            new(id ?? throw new ArgumentNullException(nameof(id)));

        public Result<Unit, IValidationState> CalculateCalibrationResult(DynamicRepeatabilityTestResult results,
            Maybe<DynamicEccentricityTest> ecc, IDynamicEccentricityResultsService service)
        {
            if (results == null) throw new ArgumentNullException(nameof(results));
            if (service == null) throw new ArgumentNullException(nameof(service));

            var all = new List<TestResult> { results.Result };
            if (ecc.HasValue && ecc.Value.Results != null)
            {
                var eccentricity = ecc.Value.Results;
                all.AddRange(new[]
                {
                    eccentricity.LeftStandardDeviationResult, eccentricity.LeftSystematicErrorResult,
                    eccentricity.RightStandardDeviationResult, eccentricity.RightSystematicErrorResult
                });
            }

            Result = service.CalculateCatchweigherSystematicErrorResult(all);
            return ValidationStateBuilder.Pure();
        }
    }
}
