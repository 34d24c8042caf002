/*
 * Builds a device aggregate whose model, asset number and manufacturer are entered by hand and may
 * be replaced later. Create validates only the component type and the key made from serial number
 * and component type. The three detail values are copied as given, and a missing EditableData
 * leaves all three empty. SetDetails overwrites all three at once.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;

public sealed class ManuallyEnteredDevice
    : BurCalCertAggregateRoot<DeviceKey>
{
    public const bool AreDetailsEditable = true;

    private ManuallyEnteredDevice() { }
    public DeviceSerialNumber SerialNumber => Id.SerialNumber;
    public ComponentType ComponentType
        => Id.ComponentType;
    public Maybe<string> Model { get; private set; }
    public Maybe<string> AssetNumber { get; private set; }
    public Maybe<string> Manufacturer { get; private set; }

    public static Result<ManuallyEnteredDevice, IValidationState> Create(DeviceCandidate candidate)
    {
        candidate.ThrowIfNull(nameof(candidate));

        return AvailableDevices.Validate(candidate.ComponentType)
                .Bind(_ => DeviceKey.Create(candidate.SerialNumber, candidate.ComponentType))
                .Map(id => new ManuallyEnteredDevice
                {
                    Id = id,
                    Model = candidate.EditableData?.Model,
                    AssetNumber = candidate.EditableData?.AssetNumber,
                    Manufacturer = candidate.EditableData?.Manufacturer,
                });
    }

    /// <summary>
    /// No checks run on the new values, so a null field clears that detail. All three fields are
    /// replaced together, never just some of them.
    /// </summary>
    public Result<Unit, IValidationState> SetDetails(DeviceEditableDetailsCandidate candidate)
    {
        candidate.ThrowIfNull(nameof(candidate));

        Model = candidate.Model;
        AssetNumber = candidate.AssetNumber;
        Manufacturer = candidate.Manufacturer;

        // After the null check this is the only outcome, so the call always reports success.
        return Pure();
    }
}
