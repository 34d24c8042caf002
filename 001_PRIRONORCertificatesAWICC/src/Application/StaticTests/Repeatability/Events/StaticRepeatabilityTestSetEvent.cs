/*
 * MediatR notification that carries a repeatability test object to the handlers subscribed to it.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Static;

namespace PRIRONOR.Certificates.AWICC.Application.StaticTests.Repeatability.Events
    {
    public class StaticRepeatabilityTestSetEvent : INotification
        {
        public RepeatabilityTestDto RepeatabilityTest { get; set; }
        }
    }
