/*
 * Binds the generic DataValidator to TestMethodsDto and TestMethodsCandidate. All validation
 * behaviour is inherited from the base class.
 */
using NorreRo.Common.Application;
using NorreRo.Common.Domain;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Validators
{
    public class TestMethodsValidator 
        : DataValidator<TestMethodsDto, TestMethodsCandidate>
    {
        /// <summary>
        /// The class is not sealed, and both factories are passed to the base unchanged.
        /// </summary>
        public TestMethodsValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory)
            : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
