/*
 * Request to set the platform shape used by the eccentricity test point of the identified test.
 */
using MediatR;

using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Commands
{
    public class SetEccentricityPlatformShapeCommand : IRequest
    {
        public TestId TestId { get; init; }

        public PlatformShape PlatformShape { get; init; }
    }
}
