/*
 * MediatR notification carrying a certificate stage, a count of available slots and a read-only
 * collection of repeatability test lookup DTOs, all set only during object initialization.
 */
using System.Collections.Generic;
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Storage.Application.Repeatability.Events
{
    public class RepeatabilityTestsGroupChangedEvent : INotification
    {
        public CertificateStage Stage { get; init; }
        public int AvailableSlots { get; init; }
        public IReadOnlyCollection<RepeatabilityTestLookupDto> CurrentTests { get; init; }
    }
}
