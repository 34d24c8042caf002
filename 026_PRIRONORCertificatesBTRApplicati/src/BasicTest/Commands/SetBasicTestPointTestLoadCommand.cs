/*
 * Binds the shared set-test-load command to the basic test point load candidate type, adding no
 * members.
 */
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.Shared.Application.Common.Commands;

namespace PRIRONOR.Certificates.BTR.Application.BasicTest.Commands
{
    public record SetBasicTestPointTestLoadCommand : SetTestLoadCommand<BasicTestPointLoadCandidate>
    {
    }
}
