/*
 * Builds a coulometer board calibration aggregate from a candidate, but only once the candidate
 * passes validation. Create first runs Validate, which collects errors when the software version
 * or serial number is null or empty. Bind then turns the raw component id into a ComponentId, and
 * a failure there ends the chain. Map copies the checked values into a new instance. Because the
 * constructor is private and the properties are required init-only, outside code can't build an
 * instance with new and goes through Create.
 */
using CSharpFunctionalExtensions;
using EnumsNET;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Extensions;
using MediatR;
using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Candidates;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Aggregates
{
    public sealed class CoulometerBoardCalibrationDetailsAggregate : ComponentCalibrationDetailsAggregate
    {
        private CoulometerBoardCalibrationDetailsAggregate() { }

        public required string SerialNumber { get; init; }

        public static Result<CoulometerBoardCalibrationDetailsAggregate, IValidationState> Create(CoulometerBoardCalibrationDetailsCandidate candidate)
        {
            return Validate(candidate)
                .Bind(_ => ComponentId.Create(candidate.ComponentId))
                .Map(id => new CoulometerBoardCalibrationDetailsAggregate()
                {
                    Id = id,
                    SoftwareVersion = candidate.SoftwareVersion,
                    SerialNumber = candidate.SerialNumber
                });
        }

        public static new Result<Unit, IValidationState> Validate(CoulometerBoardCalibrationDetailsCandidate candidate)
        {
            candidate.ThrowIfNull();

            // Each field is checked on its own and its errors are appended, so a candidate missing
            // both values reports both problems rather than stopping at the first.
            return ValidationStateBuilder
                .Pure()
                .AppendErrors(candidate.SoftwareVersion.AutoRequireArgument().NotNullOrEmpty().Errors)
                .AppendErrors(candidate.SerialNumber.AutoRequireArgument().NotNullOrEmpty().Errors);
        }
    }
}
