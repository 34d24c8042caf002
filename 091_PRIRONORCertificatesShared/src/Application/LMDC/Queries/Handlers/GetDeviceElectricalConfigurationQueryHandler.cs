/*
 * Handles the electrical-configuration query declared in the Queries namespace, the one that
 * namespace lookup resolves to here. It delegates to the proxy in the same way as its AWICC twin:
 * null checks first, then the proxy's task is returned directly with the caller's cancellation
 * token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.Certificates.Shared.Services.LMDC;

namespace PRIRONOR.Certificates.Shared.Application.LMDC.Queries.Handlers;

public sealed class GetDeviceElectricalConfigurationQueryHandler: IRequestHandler<GetDeviceElectricalConfigurationQuery, DirectConnectionResultDto<DeviceElectricalConfigurationDto>>
{
    readonly IDirectConnectionProxy _proxy;

    public GetDeviceElectricalConfigurationQueryHandler(IDirectConnectionProxy proxy)
    {
        _proxy = proxy ?? throw new ArgumentNullException(nameof(proxy));
    }

    public Task<DirectConnectionResultDto<DeviceElectricalConfigurationDto>> Handle(GetDeviceElectricalConfigurationQuery request, CancellationToken cancellationToken)
    {
        if (request is null)
            throw new ArgumentNullException(nameof(request));

        // Both electrical-configuration query types end up on this same proxy method.
        return _proxy.GetDeviceElectricalConfiguration(cancellationToken);
    }
}
