/*
 * Declares the validator that pairs the pre-test DTO with its domain candidate type. All of its
 * behaviour comes from the DataValidator base.
 */
#region
using PRIRONOR.TypeMapping;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.AWICC.Domain.Context.NAWIControlInstrument.Candidates;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
#endregion

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Validators
{
    public class NAWIControlInstrumentValidator
        : DataValidator<NAWIControlInstrumentPreTestDto, NAWIControlInstrumentPreTestCandidate>
    {
        /// <summary>
        /// Hands both factories to the base constructor unchanged and does no null checks of its
        /// own.
        /// </summary>
        public NAWIControlInstrumentValidator(
            ISpecificationFactory specificationFactory,
            ITypeMapperFactory typeMapperFactory)
            : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
