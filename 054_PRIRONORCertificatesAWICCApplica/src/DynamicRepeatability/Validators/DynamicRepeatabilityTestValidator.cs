/*
 * Pairs DynamicRepeatabilityDto with DynamicRepeatabilityTestCandidate under DataValidator, which
 * holds all of the validation logic. The constructor only forwards the specification factory and
 * type mapper factory to that base class.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Queries.GetDynamicRepeatability;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.Candidates;
using NorreRo.Common.Application;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.DDD.Core.Domain;

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Validators
{
    public class DynamicRepeatabilityTestValidator : DataValidator<DynamicRepeatabilityDto, DynamicRepeatabilityTestCandidate>
    {
        public DynamicRepeatabilityTestValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory)
            : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
