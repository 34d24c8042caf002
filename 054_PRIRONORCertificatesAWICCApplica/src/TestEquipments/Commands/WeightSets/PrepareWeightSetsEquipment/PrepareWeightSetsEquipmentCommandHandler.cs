/*
 * Creates the test equipment record the first time it is needed and seeds it with weight sets. If
 * the repository already holds equipment, nothing changes. Otherwise the device id from the
 * certificate read model becomes the equipment id, available weight sets whose numbers appear in
 * the spec data are stored as reviewed weight sets, and the equipment is saved. Failures from the
 * chained steps come back as a validation state in the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Services.WeightSets;
using CSharpFunctionalExtensions;
using TMapper = PRIRONOR.TypeMapping.ITypeMapper;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.PrepareWeightSetsEquipment
{
	public sealed class PrepareWeightSetsEquipmentCommandHandler : IRequestHandler<PrepareWeightSetsEquipmentCommand, Result<Unit, IValidationState>>
	{
		private readonly ITestEquipmentRepository _testEquipmentRepository;
		private readonly ICertificateReadModelRepository _certificateReadModelRepository;
		private readonly IAwiccSpecDataService _awiccSpecData;
		private readonly IAvailableWeightSetsService _availableWeightSets;
		private readonly TMapper _mapper;

		public PrepareWeightSetsEquipmentCommandHandler(ITestEquipmentRepository testEquipmentRepository,
		                                                ICertificateReadModelRepository certificateReadModelRepository,
		                                                IAwiccSpecDataService awiccSpecData,
		                                                IAvailableWeightSetsService availableWeightSets,
		                                                TMapper mapper)
		{
			// Every dependency is required, so a missing one fails at construction rather than
			// mid-command.
			_testEquipmentRepository = testEquipmentRepository ?? throw new ArgumentNullException(nameof(testEquipmentRepository));
			_certificateReadModelRepository = certificateReadModelRepository ?? throw new ArgumentNullException(nameof(certificateReadModelRepository));
			_awiccSpecData = awiccSpecData ?? throw new ArgumentNullException(nameof(awiccSpecData));
			_availableWeightSets = availableWeightSets ?? throw new ArgumentNullException(nameof(availableWeightSets));
			_mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
		}

		public Task<Result<Unit, IValidationState>> Handle(PrepareWeightSetsEquipmentCommand request,
		                                                   CancellationToken cancellationToken)
		{
			if (request is null) { throw new ArgumentNullException(nameof(request)); }

			// BindIf runs PrepareAsync only when the stored equipment is null, so repeated
			// commands never overwrite existing equipment; AsUnit drops the equipment from the
			// success value.
			return _testEquipmentRepository.GetAsync(cancellationToken)
			                               .BindIf(x => x is null,
			                                       _ => PrepareAsync(cancellationToken))
			                               .AsUnit();
		}

		/// <summary>
		/// Bind runs each step only after the previous one succeeded, so a failing GetDeviceId or
		/// Create returns before anything is written; Check awaits the save and turns its failure
		/// into the handler's failure.
		/// </summary>
		private Task<Result<TestEquipment, IValidationState>> PrepareAsync(CancellationToken cancellationToken) =>
			ValidationStateBuilder.Pure()
			                      .Bind(_ => _certificateReadModelRepository.GetDeviceId(cancellationToken))
			                      .Bind(id => TestEquipment.Create(new TestEquipmentCandidate { Id = id }))
			                      .Tap(equipment => PrepareWeightSets(equipment, cancellationToken))
			                      .Check(equipment => _testEquipmentRepository.AddOrUpdateAsync(equipment, cancellationToken));

		/// <summary>
		/// Fills weight sets on the not-yet-saved equipment; it returns a plain Task, so it can
		/// only fail the chain by throwing.
		/// </summary>
		private async Task PrepareWeightSets(TestEquipment equipment, CancellationToken cancellationToken)
		{
			var specDataWs = await _awiccSpecData.GetWeightSetsAsync(cancellationToken)
			                                     .ConfigureAwait(false);

			// With no spec data the equipment is still saved, just without reviewed weight sets.
			if (specDataWs is null || !specDataWs.Any()) { return; }

			// Keeps an available set when any spec entry has the same number: spec numbers 3 and 7
			// against available sets 3, 5 and 7 keep 3 and 7.
			var availWS = (await _availableWeightSets.GetAllWeightSets(cancellationToken)
			                                         .ConfigureAwait(false))
				.Where(x => specDataWs.Any(ws => ws.Number == x.WeightSetNumber))
				.ToList();

			// Goes through SaveReviewedWeightSetsEquipment, not the SaveWeightSetsEquipment used
			// for a selection, and sets no UseCmv or StoreForNextCertificate.
			equipment.SaveReviewedWeightSetsEquipment(new WeightSetsEquipmentCandidate { WeightSets = _mapper.Map<IReadOnlyCollection<WeightSetDto>, IReadOnlyCollection<WeightSetCandidate>>(availWS) });
		}
	}
}
