/*
 * MediatR request that adds one repeatability indication, carrying its identifier, measured value
 * and order number.
 */
#nullable disable
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Commands.RepeatabilitySection
{
    using MediatR;
    using System;

    public class AddExternalScaleRepeatabilityTestIndicationCommand : IRequest
    {
        public Guid Id { get; set; }
        public decimal Indication { get; set; }
        public int OrderNo { get; set; }
    }
}
