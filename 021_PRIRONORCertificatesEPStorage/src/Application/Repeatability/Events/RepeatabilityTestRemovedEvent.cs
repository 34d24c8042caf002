/*
 * MediatR notification carrying one repeatability test DTO; its Test property stays settable after
 * construction.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;

namespace PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events
{
    public class RepeatabilityTestRemovedEvent : INotification
    {
        public RepeatabilityTestDto Test { get; set; }
    }
}
