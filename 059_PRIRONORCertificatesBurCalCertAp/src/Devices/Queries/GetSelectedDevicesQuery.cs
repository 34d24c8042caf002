/*
 * Defines a parameterless MediatR query for the currently selected devices and its handler. The
 * handler loads the device read models from the query repository and, only when that succeeds,
 * splits them into titrator and burette drive serial number collections; a failed repository
 * result is returned unchanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.Devices.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ReadModels;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.BurCalCert.Application.Devices.Queries;

/// <summary>
/// Query to return the currently selected devices.
/// </summary>
public sealed record GetSelectedDevicesQuery : 
    IRequest<Result<SelectedDevicesDto, IValidationState>>
{ }

public sealed class GetSelectedDevicesQueryHandler : 
    IRequestHandler<GetSelectedDevicesQuery, Result<SelectedDevicesDto,IValidationState>>
{
    private readonly IDevicesQueryRepository _deviceDetailsRepository;
    public GetSelectedDevicesQueryHandler(
        IDevicesQueryRepository devicesQueryRepository)
    {
        _deviceDetailsRepository = devicesQueryRepository.ThrowIfNull(nameof(devicesQueryRepository));
    }
        
    public async Task<Result<SelectedDevicesDto,IValidationState>> Handle(
            GetSelectedDevicesQuery request, CancellationToken cancellationToken)
    {
        // ThrowIfNull makes a null request throw before the repository is called.
        request = request.ThrowIfNull(nameof(request));

        // Map runs BuildResponse only on a successful result, so BuildResponse never sees a failed
        // load.
        return await _deviceDetailsRepository.GetDeviceReadModels(cancellationToken)
            .Map(BuildResponse)
            .ConfigureAwait(false);
    }

    private static SelectedDevicesDto BuildResponse(ReadOnlyCollection<DeviceReadModel> devices)
    {
        // The same read model collection is filtered twice, once per component type, and each
        // subset is reduced to its serial numbers.
        var titrators = devices.GetTitrators().ToSerialNumberCollection();
        var buretteDrives = devices.GetBuretteDrives().ToSerialNumberCollection();

        return new SelectedDevicesDto(titrators, buretteDrives);
    }
}
