/*
 * Parameterless request for the currently connected device, answered inside a direct-connection
 * result.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;

namespace PRIRONOR.Certificates.Shared.Application.LMDC.Queries;

public sealed record GetConnectedDeviceQuery : IRequest<DirectConnectionResultDto<ConnectedDeviceDto>> { }
