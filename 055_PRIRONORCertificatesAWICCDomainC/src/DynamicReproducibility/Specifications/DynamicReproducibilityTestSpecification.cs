using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Specifications
{
    /// <summary>
    /// Checks a dynamic reproducibility test as the screen holds it, through DynamicReproducibilityTest.Validate.
    /// </summary>
    public class DynamicReproducibilityTestSpecification : ISpecification<DynamicReproducibilityTestCandidate>
    {
        private readonly IDynamicNumberOfWeighingsService _numberOfWeighingsService;
        private readonly IAWIIndicationService _indicationService;

        public DynamicReproducibilityTestSpecification(IDynamicNumberOfWeighingsService numberOfWeighingsService, IAWIIndicationService indicationService)
        {
            _numberOfWeighingsService = numberOfWeighingsService ?? throw new ArgumentNullException(nameof(numberOfWeighingsService));
            _indicationService = indicationService ?? throw new ArgumentNullException(nameof(indicationService));
        }

        public Result<Unit, IValidationState> IsSatisfiedBy(DynamicReproducibilityTestCandidate candidate) =>
            DynamicReproducibilityTest.Validate(candidate, _numberOfWeighingsService, _indicationService);
    }
}
