/*
 * A MediatR request with no parameters, answered with either a device header DTO or a validation
 * state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceHeaderInfo
{
    public class GetDeviceHeaderInfoReadModelQuery: IRequest<Result<DeviceHeaderInfoDto, IValidationState>>
    {
    }
}
