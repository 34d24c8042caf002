using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices
{
    /// <summary>
    /// Replaces the legal services and tolerances in one call, together with the MID, and returns
    /// the whole selection so the caller sees every field the change touched.
    /// </summary>
    public class SetLegalServicesCommandHandler : IRequestHandler<SetLegalServicesCommand, Result<MethodSelectionDto, IValidationState>>
    {
        private readonly IMethodSelectionRepository _methodSelectionRepository;
        private readonly ITypeMapper _mapper;

        public SetLegalServicesCommandHandler(IMethodSelectionRepository methodSelectionRepository, ITypeMapper mapper)
        {
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public Task<Result<MethodSelectionDto, IValidationState>> Handle(SetLegalServicesCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Both candidates are mapped before loading, so a mapping failure throws before any
            // repository call is made.
            var services = _mapper.Map<LegalServicesDto, LegalServicesCandidate>(request.Services);
            var tolerances = _mapper.Map<TolerancesToApplyDto, TolerancesToApplyCandidate>(request.TolerancesToApply);

            // Services, tolerances and MID are validated together by one domain call; if it fails
            // nothing is saved and the errors are returned.
            return _methodSelectionRepository.GetAsync(cancellationToken)
                .Check(methods => methods.SetLegalServices(services, tolerances, request.MID))
                .Check(methods => _methodSelectionRepository.AddOrUpdateAsync(methods, cancellationToken, true, false))
                .Map(methods => _mapper.Map<MethodSelectionEssence, MethodSelectionDto>(methods));
        }
    }
}
