/*
 * Builds a device aggregate whose details cannot be edited, from a device candidate and a
 * specification factory. Create first checks that the component type is available and derives the
 * key from serial number and component type. The numeric device id, the details and the optional
 * location are then each created, and every Combine call uses Flatten to merge failed validation
 * states into one. The aggregate is built only when all four results succeed. Serial number and
 * component type are read through the key rather than stored separately.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using NorreRo.Common.Domain.Titrators.Devices.Candidates;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;

public sealed class DsmDevice
    : BurCalCertAggregateRoot<DeviceKey>
{
    /// <summary>
    /// Matches the properties below, which have only init accessors and so cannot change after
    /// Create.
    /// </summary>
    public const bool AreDetailsEditable = false;

    private DsmDevice() { }
    public DeviceSerialNumber SerialNumber => Id.SerialNumber;
    public ComponentType ComponentType
        => Id.ComponentType;
    public required DeviceId DsmId { get; init; }
    public required Maybe<string> SoftwareVersion { get; init; }
    public required DeviceEditableDetails Details { get; init; }
    public required Maybe<DeviceLocationInfo> Location { get; init; }

    public static Result<DsmDevice, IValidationState> Create(DeviceCandidate candidate, ISpecificationFactory specificationFactory)
    {
        candidate.ThrowIfNull(nameof(candidate));

        return
            AvailableDevices.Validate(candidate.ComponentType)
                .Bind(_ => DeviceKey.Create(candidate.SerialNumber, candidate.ComponentType))
                .Combine(DeviceId.Create((int)candidate.DeviceId.Value), ValidationStateBuilder.Flatten)
                .Combine(DeviceEditableDetails.Create(candidate.EditableData, candidate.SerialNumber, candidate.ComponentType), ValidationStateBuilder.Flatten)
                .Combine(CreateOptionalLocation(candidate.Location, specificationFactory), ValidationStateBuilder.Flatten)
                .Map((id, dsmId, details, location) => new DsmDevice
                {
                    Id = id,
                    DsmId = dsmId,
                    SoftwareVersion = candidate.SoftwareVersion,
                    Details = details,
                    Location = location,
                });
    }

    /// <summary>
    /// A missing location is valid and yields None. A location that is present but invalid makes
    /// the whole Create fail.
    /// </summary>
    private static Result<Maybe<DeviceLocationInfo>, IValidationState> CreateOptionalLocation(
            DeviceLocationCandidate? candidate, ISpecificationFactory specificationFactory)
        => candidate is not null
            ? DeviceLocationInfo.Create(candidate, specificationFactory).Map(location => Maybe<DeviceLocationInfo>.From(location))
            : Maybe<DeviceLocationInfo>.None;
}
