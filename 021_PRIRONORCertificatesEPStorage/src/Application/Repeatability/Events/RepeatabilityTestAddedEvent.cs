/*
 * MediatR notification carrying one repeatability test DTO, which can be set only during
 * initialization.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;

namespace PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events
{
    public class RepeatabilityTestAddedEvent : INotification
    {
        public RepeatabilityTestDto Test { get; init; }
    }
}
