/*
 * Signals that an eccentricity test finished, carrying the whole test as a dto rather than a point
 * id; Test stays null unless initialized.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;

public record EccentricityTestFinishedEvent : IApplicationEvent
{
    public EccentricityTestDto Test { get; init; }
}
