/*
 * MediatR request with no payload that asks for the temporary repeatability test to be accepted.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Commands.RepeatabilitySection
{
    using MediatR;

    public class AcceptExternalScaleRepeatabilityTestCommand : IRequest { }
}
