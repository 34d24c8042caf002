/*
 * MediatR request that sets the repeatability test's load and optional tare; both are init-only,
 * so they are fixed after construction.
 */
#nullable disable
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Commands.RepeatabilitySection
{
    using MediatR;
    using Shared.Application.Common.Dto;
    using Shared.Types;

    public class SetExternalScaleRepeatabilityTestDataCommand : IRequest
    {
        public TestLoadDto TestLoad { get; init; }
        public RangedNumeric? Tare { get; init; }
    }

}
