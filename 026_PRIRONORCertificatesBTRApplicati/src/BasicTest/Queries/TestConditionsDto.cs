/*
 * Test-condition flags for a device. Each editable flag carries its own lock state, while the
 * availability of percent-error display is a plain flag.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Queries;

public record TestConditionsDto(
    Lockable<bool> SkipAsFound,
    Lockable<bool> SkipAsLeft,
    Lockable<bool> MalfunctioningDevice,
    Lockable<bool> AdjustmentsMade,
    Lockable<bool> DisplayPercentError,
    bool DisplayPercentErrorAvailable
);
