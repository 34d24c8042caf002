/*
 * Specializes DataValidator for SafetyDto and SafetyCandidate. It adds no members, so any
 * validation it runs comes from the base class.
 */
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using Dto = PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos.SafetyDto;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Validators
{
    public class SafetyValidator : DataValidator<Dto, SafetyCandidate>
    {
        /// <summary>
        /// Hands both injected factories on to the base constructor unchanged.
        /// </summary>
        public SafetyValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory) : base(specificationFactory, typeMapperFactory) { }
    }
}
