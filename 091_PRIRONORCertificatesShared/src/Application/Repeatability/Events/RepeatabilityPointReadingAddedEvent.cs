/*
 * Application event carrying the whole added reading as a DTO, rather than only a point id and
 * value.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;


namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Events
{
    public record RepeatabilityPointReadingAddedEvent : IApplicationEvent
    {
        public RepeatabilityTestReadingDto Reading { get; init; }
    }
}
