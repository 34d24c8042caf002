/*
 * Answers the AWICC test-loads query by passing it straight to the injected direct-connection
 * proxy. The constructor rejects a null proxy and Handle rejects a null request, both with
 * ArgumentNullException. The cancellation token is passed through unchanged.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using MediatR;
using PRIRONOR.Certificates.Shared.Services.LMDC;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

namespace PRIRONOR.Certificates.Shared.Application.LMDC.Queries.AWICC.Handlers;

public sealed class GetDeviceTestLoadsConfigurationQueryHandler: IRequestHandler<GetDeviceTestLoadsConfigurationQuery, DirectConnectionResultDto<DeviceTestLoadsConfigurationDto>>
{
    readonly IDirectConnectionProxy _proxy;

    public GetDeviceTestLoadsConfigurationQueryHandler(IDirectConnectionProxy proxy)
    {
        _proxy = proxy ?? throw new ArgumentNullException(nameof(proxy));
    }

    public Task<DirectConnectionResultDto<DeviceTestLoadsConfigurationDto>> Handle(GetDeviceTestLoadsConfigurationQuery request, CancellationToken cancellationToken)
    {
        if (request is null)
            throw new ArgumentNullException(nameof(request));

        // The proxy's task is returned as is, without awaiting, so its outcome reaches the caller
        // through that same task.
        return _proxy.GetDeviceTestLoadsConfiguration(cancellationToken);
    }
}
