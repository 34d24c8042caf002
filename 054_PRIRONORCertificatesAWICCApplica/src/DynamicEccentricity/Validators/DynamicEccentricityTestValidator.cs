/*
 * Declares the validator for dynamic eccentricity test DTOs; it adds no logic of its own and
 * leaves all validation to the DataValidator base, typed with the DTO and its candidate type.
 */
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Dto;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Validators
{
    public class DynamicEccentricityTestValidator : DataValidator<DynamicEccentricityTestDto, DynamicEccentricityTestCandidate>
    {
        /// <summary>
        /// Both factories go straight to the base constructor, with no null checks here.
        /// </summary>
        public DynamicEccentricityTestValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory)
            : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
