/*
 * Notification carrying a finished repeatability test's data, published through MediatR to its
 * handlers.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;


namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Events
{
    public record RepeatabilityTestFinishedEvent : IApplicationEvent,INotification
    {
        /// <summary>
        /// The default! placeholder only silences nullable warnings, so publishers must set Test in
        /// the initializer.
        /// </summary>
        public RepeatabilityTestDto Test { get; init; } = default!;
    }
}
