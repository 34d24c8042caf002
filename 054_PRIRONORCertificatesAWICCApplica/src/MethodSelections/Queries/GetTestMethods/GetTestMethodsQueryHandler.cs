/*
 * Answers a MediatR query for the test methods: it loads the method selection from the repository,
 * takes its TestMethods part and maps that into a TestMethodsDto. Dependencies and the request are
 * checked for null up front, and a failed load passes its IValidationState through without
 * mapping.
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

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestMethods
{
    public class GetTestMethodsQueryHandler : IRequestHandler<GetTestMethodsQuery, Result<TestMethodsDto, IValidationState>>
    {
        private readonly IMethodSelectionRepository _methodSelectionRepository;
        private readonly ITypeMapper _mapper;

        public GetTestMethodsQueryHandler(
            IMethodSelectionRepository methodSelectionRepository,
            ITypeMapper mapper)
        {
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        public Task<Result<TestMethodsDto, IValidationState>> Handle(GetTestMethodsQuery request, CancellationToken cancellationToken)
        {
            // Handle is not an async method, so this is thrown synchronously and callers see it
            // before any task exists.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Only the TestMethods value is handed to the mapper, typed as TestMethodsEssence, and
            // the rest of the loaded selection is ignored here.
            return _methodSelectionRepository
                .GetAsync(cancellationToken)
                .Map(
                    methods => _mapper.Map<TestMethodsEssence, TestMethodsDto>(methods.TestMethods)
                );
        }
    }
}
