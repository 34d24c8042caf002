/*
 * Wraps the repeatability indications of a test execution as a read-only collection.
 */
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Dto;

public sealed class TestExecutionDto
{
    public IReadOnlyCollection<StaticRepeatabilityIndicationDto> Indications { get; set; }
}
