/*
 * Defines a request for the setup of one linearity test point and its response. The response
 * returns the point's test load and tare, each wrapped as Lockable, together with the point's
 * state and source.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Queries
{
    public class GetLinearityTestPointSetupQuery:IRequest<LinearityTestPointSetupResponse>
    {
        public TestPointId Id { get; init; }
    }

    public class LinearityTestPointSetupResponse
    {
        public TestPointId Id { get; init; }
        public Lockable<TestLoadDto> TestLoad { get; init; }
        /// <summary>
        /// The tare is nullable inside its Lockable wrapper, so a point may have no tare value.
        /// </summary>
        public Lockable<RangedNumeric?> Tare { get; init; }
        public TestState State { get; init; }
        public TestSource Source { get; init; }
    }
}
