/*
 * Defines a memberless MediatR notification that handlers receive when it is published.
 */
using MediatR;

namespace NorreRo.TCC.Workflow.Events;

/// <summary>
/// Having no members, any two instances compare equal.
/// </summary>
public record TccSubWorkflowCanceledEvent : INotification;
