/*
 * Notification carrying a finished sensitivity test. Record equality compares the backing field,
 * so the class-typed DTO is compared by reference.
 */
using MediatR;

using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Sensitivity.Dto;

namespace PRIRONOR.Certificates.Shared.Application.Sensitivity.Events;

public record SensitivityTestFinishedEvent : IApplicationEvent, INotification
{
    private readonly SensitivityTestDto _test;
    public SensitivityTestDto Test { get => _test; init => _test = value; }
}
