/*
 * Applies a weight-set selection to the stored test equipment and saves it. The equipment is
 * loaded, given a candidate built from the request, then written back; each step is chained on the
 * result, so a failed load or rejected candidate stops before the save, and success carries only
 * Unit.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.SetSelectedWeightSets
{
	public class SetSelectedWeightSetsCommandHandler : IRequestHandler<SetSelectedWeightSetsCommand, Result<Unit, IValidationState>>
	{
		private readonly ITestEquipmentRepository _testEquipmentRepository;
		private readonly ITypeMapper _mapper;

		public SetSelectedWeightSetsCommandHandler(ITestEquipmentRepository testEquipmentRepository,
		                                           ITypeMapper mapper)
		{
			// Both dependencies are required and are checked at construction.
			_testEquipmentRepository = testEquipmentRepository ?? throw new ArgumentNullException(nameof(testEquipmentRepository));
			_mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
		}

		public Task<Result<Unit, IValidationState>> Handle(SetSelectedWeightSetsCommand request,
		                                                   CancellationToken cancellationToken)
		{
			if (request is null) { throw new ArgumentNullException(nameof(request)); }

			return _testEquipmentRepository.GetAsync(cancellationToken)
			                               .Check(x => x.SaveWeightSetsEquipment(new WeightSetsEquipmentCandidate
			                               {
				                               WeightSets = _mapper.Map<IReadOnlyCollection<WeightSetDto>, IReadOnlyCollection<WeightSetCandidate>>(request.WeightSets.WeightSets),
				                               UseCmv = request.WeightSets.UseCmv,
				                               StoreForNextCertificate = request.WeightSets.StoreForNextCertificate
			                               }))
			                               .Check(x => _testEquipmentRepository.AddOrUpdateAsync(x, cancellationToken))
			                               .AsUnit();
		}
	}
}
