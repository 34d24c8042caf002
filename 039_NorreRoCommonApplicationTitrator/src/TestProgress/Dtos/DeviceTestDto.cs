/*
 * Describes one component's test progress: its state, stage, component type and run options, plus
 * a nullable finish date wrapped in Lockable.
 */
using System;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.Shared.Types;

namespace NorreRo.Common.Application.Titrators.TestProgress.Dtos;

public record DeviceTestDto(
    ComponentId ComponentId,
    TestState State,
    TestStage Stage,
    ComponentType ComponentType,
    TestRunOptions RunOptions,
    Lockable<DateTime?> FinishTestDate);
