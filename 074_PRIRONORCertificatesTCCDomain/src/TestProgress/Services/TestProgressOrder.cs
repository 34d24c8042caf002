/*
 * Sorts test groups and tests into a fixed run order using rank tables. An unknown enum value
 * throws ArgumentException once the lazy sequence is enumerated.
 */
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Entities;

namespace PRIRONOR.Certificates.TCC.Domain.TestProgress.Services;

public static class TestProgressOrder
{
    /// <summary>
    /// Stage first, then component type: as found Titrator, burette drive, sensor come before any as left
    /// group.
    /// </summary>
    public static IEnumerable<TestGroup> OrderTestGroups(
        IEnumerable<TestGroup> groups) =>
        groups
            .OrderBy(test => GetTestStageOrder(test.Stage))
            .ThenBy(test => GetComponentTypeOrder(test.ComponentType));
    
    /// <summary>
    /// OrderBy is stable, so tests with the same run option keep their input order.
    /// </summary>
    public static IEnumerable<DeviceTestEntity> OrderTestsByRunOptions(
        this IEnumerable<DeviceTestEntity> tests) =>
        tests
            .OrderBy(test => GetTestRunOptionsOrder(test.RunOptions));
    
    /// <summary>
    /// AsFound ranks 0 and AsLeft ranks 1. For example, an as-left Titrator, ranked (1,0), still
    /// comes after an as-found DSens, ranked (0,2).
    /// </summary>
    static int GetTestStageOrder(TestStage testStage)
    {
        return testStage switch
        {
            TestStage.AsFound => 0,
            TestStage.AsLeft => 1,
            _ => throw new ArgumentException($"Invalid test stage {testStage}")
        };
    }

    /// <summary>
    /// Ranks from 0 to 3, used as the secondary key within a stage. A CoulometerBoard group sorts
    /// last.
    /// </summary>
    static int GetComponentTypeOrder(ComponentType componentType)
    {
        return componentType switch
        {
            ComponentType.Titrator => 0,
            ComponentType.BuretteDrive => 1,
            ComponentType.DSens =>2,
            ComponentType.CoulometerBoard => 3,
            _ => throw new ArgumentException($"Invalid component type {componentType}")
        };
    }

    /// <summary>
    /// None runs first, then StrokeLength40, then StrokeLength65.
    /// </summary>
    static int GetTestRunOptionsOrder(TestRunOptions testRunOptions)
    {
        return testRunOptions switch
        {
            TestRunOptions.None => 0,
            TestRunOptions.StrokeLength40 => 1,
            TestRunOptions.StrokeLength65 => 2,
            _ => throw new ArgumentException($"Invalid run options {testRunOptions}")
        };
    }
}
