/*
 * Answers the tolerances query by loading the method selection aggregate and converting the whole
 * aggregate into a TolerancesToApplyDto through the injected type mapper. The mapping sits inside
 * Map, so it runs only when the repository load succeeds. A failed load returns its validation
 * state unchanged.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Threading;
using System.Threading.Tasks;
using TI = PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTolerancesToApply
{
    public class GetTolerancesToApplyQueryHandler
            : IRequestHandler<GetTolerancesToApplyQuery, Result<TI.TolerancesToApplyDto, IValidationState>>
    {
        private readonly IMethodSelectionRepository _methodSelectionRepository;
        private readonly TypeMapping.ITypeMapper _mapper;

        public GetTolerancesToApplyQueryHandler(
            IMethodSelectionRepository methodSelectionRepository,
            TypeMapping.ITypeMapper mapper)
        {
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public Task<Result<TI.TolerancesToApplyDto, IValidationState>> Handle(
            GetTolerancesToApplyQuery request,
            CancellationToken cancellationToken)
        {
            // The null check runs before any repository call, and the request carries no other
            // data used here.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            return
                _methodSelectionRepository
                    .GetAsync(cancellationToken)
                    .Map<MethodSelectionEssence, TI.TolerancesToApplyDto, IValidationState>(methods =>
                        _mapper.Map<MethodSelectionEssence, TI.TolerancesToApplyDto>(methods));
        }
    }
}
