using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.TypeMapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetTestMethods
{
    /// <summary>
    /// Loads the single stored method selection, replaces its test methods, saves it and returns
    /// the resulting test methods, or the validation errors from the first step that fails.
    /// </summary>
    public class SetTestMethodsCommandHandler : IRequestHandler<SetTestMethodsCommand, Result<TestMethodsDto, IValidationState>>
    {
        private readonly IMethodSelectionRepository _methodSelectionRepository;
        private readonly ITypeMapper _mapper;

        public SetTestMethodsCommandHandler(IMethodSelectionRepository methodSelectionRepository, ITypeMapper mapper)
        {
            _methodSelectionRepository = methodSelectionRepository ?? throw new ArgumentNullException(nameof(methodSelectionRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        /// <summary>
        /// A null request is a programming error and throws; domain rejections come back as a
        /// failed Result instead.
        /// </summary>
        public Task<Result<TestMethodsDto, IValidationState>> Handle(SetTestMethodsCommand request, CancellationToken cancellationToken)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Each Check runs only when the step before it succeeded, so a rejected candidate is
            // never saved and the save result is never mapped.
            return _methodSelectionRepository.GetAsync(cancellationToken)
                .Check(method => method.SetTestMethods(_mapper.Map<TestMethodsDto, TestMethodsCandidate>(request.TestMethods)))
                .Check(methods => _methodSelectionRepository.AddOrUpdateAsync(methods, cancellationToken, true, false))
                .Map(methods => _mapper.Map<TestMethodsEssence, TestMethodsDto>(methods.TestMethods));
        }
    }
}
