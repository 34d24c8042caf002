/*
 * Read-only static eccentricity queries. A test setup is fetched by StaticTestId and wrapped in
 * Maybe, so a missing setup is expressed without null. Existence can be checked for one lane,
 * conveyor and stage, or across all tests.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts
{
    public interface IStaticEccentricityReadModelRepository
    {
        Task<Maybe<TestSetupReadModel>> GetTestSetupAsync(StaticTestId id, CancellationToken cancellationToken);
        Task<bool> TestExists(int laneNumber, int conveyorNumber, string stage, CancellationToken cancellationToken);
        Task<bool> AnyTestExists(CancellationToken cancellationToken);
    }
}
