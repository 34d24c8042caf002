using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

namespace NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

/// <summary>
/// Value equality: ids match only when all three parts match.
/// </summary>
public record DeviceTestId (
    ComponentId ComponentId,
    TestStage Stage,
    TestRunOptions RunOptions
);
