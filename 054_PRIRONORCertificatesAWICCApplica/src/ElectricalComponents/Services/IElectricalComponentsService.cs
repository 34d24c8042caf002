/*
 * Declares asynchronous, cancellable lookups for electrical component types. Four of them (IPC,
 * motor, terminal and loadcell types) return list DTOs from their own query namespaces. The other
 * three (system control, RTC and junction box types) return plain string arrays.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetIpcTypes;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetMotorTypes;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetTerminalTypes;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetLoadcellTypes;

namespace PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Services;

public interface IElectricalComponentsService
{
    /// <summary>
    /// Returns a list DTO rather than bare strings, so callers get the shape defined by the
    /// GetIpcTypes query.
    /// </summary>
    Task<IpcTypeListDto> GetIpcTypesAsync(CancellationToken cancellationToken);

    /// <summary>
    /// This lookup and the two below return names only, with no DTO wrapper.
    /// </summary>
    Task<string[]> GetSystemControlTypesAsync(CancellationToken cancellationToken);

    Task<string[]> GetRtcTypesAsync(CancellationToken cancellationToken);
    
    Task<string[]> GetJunctionBoxTypesAsync(CancellationToken cancellationToken);
    
    Task<MotorTypeListDto> GetMotorTypesAsync(CancellationToken cancellationToken);
    
    Task<TerminalTypeListDto> GetTerminalTypesAsync(CancellationToken cancellationToken);
    
    Task<LoadcellTypeListDto> GetLoadcellTypesAsync(CancellationToken cancellationToken);
}
