/*
 * Validates a candidate's device list and wraps it in an aggregate. Create runs Validate first and
 * builds the aggregate only on success. Validate checks that the list is present, then counts
 * device component types.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;

using System.Collections.ObjectModel;
using System.Linq;
using Abstractions;
using Candidates;
using CSharpFunctionalExtensions;
using DDD.Core.Domain.Validation;
using DDD.Core.Domain.Validation.Fluent;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using ReadModels;
using Shared.Types;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using Unit = MediatR.Unit;

public sealed class DevicesInformationAggregate : BurCalCertAggregateRoot<CertificateId>
{
    private DevicesInformationAggregate(ReadOnlyCollection<DeviceReadModel> devices)
    {
        Devices = devices.ThrowIfNull();
    }

    public ReadOnlyCollection<DeviceReadModel> Devices { get; }

    public static Result<DevicesInformationAggregate, IValidationState> Create(RequiredDevicesCountCandidate candidate)
    {
        // Map runs only after Validate succeeds, so the aggregate is never built from a candidate
        // that failed validation.
        return Validate(candidate).Map(_ => new DevicesInformationAggregate(candidate.Devices!));
    }

    public static Result<Unit, IValidationState> Validate(RequiredDevicesCountCandidate candidate)
    {
        candidate.ThrowIfNull();

        // The component-type counting runs only when Devices is non-null, which keeps the inner
        // Validate away from a null list.
        return ValidationStateBuilder.Pure()
                                       .AppendErrors(candidate.Devices.AutoRequireArgument().NotNull().Errors)
                                       .CheckIf(candidate.Devices != null, _ => Validate(candidate.Devices!));
    }
    internal static Result<Unit, IValidationState> Validate(ReadOnlyCollection<DeviceReadModel> devices)
    {
        devices.ThrowIfNull();

        // Exactly one titrator and exactly one burette drive are required, and other component
        // types are ignored. For example, two titrators and no burette drive append both
        // TitratorIsRequired and BuretteDriveIsRequired.
        var numberOfTitrators = devices.Count(g => g.ComponentType == ComponentType.Titrator);
        var numberOfBuretteDrive = devices.Count(g => g.ComponentType == ComponentType.BuretteDrive);

        return ValidationStateBuilder.Pure()
                                       .AppendErrorIf(numberOfTitrators != 1, DeviceErrors.TitratorIsRequired())
                                       .AppendErrorIf(numberOfBuretteDrive != 1, DeviceErrors.BuretteDriveIsRequired());

    }
}
