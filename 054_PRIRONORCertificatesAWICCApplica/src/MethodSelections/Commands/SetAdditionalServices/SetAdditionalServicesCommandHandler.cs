/*
 * Loads the method selection, applies the requested additional services to it, saves it, and
 * returns the updated services as a DTO. The request DTO is mapped to a domain candidate, and the
 * aggregate validates and applies it. The aggregate is then mapped back to a DTO and only after
 * that persisted. Any failure along the chain stops the later steps and comes back as a validation
 * state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;
using DomainCandidates = PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetAdditionalServices
{
	public class SetAdditionalServicesCommandHandler : IRequestHandler<SetAdditionalServicesCommand, Result<AdditionalServicesDto, IValidationState>>
	{
		private readonly IMethodSelectionRepository _methodSelectionRepository;
		private readonly ITypeMapper _mapper;

		public SetAdditionalServicesCommandHandler(IMethodSelectionRepository methodSelectionRepository, ITypeMapper mapper)
		{
			_methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
			_mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
		}

		public Task<Result<AdditionalServicesDto, IValidationState>> Handle(SetAdditionalServicesCommand request, CancellationToken cancellationToken)
		{
			if (request == null)
			{
				throw new ArgumentNullException(nameof(request));
			}

			// Each step runs only while the result is a success: a failed load skips the setter, a
			// rejected candidate skips mapping and saving, and a failed save replaces the DTO with
			// its validation state.
			return
				_methodSelectionRepository.GetAsync(cancellationToken)
				.Bind(methods =>
					methods.SetAdditionalServices(_mapper.Map<AdditionalServicesDto, DomainCandidates.AdditionalServicesCandidate>(request.Services))
							.Map(_ => _mapper.Map<MethodSelectionEssence, AdditionalServicesDto>(methods))
							.Check(_ => _methodSelectionRepository.AddOrUpdateAsync(methods, cancellationToken))
				);
		}
	}
}
