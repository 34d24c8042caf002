/*
 * Application event that carries a test's id together with its new title after the title changes.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Application.Common.Events;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Events;

public record RepeatabilityTestTitleChangedEvent : IApplicationEvent
{
    public TestId TestId { get; init; }

    public string TestTitle { get; init; }
}
