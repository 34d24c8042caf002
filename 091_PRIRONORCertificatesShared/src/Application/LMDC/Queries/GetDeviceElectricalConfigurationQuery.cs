/*
 * The namespace keeps this apart from the same-named AWICC record, and it is the one the
 * Queries.Handlers handler resolves to.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

namespace PRIRONOR.Certificates.Shared.Application.LMDC.Queries;

public sealed record GetDeviceElectricalConfigurationQuery : IRequest<DirectConnectionResultDto<DeviceElectricalConfigurationDto>> { }
