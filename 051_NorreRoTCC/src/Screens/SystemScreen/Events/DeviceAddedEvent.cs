/*
 * MediatR notification that carries only the component type of an added device.
 */
using MediatR;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

namespace NorreRo.TCC.Screens.SystemScreen.Events;

public record DeviceAddedEvent(ComponentType ComponentType) : INotification;
