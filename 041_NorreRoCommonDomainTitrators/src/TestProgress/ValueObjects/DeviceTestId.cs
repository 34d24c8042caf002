using NorreRo.Common.Domain.Titrators.Common.ValueObjects;

namespace NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;

/// <summary>
/// Value equality: ids match only when all three parts match.
/// </summary>
public record DeviceTestId (
    ComponentId ComponentId,
    TestStage Stage,
    TestRunOptions RunOptions
) : System.IComparable<DeviceTestId> {
    /// <summary>
    /// Orders by component, then stage, then run options (entity ids must be comparable).
    /// </summary>
    public int CompareTo(DeviceTestId other) {
        if (other is null) return 1;
        var byComponent = ComponentId.CompareTo(other.ComponentId);
        if (byComponent != 0) return byComponent;
        var byStage = Stage.CompareTo(other.Stage);
        return byStage != 0 ? byStage : RunOptions.CompareTo(other.RunOptions);
    }
}
