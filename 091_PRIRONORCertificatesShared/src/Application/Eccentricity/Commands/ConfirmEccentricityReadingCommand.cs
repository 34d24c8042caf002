/*
 * Declares a distinct command type that inherits ConfirmReadingCommand unchanged, adding no
 * members.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;

namespace PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;

public class ConfirmEccentricityReadingCommand : ConfirmReadingCommand
{
}
