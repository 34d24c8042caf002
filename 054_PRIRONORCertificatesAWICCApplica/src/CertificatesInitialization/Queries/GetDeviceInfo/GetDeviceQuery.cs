/*
 * MediatR request with no parameters; its handler returns the DeviceInfoDto directly, not wrapped
 * in a validation result.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo
{

    public class GetDeviceQuery : IRequest<DeviceInfoDto>
    {
    }
}
