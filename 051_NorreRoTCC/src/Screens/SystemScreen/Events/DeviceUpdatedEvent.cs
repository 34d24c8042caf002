/*
 * MediatR notification that pairs a device's previous and new ids with its component type.
 */
using MediatR;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

namespace NorreRo.TCC.Screens.SystemScreen.Events;

public record DeviceUpdatedEvent(long PrevDeviceId, long NewDeviceId, ComponentType ComponentType) : INotification;
