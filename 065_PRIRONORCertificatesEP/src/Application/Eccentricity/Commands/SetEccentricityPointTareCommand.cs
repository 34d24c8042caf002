/*
 * Request to turn tare use on or off for an eccentricity test point.
 */
using MediatR;

using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Commands
{
    public class SetEccentricityPointTareCommand : IRequest
    {
        public TestId TestId { get; init; }

        public bool UseTare { get; init; }
    }
}
