/*
 * Identifies a device by its validated serial number and component type; two keys are equal when
 * both parts match, and keys order by serial number first.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;

public sealed class DeviceKey : ValueObject, System.IComparable<DeviceKey>
{
    private DeviceKey()
    {
    }

    public required DeviceSerialNumber SerialNumber { get; init; }

    public required ComponentType ComponentType { get; init; }

    public static Result<DeviceKey, IValidationState> Create(string serialNumber, ComponentType componentType) =>
        DeviceSerialNumber.Create(serialNumber)
            .Map(
                sn => new DeviceKey
                {
                    SerialNumber = sn,
                    ComponentType = componentType
                });

    /// <summary>
    /// A null other sorts before this key. Serial numbers compare ordinally, so 'B1' sorts before
    /// 'a1' because uppercase code points are lower; only equal serials fall back to comparing the
    /// component type enum.
    /// </summary>
    public int CompareTo(DeviceKey other) =>
        other is null ? 1
        : string.CompareOrdinal(SerialNumber.Value, other.SerialNumber.Value) is var bySerial and not 0 ? bySerial
        : ComponentType.CompareTo(other.ComponentType);

    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return SerialNumber;
        yield return ComponentType;
    }
}
