/*
 * Replaces the selected weight sets in the test-details model. The handler loads the model from
 * the repository, maps each incoming weight-set DTO to an entity, and hands them, with the
 * command's UseCmv flag, to the model's available weight sets. It then returns
 * ValidationStateBuilder.Pure() without checking anything.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Commands;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Application.WeightSets.Commands.Handlers
{
	public class SetSelectedWeightSetsCommandHandler : IRequestHandler<SetSelectedWeightSetsCommand, Result<Unit, IValidationState>>
	{
		public SetSelectedWeightSetsCommandHandler(
			ITestDetailsRepository testDetailsRepository,
			ITypeMapper<WeightSetDto, WeightSetEntity> typeMapper)
		{
			// A missing dependency fails here at construction, not later on the first handled
			// command.
			_testDetailsRepository = testDetailsRepository ?? throw new ArgumentNullException(nameof(testDetailsRepository));
			_typeMapper = typeMapper ?? throw new ArgumentNullException(nameof(typeMapper));
		}

		public async Task<Result<Unit, IValidationState>> Handle(SetSelectedWeightSetsCommand request, CancellationToken cancellationToken)
		{
			// A null command throws instead of producing a failed Result.
			if (request == null)
				throw new ArgumentNullException(nameof(request));

			var testDetailsModel = await _testDetailsRepository.GetTestsDetailsModel(cancellationToken).ConfigureAwait(true);

			// Select is lazy, so mapping runs only when SetSelectedWeightSets enumerates the
			// sequence, and again on each further enumeration.
			var weighsets = request.WeightSets.WeightSets.Select(x => _typeMapper.Map(x));

			await testDetailsModel.AvailableWeightSets.SetSelectedWeightSets(weighsets, true, request.WeightSets.UseCmv, cancellationToken).ConfigureAwait(true);

			return ValidationStateBuilder.Pure();
		}

		private readonly ITestDetailsRepository _testDetailsRepository;
		private readonly ITypeMapper<WeightSetDto, WeightSetEntity> _typeMapper;

	}
}
