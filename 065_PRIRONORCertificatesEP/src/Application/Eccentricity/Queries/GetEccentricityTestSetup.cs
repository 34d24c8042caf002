/*
 * Declares a MediatR query for an eccentricity test's setup by Id. The response holds the test
 * load, platform shape, receptor position and tare flag, each wrapped in Lockable, plus the test's
 * state and source.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;

namespace PRIRONOR.Certificates.EP.Application.Eccentricity.Queries
{
    public class GetEccentricityTestSetupQuery : IRequest<EccentricityTestSetupResponse>
    {
        public TestId Id { get; init; } = null!;
    }

    public class EccentricityTestSetupResponse
    {
        public TestId Id { get; init; } = null!;
        /// <summary>
        /// The Lockable settings and State fall back to default when an initializer omits them.
        /// </summary>
        public Lockable<TestLoadDto> TestLoad { get; init; } = default;
        public Lockable<PlatformShape> Shape { get; init; } = default;
        public Lockable<Position> Receptor { get; init; } = default;
        public Lockable<bool> UseTare { get; init; } = default;
        public TestState State { get; init; } = default;
        public TestSource Source { get; init; }
    }
}
