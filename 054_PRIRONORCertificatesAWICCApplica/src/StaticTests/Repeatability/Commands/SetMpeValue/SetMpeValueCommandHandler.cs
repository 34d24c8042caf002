/*
 * Sets the MPE value on a static repeatability test for one range and then saves the test. Handle
 * builds the test id from the request state and range number, loads the method selection, loads
 * the test, applies the value with the tolerance service and the selection's tolerances, and
 * stores the result. Each step runs only if the one before it succeeded. The first failure becomes
 * the returned Result, and every later step, including the save, is skipped.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Extensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetMpeValue
{
	public class SetMpeValueCommandHandler : IRequestHandler<SetMpeValueCommand, Result<Unit, IValidationState>>
	{
		private readonly IStaticRepeatabilityRepository _repository;
		private readonly IAwiccStaticToleranceService _toleranceService;
		private readonly IStaticRepeatabilityCalculationsService _calculationsService;
		private readonly IMethodSelectionRepository _methodSelectionRepository;

		public SetMpeValueCommandHandler(
			IStaticRepeatabilityRepository repository, 
			IAwiccStaticToleranceService toleranceService,
			IStaticRepeatabilityCalculationsService calculationsService,
			IMethodSelectionRepository methodSelectionRepository)
		{
			// Every dependency is required, so a missing one fails when the handler is built
			// rather than on the first command.
			_repository = repository ?? throw new ArgumentNullException(nameof(repository));
			_toleranceService = toleranceService ?? throw new ArgumentNullException(nameof(toleranceService));
			_calculationsService = calculationsService ?? throw new ArgumentNullException(nameof(calculationsService));
			_methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
		}

		public Task<Result<Unit, IValidationState>> Handle(SetMpeValueCommand request, CancellationToken cancellationToken)
		{
			// A null request throws. Problems found further along the chain come back as a failed
			// Result instead.
			if (request is null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			return
				request.State.ToStaticRepeatabilityTestId(request.RangeNo)
				.Bind(id =>
					_methodSelectionRepository.GetAsync(cancellationToken)
					.Bind(methodSelection =>
						_repository.GetAsync(id, cancellationToken)
						.EnsureNotNull(ValidationStateBuilder.Zero().Error)
						.Check(rep => rep.SetMpeValue(request.Value, _toleranceService, methodSelection.TolerancesToApply.Value.ToAwiccTolerance()))
						.Check(rep => _repository.AddOrUpdateElementAsync(rep, cancellationToken, updateStorage: true))
					)
				)
				.AsUnit();
		}
	}
}
