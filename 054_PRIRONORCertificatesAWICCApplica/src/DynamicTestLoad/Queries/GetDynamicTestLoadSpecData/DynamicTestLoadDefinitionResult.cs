/*
 * Carries the answer to the spec data query: a capacity level, two optional flags held as
 * ValueOption, and the last test's date and time, either of which may be null.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadSpecData
{
    using CSharpFunctionalExtensions;
    using System;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
    using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ValueObjects;

    public record DynamicTestLoadDefinitionResult(
        DynamicTestLoadCapacityLevel CapacityLevel,
        ValueOption<bool> IsStackable,
        ValueOption<bool> PreloadWithLoadCell,
        DateOnly? LastTestDate,
        TimeOnly? LastTestTime);
}
