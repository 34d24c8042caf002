/*
 * Carries the id of the repeatability test that a setup command targets.
 */
namespace PRIRONOR.Certificates.EP.Application.Repeatability.Commands
{
    using MediatR;

    using PRIRONOR.Certificates.Shared.Types;

    public class SetupRepeatabilityTestCommand : IRequest
    {
        public TestId TestId { get; init; }
    }
}
