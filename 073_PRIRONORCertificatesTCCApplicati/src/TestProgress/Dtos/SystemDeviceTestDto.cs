/*
 * Carries a device test's state, stage, component type, run options and lockable finish date, as
 * the base record does, plus the tested device's model name and serial number.
 */
using System;
using PRIRONOR.Certificates.Shared.Types;
using NorreRo.Common.Application.Titrators.TestProgress.Dtos;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

namespace PRIRONOR.Certificates.TCC.Application.TestProgress.Dtos
{
    public record SystemDeviceTestDto(
        ComponentId ComponentId,
        TestState State,
        TestStage Stage,     
        ComponentType ComponentType,
        TestRunOptions RunOptions,
        string ModelName,
        string SerialNumber,
        Lockable<DateTime?> FinishTestDate) : DeviceTestDto(ComponentId, State, Stage, ComponentType, RunOptions, FinishTestDate);
}
