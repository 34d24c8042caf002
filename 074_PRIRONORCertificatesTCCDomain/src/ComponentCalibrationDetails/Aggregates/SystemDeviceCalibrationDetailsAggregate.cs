/*
 * Builds a system device calibration aggregate from a candidate in the same steps as the
 * coulometer board variant. Validate runs first, then the raw component id is turned into a
 * ComponentId, then a new instance is mapped from the results. Any validation or id failure comes
 * back as an IValidationState instead of an aggregate. The private constructor keeps outside code
 * from building an instance with new.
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
    public sealed class SystemDeviceCalibrationDetailsAggregate : ComponentCalibrationDetailsAggregate
    {
        private SystemDeviceCalibrationDetailsAggregate() { }

        public static Result<SystemDeviceCalibrationDetailsAggregate, IValidationState> Create(SystemDeviceCalibrationDetailsCandidate candidate)
        {
            // Only Id and SoftwareVersion are set here, because this component type has no serial
            // number to check or store.
            return Validate(candidate)
                .Bind(_ => ComponentId.Create(candidate.ComponentId))
                .Map(id => new SystemDeviceCalibrationDetailsAggregate()
                {
                    Id = id,
                    SoftwareVersion = candidate.SoftwareVersion,
                });
        }

        public static new Result<Unit, IValidationState> Validate(SystemDeviceCalibrationDetailsCandidate candidate)
        {
            candidate.ThrowIfNull();

            // The software version is the only field checked, so a candidate with a valid version
            // always passes this step.
            return ValidationStateBuilder
                .Pure()
                .AppendErrors(candidate.SoftwareVersion.AutoRequireArgument().NotNullOrEmpty().Errors);
        }
    }
}
