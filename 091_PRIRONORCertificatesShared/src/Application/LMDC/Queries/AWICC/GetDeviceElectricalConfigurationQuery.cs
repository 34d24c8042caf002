/*
 * Parameterless MediatR request for the device's electrical configuration, answered inside a
 * direct-connection result wrapper.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

namespace PRIRONOR.Certificates.Shared.Application.LMDC.Queries.AWICC;

public sealed record GetDeviceElectricalConfigurationQuery : IRequest<DirectConnectionResultDto<DeviceElectricalConfigurationDto>> { }
