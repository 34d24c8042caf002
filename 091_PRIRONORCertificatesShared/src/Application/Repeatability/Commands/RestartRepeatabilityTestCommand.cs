using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

/// <summary>
/// Adds a reason to the shared restart command, so the restart records why earlier values changed.
/// </summary>
public class RestartRepeatabilityTestCommand : RestartTestCommand
{
    /// <summary>
    ///     Gets the reason for the restart of the test.
    /// </summary>
    public ValueChangeReason Reason { get; init; }
}
