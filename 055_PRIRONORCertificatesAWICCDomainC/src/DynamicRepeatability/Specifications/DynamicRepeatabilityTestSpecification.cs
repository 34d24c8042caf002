using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Specifications
{
    /// <summary>
    /// Checks a dynamic repeatability test as the screen holds it, through DynamicRepeatabilityTest.Validate, with the
    /// indication source of the method selection.
    /// </summary>
    public class DynamicRepeatabilityTestSpecification : ISpecification<DynamicRepeatabilityTestCandidate>
    {
        private readonly IDynamicNumberOfWeighingsService _numberOfWeighingsService;
        private readonly IAWIIndicationService _indicationService;
        private readonly IMethodSelectionReadModelRepository _methodSelectionReadModelRepository;

        public DynamicRepeatabilityTestSpecification(IDynamicNumberOfWeighingsService numberOfWeighingsService,
            IAWIIndicationService indicationService, IMethodSelectionReadModelRepository methodSelectionReadModelRepository)
        {
            _numberOfWeighingsService = numberOfWeighingsService ?? throw new ArgumentNullException(nameof(numberOfWeighingsService));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
            _methodSelectionReadModelRepository = methodSelectionReadModelRepository ?? throw new ArgumentNullException(nameof(methodSelectionReadModelRepository));
        }

        public Result<Unit, IValidationState> IsSatisfiedBy(DynamicRepeatabilityTestCandidate candidate)
        {
            var methodSelection = _methodSelectionReadModelRepository.GetReadModelAsync().GetAwaiter().GetResult();
            return DynamicRepeatabilityTest.Validate(candidate,
                methodSelection.TestMethods.IndicationCollectMethod == IndicationCollectMethod.USB.Name, _numberOfWeighingsService, _indicationService);
        }
    }
}
