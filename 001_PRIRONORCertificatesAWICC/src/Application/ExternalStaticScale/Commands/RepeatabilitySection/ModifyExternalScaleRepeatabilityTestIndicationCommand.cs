/*
 * MediatR request that changes one repeatability indication, found by Id, to a new value and order
 * number.
 */
#nullable disable
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Commands.RepeatabilitySection
{
    using MediatR;
    using System;

    public class ModifyExternalScaleRepeatabilityTestIndicationCommand : IRequest
    {
        public Guid Id { get; set; }
        public decimal Indication { get; set; }
        public int OrderNo { get; set; }
    }
}
