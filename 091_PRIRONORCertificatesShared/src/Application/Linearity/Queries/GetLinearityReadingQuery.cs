using MediatR;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Queries;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Linearity.Queries;

/// <summary>
/// Gets linearity test reading. 
/// </summary>
public record GetLinearityReadingQuery : GetReadingQuery
{
}
