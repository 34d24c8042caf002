/*
 * Validates UpdateDeviceCommand entirely through DataValidator, parameterised with
 * DeviceCandidate. The class adds no logic of its own and only forwards the specification and
 * type-mapper factories to the base constructor.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Validators
{
    using NorreRo.Common.Application;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.UpdateDevice;
    using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
    using PRIRONOR.Certificates.DDD.Core.Domain;
    using PRIRONOR.TypeMapping;

    public class UpdateDeviceValidator : DataValidator<UpdateDeviceCommand, DeviceCandidate>
    {
        public UpdateDeviceValidator(ISpecificationFactory specificationFactory, ITypeMapperFactory typeMapperFactory)
            : base(specificationFactory, typeMapperFactory)
        {
        }
    }
}
