/*
 * Empty MediatR request for the preventative maintenance DTO; it carries no identifier, and the
 * handler loads the record without one.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Queries.GetPreventativeMaintenance
{
    public class GetPreventativeMaintenanceQuery : IRequest<PreventativeMaintenanceDto>
    {
   
    }
}
