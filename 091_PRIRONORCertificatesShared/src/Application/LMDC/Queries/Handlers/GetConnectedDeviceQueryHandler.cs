/*
 * Answers the connected-device query by delegating to the injected direct-connection proxy and
 * returning its task unawaited. A null proxy fails at construction and a null request fails in
 * Handle, both with ArgumentNullException. The cancellation token passes through untouched.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using MediatR;
using PRIRONOR.Certificates.Shared.Services.LMDC;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;

namespace PRIRONOR.Certificates.Shared.Application.LMDC.Queries.Handlers;

public class GetConnectedDeviceQueryHandler : IRequestHandler<GetConnectedDeviceQuery, DirectConnectionResultDto<ConnectedDeviceDto>>
{
    private readonly IDirectConnectionProxy _proxy;

    public GetConnectedDeviceQueryHandler(IDirectConnectionProxy proxy)
    {
        _proxy = proxy ?? throw new ArgumentNullException(nameof(proxy));
    }

    public Task<DirectConnectionResultDto<ConnectedDeviceDto>> Handle(GetConnectedDeviceQuery request, CancellationToken cancellationToken)
    {
        if (request is null)
            throw new ArgumentNullException(nameof(request));

        return _proxy.GetConnectedDevice(cancellationToken);
    }
}
