/*
 * Answers read-side queries about static eccentricity tests by loading aggregates through the
 * injected repository and reducing each outcome to a Maybe or a bool. GetTestSetupAsync fetches
 * one test by id and builds a setup read model, with the test load converted by the type mapper.
 * TestExists first builds the id from stage, lane and conveyor, and AnyTestExists loads every
 * test. A failed lookup and a null value both come back as absence, never as an exception.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.ReadModels;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.Persistence.Context.StaticEccentricityDefinition.Repositories
{
    internal sealed class StaticEccentricityReadModelRepository : IStaticEccentricityReadModelRepository
    {
        private readonly IStaticEccentricityRepository _staticEccentricityRepository;
        private readonly ITypeMapper _mapper;

        public StaticEccentricityReadModelRepository(IStaticEccentricityRepository staticEccentricityRepository,
            ITypeMapper mapper)
        {
            _staticEccentricityRepository = staticEccentricityRepository ?? throw new ArgumentNullException(nameof(staticEccentricityRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public async Task<Maybe<TestSetupReadModel>> GetTestSetupAsync(Domain.Context.Common.ValueObjects.StaticTestId id, CancellationToken cancellationToken)
        {
            if (id == null) throw new ArgumentNullException(nameof(id));

            var entity = await _staticEccentricityRepository
                .GetAsync(id, cancellationToken)
                .ConfigureAwait(continueOnCapturedContext: false);

            // A failed Result and a successful null are handled alike, so both give None and
            // callers cannot tell them apart.
            if (entity.IsFailure || entity.Value == null)
            {
                return Maybe<TestSetupReadModel>.None;
            }

            // Only TestLoad goes through the mapper, from the AwiccTestLoad value object to
            // TestLoadReadModel; Mpe is assigned directly from the stored setup.
            return new TestSetupReadModel
            {
                TestLoad = _mapper.Map<Domain.Context.Common.ValueObjects.AwiccTestLoad, Domain.Context.Common.ReadModels.TestLoadReadModel>(entity.Value.Setup.TestLoad),
                Mpe = entity.Value.Setup.Mpe
            };
        }

        public async Task<bool> TestExists(int laneNumber, int conveyorNumber, string stage, CancellationToken cancellationToken)
        {
            // Value is read from both Create results without a success check, so callers must pass
            // a stage string and lane and conveyor numbers that the Create methods accept.
            var staticTestId = Domain.Context.Common.ValueObjects.StaticTestId.Create(NorreRo.Common.Domain.Common.ValueObjects.CertificateStage.Create(stage).Value, laneNumber, conveyorNumber).Value;

            var entity = await _staticEccentricityRepository
                .GetAsync(staticTestId, cancellationToken)
                .ConfigureAwait(continueOnCapturedContext: false);

            return entity.IsSuccess && entity.Value != null;
        }

        public async Task<bool> AnyTestExists(CancellationToken cancellationToken)
        {
            var entity = await _staticEccentricityRepository
                .GetAllAsync(cancellationToken)
                .ConfigureAwait(continueOnCapturedContext: false);

            // Gives true only when the load succeeded and the collection is non-null with at least
            // one element; a failure, a null or an empty collection all give false.
            return entity.IsSuccess ? entity.Value?.Any() == true : false;
        }
    }
}
