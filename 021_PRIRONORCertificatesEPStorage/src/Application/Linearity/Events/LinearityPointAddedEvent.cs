/*
 * Event carrying the linearity test points to add to a stored certificate.
 */
using System.Collections.Generic;
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;

namespace PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events;

public class LinearityPointAddedEvent : INotification
{
    public IReadOnlyCollection<LinearityTestPointDto> Points { get; init; }
}
