/*
 * Answers the repeatability test data query by loading a repeatability test model and mapping its
 * test load into a DTO for the response. The repository here is the single-type-argument
 * IEntityRepository and is called with only a cancellation token. The static repeatability command
 * handlers instead use a repository keyed by StaticTestId. The unit of work stays open across both
 * awaits and is disposed without AcceptChanges when Handle returns.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Queries.RepeatabilitySection.Handlers
{
	public class GetExternalScaleRepeatabilityTestDataQueryHandler : IRequestHandler<GetExternalScaleRepeatabilityTestDataQuery, ExternalScaleRepeatabilityTestData>
	{
		private readonly IUoWManager _uowManager;
		private readonly IEntityRepository<RepeatabilityTestModel> _testTemporaryRepository;
		private readonly ITestLoadToDtoMapper _dtoMapper;
		public GetExternalScaleRepeatabilityTestDataQueryHandler(IUoWManager uowManager, IEntityRepository<RepeatabilityTestModel> testTemporaryRepository, ITestLoadToDtoMapper dtoMapper)
		{
			_uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
			_testTemporaryRepository = testTemporaryRepository ?? throw new ArgumentNullException(nameof(testTemporaryRepository));
			_dtoMapper = dtoMapper ?? throw new ArgumentNullException(nameof(dtoMapper));
		}
        public async Task<ExternalScaleRepeatabilityTestData> Handle(GetExternalScaleRepeatabilityTestDataQuery request, CancellationToken cancellationToken)
        {
			using var uow = _uowManager.CreateUnitOfWork();
			var entity = await _testTemporaryRepository.GetFromRepository(cancellationToken).ConfigureAwait(true);

			// The mapper is awaited inside the object initialiser, so the response exists only
			// after mapping completes. Any exception from the repository or the mapper propagates
			// out of Handle before a response is built.
			return new ExternalScaleRepeatabilityTestData
			{
				TestLoad = await _dtoMapper.MapAsync(entity.TestLoad, cancellationToken).ConfigureAwait(true)
			};
		}
    }
}
