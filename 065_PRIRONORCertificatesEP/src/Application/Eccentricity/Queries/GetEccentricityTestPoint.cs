/*
 * Defines a MediatR request that asks for one eccentricity test point by TestId, and the response
 * it resolves to: the point's DTO plus a tare flag.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Queries
{
    public class GetEccentricityTestPointQuery : IRequest<EccentricityTestPointResponse>
    {
        /// <summary>
        /// null! only satisfies the non-nullable annotation, so callers must set TestId in the
        /// initializer.
        /// </summary>
        public TestId TestId { get; init; } = null!;
    }

    public class EccentricityTestPointResponse
    {
        public EccentricityTestPointDto TestPoint { get; init; } = null!;
        public bool UseTare { get; init; }
    }
}
