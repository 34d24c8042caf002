/*
 * Removes one indication, identified by request.Id, from the repeatability test held in the entity
 * repository, and commits the removal in a unit of work. A null request is rejected before the
 * unit of work is opened.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability;

namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Commands.RepeatabilitySection.Handlers
{
	public class RemoveExternalScaleRepeatabilityTestIndicationCommandHandler : AsyncRequestHandler<RemoveExternalScaleRepeatabilityTestIndicationCommand>
	{
		private readonly IUoWManager _uowManager;
		private readonly IEntityRepository<RepeatabilityTestModel> _testEntityRepository;

		public RemoveExternalScaleRepeatabilityTestIndicationCommandHandler(
			IUoWManager uowManager,
			IEntityRepository<RepeatabilityTestModel> testEntityRepository)
		{
			_uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
			_testEntityRepository = testEntityRepository ?? throw new ArgumentNullException(nameof(testEntityRepository));
		}

		protected override async Task Handle(
			RemoveExternalScaleRepeatabilityTestIndicationCommand request, CancellationToken cancellationToken)
		{
			if (request == null)
			{
				throw new ArgumentNullException(nameof(request));
			}
			using var uow = _uowManager.CreateUnitOfWork();

			var test = await _testEntityRepository.GetFromRepository(cancellationToken).ConfigureAwait(true);
			// No event suppression is set up here, unlike the add handler. AcceptChanges follows
			// only if RemoveIndication completes without throwing.
			await test.RemoveIndication(request.Id).ConfigureAwait(true);
			await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
		}
	}
}
