/*
 * Holds state checks over a set of device tests that the group entities use to judge progress. On
 * an empty set, AreFinished and AreLocked return true and AnyFinished returns false.
 */
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Entities;

namespace PRIRONOR.Certificates.TCC.Domain.TestProgress.Extensions;

public static class DeviceTestExtensions
{
    internal static bool AreFinished(this IEnumerable<DeviceTestEntity> tests) =>
        tests.All(t => t.State == TestState.Finished);
    
    internal static bool AreLocked(this IEnumerable<DeviceTestEntity> tests) =>
        tests.All(t => t.State == TestState.Locked);
    
    internal static bool AnyFinished(this IEnumerable<DeviceTestEntity> tests) =>
        tests.Any(t => t.State == TestState.Finished);
}
