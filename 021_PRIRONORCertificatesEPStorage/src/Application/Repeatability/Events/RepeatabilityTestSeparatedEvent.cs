/*
 * MediatR notification pairing an OldTestId value with a repeatability test DTO; both are fixed
 * once initialization ends.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events
{
    public class RepeatabilityTestSeparatedEvent : INotification
    {
        public TestId OldTestId { get; init; }
        public RepeatabilityTestDto Test { get; init; }
    }
}
