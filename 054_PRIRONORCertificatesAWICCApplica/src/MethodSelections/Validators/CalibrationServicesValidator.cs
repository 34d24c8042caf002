/*
 * Binds the generic DataValidator to CalibrationServicesDto and CalibrationServicesCandidate. It
 * declares no rules of its own, so all validation behaviour is inherited from the base.
 */
using NorreRo.Common.Application;
using NorreRo.Common.Domain;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Validators
{
    public sealed class CalibrationServicesValidator 
        : DataValidator<CalibrationServicesDto, CalibrationServicesCandidate>
    {
        /// <summary>
        /// Both factories go to the base unchanged, with no null checks here.
        /// </summary>
        public CalibrationServicesValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory)
            : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
