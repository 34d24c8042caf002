/*
 * Extends SetTestLoadCommand with one init-only property, Id, typed as TestId rather than
 * TestPointId.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;

public class SetRepeatabilityPointTestLoadCommand : SetTestLoadCommand
{
    public TestId Id { get; init; }
}
