/*
 * Holds one test outcome: the error, limit and combined uncertainty as display strings, plus a
 * TestResult value from the shared enums.
 */
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos
{
    public record DSensTestResultDto(string DisplayError,
        string DisplayLimit,
        string DisplayCombinedUncertainty,
        TestResult TestResult);
}
