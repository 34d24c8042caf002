/*
 * Declares the NAWI test-load command as a SetTestLoadCommand over LoadCandidate, adding no
 * members.
 */
using PRIRONOR.Certificates.Shared.Application.Common.Commands;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Commands.SetNAWITestLoad;

public record SetNAWITestLoadCommand : SetTestLoadCommand<LoadCandidate>
{
}
