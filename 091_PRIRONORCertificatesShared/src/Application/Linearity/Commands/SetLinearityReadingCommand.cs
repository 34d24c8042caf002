/*
 * Declares a distinct command type that inherits SetReadingCommand unchanged, adding no members.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Commands;

public class SetLinearityReadingCommand : SetReadingCommand
{
}
