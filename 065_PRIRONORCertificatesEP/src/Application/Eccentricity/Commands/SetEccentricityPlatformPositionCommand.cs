/*
 * Request to set the receptor position of a stage's eccentricity test point, identified by test
 * id.
 */
using MediatR;

using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Commands
{
    public class SetEccentricityPlatformPositionCommand : IRequest
    {
        public TestId TestId { get; init; }

        public Position Position { get; init; }
    }
}
