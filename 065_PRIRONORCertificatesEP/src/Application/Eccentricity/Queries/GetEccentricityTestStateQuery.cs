/*
 * Defines a MediatR request that, given a TestId, resolves directly to that eccentricity test's
 * TestState, with no wrapping response class.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Enums;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Queries
{
    public class GetEccentricityTestStateQuery : IRequest<TestState>
    {
        public TestId TestId { get; init; } = null!;
    }
}
