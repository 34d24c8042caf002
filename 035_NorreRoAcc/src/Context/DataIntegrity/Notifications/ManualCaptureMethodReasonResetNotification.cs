using MediatR;

// ReSharper disable once CheckNamespace
namespace NorreRo.Acc.Context.DataIntegrity.Notifications;

/// <summary>
/// The notification on resetting manual change reason for ACC certificate.
/// </summary>
public sealed record ManualCaptureMethodReasonResetNotification : INotification;
