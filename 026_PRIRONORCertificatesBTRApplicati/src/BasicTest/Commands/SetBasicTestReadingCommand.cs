/*
 * Binds the shared set-reading command to the basic test point indication candidate type, adding
 * no members.
 */
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Commands
{
    public record SetBasicTestReadingCommand : SetReadingCommand<BasicTestPointIndicationCandidate>
    {
    }
}
