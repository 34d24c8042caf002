/*
 * Declares the validator that pairs the shared test load DTO with the test load candidate. It adds
 * no logic and passes its two factories on to the DataValidator base.
 */
#region
using PRIRONOR.TypeMapping;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
#endregion

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Validators
{
    public class NAWITestLoadValidator
        : DataValidator<TestLoadDto, NAWITestLoadCandidate>
    {
        public NAWITestLoadValidator(
            ISpecificationFactory specificationFactory,
            ITypeMapperFactory typeMapperFactory)
            : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
