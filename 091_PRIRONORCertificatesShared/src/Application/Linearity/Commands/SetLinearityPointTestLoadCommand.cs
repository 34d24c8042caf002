/*
 * Extends SetTestLoadCommand with one init-only property, Id, typed as TestPointId rather than
 * TestId.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Commands;

public class SetLinearityPointTestLoadCommand : SetTestLoadCommand
{
    public TestPointId Id { get; init; }
}
