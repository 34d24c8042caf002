/*
 * MediatR notification that identifies a deleted device by its id and component type.
 */
using MediatR;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

namespace NorreRo.TCC.Screens.SystemScreen.Events;

public record DeviceDeletedEvent(long DeviceId, ComponentType ComponentType) : INotification;
