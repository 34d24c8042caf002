/*
 * Notification announcing that a repeatability test was set on the external scale; it carries the
 * test as a DTO.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Events
{
    using Dtos.Tests.Static;
    using MediatR;

    public class ExternalScaleRepeatabilityTestSetEvent : INotification
    {
        public RepeatabilityTestDto RepeatabilityTest { get; set; }
    }
}
