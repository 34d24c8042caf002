/*
 * Updates the order number and value of one repeatability indication, found by request.Id in the
 * test held by the entity repository, and commits through a unit of work. The order number is
 * assigned before SetIndication, and the value is set with the test's TestId, as in the add
 * handler. Unlike the add and initiate handlers, this handler does not set SuppressEvents on any
 * dispatcher.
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
	public class ModifyExternalScaleRepeatabilityTestIndicationCommandHandler : AsyncRequestHandler<ModifyExternalScaleRepeatabilityTestIndicationCommand>
	{
		private readonly IUoWManager _uowManager;
		private readonly IEntityRepository<RepeatabilityTestModel> _testEntityRepository;

		public ModifyExternalScaleRepeatabilityTestIndicationCommandHandler(
			IUoWManager uowManager,
			IEntityRepository<RepeatabilityTestModel> testEntityRepository)
		{
			_uowManager = uowManager ?? throw new ArgumentNullException(nameof(uowManager));
			_testEntityRepository = testEntityRepository ?? throw new ArgumentNullException(nameof(testEntityRepository));
		}

		protected override async Task Handle(
			ModifyExternalScaleRepeatabilityTestIndicationCommand request, CancellationToken cancellationToken)
		{
			if (request == null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			using var uow = _uowManager.CreateUnitOfWork();
			var test = await _testEntityRepository.GetFromRepository(cancellationToken).ConfigureAwait(true);

			// The lookup is awaited before any change, so both edits apply to the instance it
			// returns.
			var indication = await test.GetIndicationById(request.Id).ConfigureAwait(true);
			indication.OrderNo = request.OrderNo;
			await indication.SetIndication(request.Indication, test.TestId, cancellationToken).ConfigureAwait(true);

			await uow.AcceptChanges(cancellationToken).ConfigureAwait(true);
		}
	}
}
