/*
 * Parameterless request asking whether a stored preventative maintenance record exists.
 */
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Queries.GetPreventativeMaintenanceExists
{
    public sealed record GetPreventativeMaintenanceExistsQuery : IRequest<bool>;
}
