/*
 * Defines a MediatR command without data that asks to skip the as-left tests.
 */
using MediatR;

namespace PRIRONOR.Certificates.EP.Application.TestDetails.Commands
{
    public class SkipAsLeftTestsCommand : IRequest
    {
    }
}
