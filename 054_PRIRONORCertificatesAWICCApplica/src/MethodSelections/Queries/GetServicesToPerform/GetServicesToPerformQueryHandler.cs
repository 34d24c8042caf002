/*
 * Answers a MediatR query by loading the method selection from the repository and converting it
 * into a ServicesToPerformDto with the type mapper. The constructor rejects null dependencies, and
 * Handle rejects a null request before it calls the repository. A failed load keeps its
 * IValidationState and skips the mapping step.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetServicesToPerform
{
    public class GetServicesToPerformQueryHandler : IRequestHandler<GetServicesToPerformQuery, Result<ServicesToPerformDto, IValidationState>>
    {
        private readonly IMethodSelectionRepository _methodSelectionRepository;
        private readonly ITypeMapper _mapper;

        public GetServicesToPerformQueryHandler(
            IMethodSelectionRepository methodSelectionRepository,
            ITypeMapper mapper)
        {
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public Task<Result<ServicesToPerformDto, IValidationState>> Handle(GetServicesToPerformQuery request, CancellationToken cancellationToken)
        {
            // Handle is not async, so this exception reaches the caller directly instead of being
            // stored in the returned task.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Map runs the mapper only on success. It passes the whole MethodSelectionEssence, so
            // the mapping alone decides which parts of it reach the DTO.
            return _methodSelectionRepository
                .GetAsync(cancellationToken)
                .Map(
                    methodSelection => _mapper.Map<MethodSelectionEssence, ServicesToPerformDto>(methodSelection)
                );
        }
    }
}
