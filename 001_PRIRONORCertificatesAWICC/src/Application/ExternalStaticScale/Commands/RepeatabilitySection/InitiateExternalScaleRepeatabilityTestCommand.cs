/*
 * MediatR request with no payload that starts a new repeatability test for the external scale.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Commands.RepeatabilitySection
{
    using MediatR;

    public class InitiateExternalScaleRepeatabilityTestCommand : IRequest { }
}
