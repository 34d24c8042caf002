/*
 * Request to set one test point's tare; a tare of zero clears it.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Linearity.Commands
{
    public class SetLinearityPointTareCommand: IRequest
    {
        public TestPointId PointId { get; init; }

        public decimal Tare { get; init; }
    }
}
