/*
 * Completes a dynamic eccentricity test and reports success as Unit. It first reads the
 * method-selection read model to decide whether indications come from USB. It then loads the test
 * by the candidate's TestId, lets the test complete itself using the candidate and the injected
 * domain services, saves it, and dispatches and clears its domain events. Each step runs only if
 * the previous one succeeded, so a failed load, completion or save skips event dispatch and is
 * returned as the validation failure.
 */
using NorreRo.Common.Domain.Extensions;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ReadModels;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ISFS.Core;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.CompleteTest
{
	public class CompleteDynamicEccentricityTestCommandHandler : IRequestHandler<CompleteDynamicEccentricityTestCommand, Result<Unit, IValidationState>>
	{
		private readonly IDynamicEccentricityTestRepository _dynamicEccentricityRepository;

		private readonly IDeviceSettingsService _deviceSettingsService;
		private readonly IAWIIndicationService _indicationsService;
		private readonly IDynamicEccentricityNumberOfWeighingsService _dynamicEccentricityNumberOfWeighingsService;
		private readonly IDynamicEccentricityToleranceService _dynamicEccentricityToleranceService;

		private readonly IDomainEventDispatcher _domainEventDispatcher;

		private readonly IMethodSelectionReadModelRepository _methodSelectionRepository;

		/// <summary>
		/// Every dependency is required; passing null for any of them throws ArgumentNullException
		/// at construction rather than failing later inside Handle.
		/// </summary>
		public CompleteDynamicEccentricityTestCommandHandler(
			IDynamicEccentricityTestRepository dynamicEccentricityTestRepository,
			IDeviceSettingsService deviceSettingsService,
			IAWIIndicationService indicationsService,
			IDynamicEccentricityNumberOfWeighingsService dynamicEccentricityNumberOfWeighingsService,
			IDynamicEccentricityToleranceService dynamicEccentricityToleranceService,
			IDomainEventDispatcher domainEventDispatcher,
			IMethodSelectionReadModelRepository methodSelectionRepository
		)
		{
			_dynamicEccentricityRepository = dynamicEccentricityTestRepository ?? throw new System.ArgumentNullException(nameof(dynamicEccentricityTestRepository));
			_deviceSettingsService = deviceSettingsService ?? throw new System.ArgumentNullException(nameof(deviceSettingsService));
			_indicationsService = indicationsService ?? throw new System.ArgumentNullException(nameof(indicationsService));
			_dynamicEccentricityNumberOfWeighingsService = dynamicEccentricityNumberOfWeighingsService ?? throw new System.ArgumentNullException(nameof(dynamicEccentricityNumberOfWeighingsService));
			_dynamicEccentricityToleranceService = dynamicEccentricityToleranceService ?? throw new System.ArgumentNullException(nameof(dynamicEccentricityToleranceService));
			_domainEventDispatcher = domainEventDispatcher ?? throw new System.ArgumentNullException(nameof(domainEventDispatcher));
			_methodSelectionRepository = methodSelectionRepository ?? throw new System.ArgumentNullException(nameof(methodSelectionRepository));
		}

		public async Task<Result<Unit, IValidationState>> Handle(CompleteDynamicEccentricityTestCommand request, CancellationToken cancellationToken)
		{
			if (request == null)
			{
				throw new System.ArgumentNullException(nameof(request));
			}

			// USB mode is decided by comparing the stored collect-method name with the Name of the
			// USB entry, so only an exact name match sets isUSBSource to true.
			MethodSelectionReadModel data = await _methodSelectionRepository.GetReadModelAsync(cancellationToken).ConfigureAwait(false);
			bool isUSBSource = data.TestMethods.IndicationCollectMethod == IndicationCollectMethod.USB.Name;

			// Check passes the loaded test down the chain unchanged and replaces it with a failure
			// only when CompleteTest or the save returns one; Tap runs its action only on success
			// and keeps the same test.
			return await _dynamicEccentricityRepository.GetAsync(request.Candidate.TestId, cancellationToken)
				.Check(dtl => dtl.CompleteTest(request.Candidate, isUSBSource, _deviceSettingsService, _indicationsService,
					_dynamicEccentricityNumberOfWeighingsService, _dynamicEccentricityToleranceService))
				.Check(async dtl => await _dynamicEccentricityRepository.AddOrUpdateElementAsync(dtl, cancellationToken, true).ConfigureAwait(false))
				.Tap(async dtl =>
				{
					// Events are dispatched one at a time, in collection order, and only after the
					// save succeeded.
					foreach (var c in dtl.DomainEvents)
					{
						await _domainEventDispatcher.DispatchAsync(c, cancellationToken).ConfigureAwait(false);
					}
				})
				.Tap(dtl => dtl.ClearDomainEvents())
				.AsUnit()
				.ConfigureAwait(false);
		}

	}
}
