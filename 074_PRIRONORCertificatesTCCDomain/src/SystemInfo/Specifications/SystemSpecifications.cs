/*
 * Validates two kinds of candidate: a single secondary device, by model name and component type,
 * and a whole system, by its lists of burette drive and dSens ids. Each IsSatisfiedBy starts from
 * an empty validation state and appends errors from separate checks, so one result gathers every
 * failure instead of stopping at the first. Limits come from the system model constants, and
 * allowed types come from TccSecondaryDevices.
 */
using System.Linq;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Candidates;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.ValueObjects.System;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.TCC.Domain.SystemInfo.Specifications;

public class SystemSpecifications : ISpecification<SystemDeviceCandidate>, ISpecification<CreateSystemCandidate>
{
    public Result<Unit, IValidationState> IsSatisfiedBy(SystemDeviceCandidate candidate)
    {
        // A null candidate throws rather than becoming a validation error.
        candidate.ThrowIfNull( nameof(candidate) );

        // The model name must be non-null and non-empty. The type must be in
        // SelectableSystemComponentTypes, so a Titrator candidate fails with
        // InvalidComponentTypeCode.
        return ValidationStateBuilder.Pure()
            .AppendErrors( candidate.ModelName.AutoRequireArgument().NotNullOrEmpty().Errors )
            .AppendErrors(
                candidate.ComponentType.AutoRequireArgument()
                    .In(
                        DeviceErrors.InvalidComponentTypeCode,
                        TccSecondaryDevices.SelectableSystemComponentTypes.ToArray()
                    )
                    .Errors
            )
            ;
    }

    public Result<Unit, IValidationState> IsSatisfiedBy(CreateSystemCandidate candidate)
    {
        candidate.ThrowIfNull( nameof(candidate) );

        // A null list gets a NotNull error, and the guarded checks that would use it are skipped.
        // Burette drives are capped at 1 and dSenses at 2. For example, 2 drives and 3 dSenses
        // yield both limit errors. The union of both lists must hold at least one id: [] and []
        // fail with AtLeastOneDeviceIsRequiredCode, while [5] and [] pass.
        return ValidationStateBuilder.Pure()
            .AppendErrors(
                candidate.BuretteDrives
                    .AutoRequireArgument()
                    .NotNull()
                    .Errors
            )
            .AppendErrors(
                candidate.DSenses
                    .AutoRequireArgument()
                    .NotNull()
                    .Errors
            )
            .AppendErrorsIf(
                candidate.BuretteDrives is not null, 
                _ => candidate.BuretteDrives.AutoRequireArgument()
                    .MustHaveUpToElements<IReadOnlyCollection<DeviceId>, DeviceId>(
                        limit: BuretteDriveSystemModel.Limit,
                        errorCode: DeviceErrors.BuretteDriveLimitCode
                    )
                    .Errors
            )
            .AppendErrorsIf(
                candidate.DSenses is not null, 
                _ => candidate.DSenses.AutoRequireArgument()
                    .MustHaveUpToElements<IReadOnlyCollection<DeviceId>, DeviceId>(
                        limit: DSensSystemModel.Limit,
                        errorCode: DeviceErrors.DSensLimitCode
                    )
                    .Errors
            )
            .AppendErrorsIf(
                candidate.DSenses is not null
                && candidate.BuretteDrives is not null, 
                _ => candidate.BuretteDrives.Union( candidate.DSenses ).AutoRequireArgument()
                        .MustHaveAtLeastElements<IEnumerable<DeviceId>, DeviceId>(
                            limit: 1,
                            errorCode: DeviceErrors.AtLeastOneDeviceIsRequiredCode
                        )
                        .Errors
            )
            ;
    }
}
