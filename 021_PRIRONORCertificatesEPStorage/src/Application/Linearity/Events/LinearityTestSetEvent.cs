/*
 * Event carrying a complete linearity test as a DTO.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Linearity.Dto;

namespace PRIRONOR.Certificates.EP.Storage.Application.Linearity.Events;

public class LinearityTestSetEvent : INotification
{
    public LinearityTestDto Test { get; init; }
}
