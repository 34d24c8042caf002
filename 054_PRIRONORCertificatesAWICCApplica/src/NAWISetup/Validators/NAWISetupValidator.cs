/*
 * Binds the generic DataValidator to NAWIControlInstrumentSetupDto and
 * NAWIControlInstrumentSetupCandidate and adds no rules of its own. Any checking comes from the
 * base class.
 */
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.Validators
{
    public class NAWISetupValidator : DataValidator<NAWIControlInstrumentSetupDto, NAWIControlInstrumentSetupCandidate>
    {
        /// <summary>
        /// Passes both factories straight to the base constructor, with no checks of its own here.
        /// </summary>
        public NAWISetupValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory)
            : base(specificationFactory, typeMapperFactory)
        {
        }

    }
}
