using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;

/// <summary>
/// Turns the domain's named values into the enums that the transfer objects carry.
/// </summary>
public static class EnumerableExtensions
{
    /// <summary>
    /// Same-named values map one to one; a completed test reads as tested, a skipped one as not
    /// tested, and a missing result as not applicable.
    /// </summary>
    public static Shared.Enums.TestResult ToEnum(this TestResult result)
    {
        if (result is null)
            return Shared.Enums.TestResult.NA;
        if (result == TestResult.Completed)
            return Shared.Enums.TestResult.Tested;
        if (result == TestResult.Skipped)
            return Shared.Enums.TestResult.NotTested;
        return Enum.Parse<Shared.Enums.TestResult>(result.Name);
    }
}
