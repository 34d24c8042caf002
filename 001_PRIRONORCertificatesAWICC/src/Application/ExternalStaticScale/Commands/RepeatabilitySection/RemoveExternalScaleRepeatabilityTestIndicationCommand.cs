/*
 * MediatR request that removes the repeatability indication with the given identifier.
 */
#nullable disable
using System;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Commands.RepeatabilitySection
{

    public class RemoveExternalScaleRepeatabilityTestIndicationCommand : IRequest
    {
        public Guid Id { get; set; }
    }
}
