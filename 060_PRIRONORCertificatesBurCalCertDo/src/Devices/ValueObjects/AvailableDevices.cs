/*
 * Hands out the burette drive and titrator model lists and checks whether a component type is one
 * that may be chosen.
 */
using System.Linq;
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;

public static class AvailableDevices
{
    public static BuretteDriveModels BuretteDrive => new BuretteDriveModels();

    public static TitratorModels Titrator => new TitratorModels();

    /// <summary>
    /// Only Titrator and BuretteDrive are listed, so Validate rejects Burette with
    /// InvalidComponentType; this array, like the two model lists above, is built anew on every
    /// access.
    /// </summary>
    private static IReadOnlyCollection<ComponentType> AvailableComponentTypes => new[]
    {
        ComponentType.Titrator,
        ComponentType.BuretteDrive
    };

    public static Result<Unit, IValidationState> Validate(ComponentType componentType) =>
            ValidationStateBuilder.Pure()
                .AppendErrors(componentType
                    .AutoRequireArgument(nameof(componentType))
                    .Must(type => AvailableComponentTypes.Contains(type),
                        DeviceErrors.InvalidComponentType(componentType))
                    .Errors);
}
