/*
 * Holds one shared instance of each secondary device model and maps a component type to it. Any
 * type other than burette drive or dSens, such as Titrator, gets a validation failure instead.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Devices.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.ValueObjects.System;

namespace PRIRONOR.Certificates.TCC.Domain.SystemInfo.ValueObjects;

public static class TccSecondaryDevices
{
    public static readonly BuretteDriveSystemModel BuretteDrive = new();
    public static readonly DSensSystemModel DSens = new();

    /// <summary>
    /// Each access builds a new list, so changing one copy cannot affect the selectable set seen
    /// elsewhere.
    /// </summary>
    public static IReadOnlyCollection<ComponentType> SelectableSystemComponentTypes => new List<ComponentType>
    {
        ComponentType.BuretteDrive,
        ComponentType.DSens,
    };

    public static Result<SystemDeviceBase, IValidationState> Create(ComponentType componentType)
    {
        switch( componentType )
        {
            case ComponentType.BuretteDrive:
                return BuretteDrive;

            case ComponentType.DSens:
                return DSens;

            // Starts from an empty failed state and adds InvalidComponentType carrying the
            // rejected type.
            default:
                return ValidationStateBuilder.AppendError<SystemDeviceBase>(
                    ValidationStateBuilder.Zero<SystemDeviceBase>(),
                    DeviceErrors.InvalidComponentType( componentType )
                );
        }
    }
}
