/*
 * Binds the generic DataValidator to MethodSelectionDto and MethodSelectionCandidate. All
 * validation behaviour is inherited from the base class.
 */
using NorreRo.Common.Application;
using NorreRo.Common.Domain;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Validators
{
    public class MethodSelectionValidator 
        : DataValidator<MethodSelectionDto, MethodSelectionCandidate>
    {
        /// <summary>
        /// Unlike the sealed validators, this class can be subclassed; both factories go to the
        /// base unchanged.
        /// </summary>
        public MethodSelectionValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory)
            : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
