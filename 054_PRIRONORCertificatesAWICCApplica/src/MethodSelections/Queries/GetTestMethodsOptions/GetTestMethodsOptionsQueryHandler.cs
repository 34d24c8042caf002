/*
 * Loads the method selection and maps its TestMethods part into a TestMethodsOptionsDto to answer
 * a MediatR query. It reads the same source as the test-methods query but targets a different DTO,
 * so the shape of the result comes entirely from the mapper's TestMethodsEssence to
 * TestMethodsOptionsDto mapping.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestMethodsOptions
{
    public class GetTestMethodsOptionsQueryHandler : IRequestHandler<GetTestMethodsOptionsQuery, Result<TestMethodsOptionsDto, IValidationState>>
    {
        private readonly IMethodSelectionRepository _methodSelectionRepository;
        private readonly ITypeMapper _mapper;

        public GetTestMethodsOptionsQueryHandler(
            IMethodSelectionRepository methodSelectionRepository,
            ITypeMapper mapper)
        {
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public Task<Result<TestMethodsOptionsDto, IValidationState>> Handle(GetTestMethodsOptionsQuery request, CancellationToken cancellationToken)
        {
            // A null request fails fast with an exception thrown straight from Handle, not with a
            // failed Result.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Map is skipped when GetAsync returns a failure, so repository validation errors
            // reach the caller unchanged and the mapper never sees a missing value.
            return _methodSelectionRepository
                .GetAsync(cancellationToken)
                .Map(
                    methods => _mapper.Map<TestMethodsEssence, TestMethodsOptionsDto>(methods.TestMethods)
                );
        }
    }
}
