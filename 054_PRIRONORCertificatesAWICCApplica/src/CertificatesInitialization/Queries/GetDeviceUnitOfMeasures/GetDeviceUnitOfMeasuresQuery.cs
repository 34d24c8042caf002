/*
 * MediatR request with no parameters; its handler answers with a DeviceUnitOfMeasuresReadModel
 * built from the device settings.
 */
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceUnitOfMeasures
{
    public class GetDeviceUnitOfMeasuresQuery : IRequest<DeviceUnitOfMeasuresReadModel>
    {
    }
}
