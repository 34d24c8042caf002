/*
 * MediatR notification that carries a single sensitivity test DTO to the handlers subscribed to
 * it.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Sensitivity.Dto;

namespace PRIRONOR.Certificates.EP.Storage.Application.Sensitivity.Events
{
    public class SensitivityTestSetEvent : INotification
    {
        public SensitivityTestDto Test { get; init; }
    }
}
