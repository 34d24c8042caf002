/*
 * MediatR request carrying a stage string; its handler answers with a ProgressDataDto.
 */
using MediatR;

using PRIRONOR.Certificates.AWICC.Application.Context.Progress.Dto;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Progress.Queries;

public record GetProgressDataQuery(string Stage) : IRequest<ProgressDataDto>;
