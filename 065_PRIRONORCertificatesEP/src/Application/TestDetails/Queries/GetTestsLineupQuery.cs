/*
 * Parameterless MediatR request, answered with one flag each for repeatability, eccentricity,
 * sensitivity and linearity.
 */
using MediatR;

namespace PRIRONOR.Certificates.EP.Application.TestDetails.Queries
{
    public class GetTestsLineupQuery : IRequest<EpTestsLineup>
    {
    }

    public class EpTestsLineup
    {
        public bool Repeatability { get; init; }
        public bool Eccentricity { get; init; }
        public bool Sensitivity { get; init; }
        public bool Linearity { get; init; }
    }
}
