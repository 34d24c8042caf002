/*
 * Pairs a MediatR query keyed by TestId with its response, which carries the eccentricity test's
 * result, state, tolerance and maximum deviation.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Queries
{
    public class GetEccentricityTestResultsQuery : IRequest<EccentricityTestResultsResponse>
    {
        public TestId TestId { get; init; } = null!;
    }

    public class EccentricityTestResultsResponse
    {
        public TestId TestId { get; init; } = null!;
        public TestResult Result { get; init; }
        public TestState State { get; init; } = default;
        public Numeric Tolerance { get; init; }
        /// <summary>
        /// Nullable, unlike Tolerance, so a response may carry a tolerance without any maximum
        /// deviation.
        /// </summary>
        public Numeric? MaximumDeviation { get; init; }
    }
}
