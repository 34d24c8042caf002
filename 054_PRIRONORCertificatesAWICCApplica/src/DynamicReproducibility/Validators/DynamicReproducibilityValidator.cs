/*
 * Ties DynamicReproducibilityTestDto to DynamicReproducibilityTestCandidate for the shared
 * DataValidator base, which receives the specification and type-mapper factories. The class adds
 * no logic of its own.
 */
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Candidates;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Validators
{
    public class DynamicReproducibilityValidator : DataValidator<DynamicReproducibilityTestDto, DynamicReproducibilityTestCandidate>
    {
        public DynamicReproducibilityValidator(
            ISpecificationFactory specificationFactory,
            ITypeMapperFactory typeMapperFactory) : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
