/*
 * Supplies the option lists for electrical component types: IPC, terminal, motor and VFD, load
 * cell, system control, RTC and junction box. Each list is read from an embedded text resource
 * through LoadFromResource in the base class. Methods that return one list pass the resource
 * through unchanged. Methods that return a DTO start every read at once, wait on them with
 * Task.WhenAll and wrap each array in a read-only collection. Nothing is cached, so each call
 * reads the resources again, and calls share no state.
 */
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetIpcTypes;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetLoadcellTypes;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetMotorTypes;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Queries.GetTerminalTypes;
using PRIRONOR.Certificates.AWICC.Application.Context.ElectricalComponents.Services;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.FilesServices
{
    /// <summary>
    /// The base class finds resources by this class's namespace, so moving the class to another
    /// namespace changes where its ".txt" resources are looked up.
    /// </summary>
    internal class ElectricalComponentsFileService : FileValuesServiceBase, IElectricalComponentsService
    {
        public async Task<IpcTypeListDto> GetIpcTypesAsync(CancellationToken cancellationToken)
        {
            // All three reads start before any await, so they run concurrently. A missing or
            // unreadable resource faults its task with InfrastructureFileServiceException naming
            // that resource.
            Task<string[]> manTask = LoadFromResource("IpcManufacturers", cancellationToken);
            Task<string[]> modTask = LoadFromResource("IpcModels", cancellationToken);
            Task<string[]> opTask = LoadFromResource("IpcOSes", cancellationToken);
            // If any read fails, awaiting WhenAll rethrows the first failure and no DTO is built,
            // even when the other lists loaded.
            await Task.WhenAll(manTask, modTask, opTask).ConfigureAwait(false);
            // Every task has finished by this point, so awaiting it again only unwraps its array
            // without waiting, and each array becomes a read-only view.
            return new IpcTypeListDto
            {
                Manufacturers = new ReadOnlyCollection<string>(await manTask.ConfigureAwait(false)),
                Models = new ReadOnlyCollection<string>(await modTask.ConfigureAwait(false)),
                OperatingSystems = new ReadOnlyCollection<string>(await opTask.ConfigureAwait(false))
            };
        }

        /// <summary>
        /// Single-list lookups return the array from LoadFromResource as it is, with blank lines
        /// already dropped, so callers get a plain array rather than a read-only collection.
        /// </summary>
        public async Task<string[]> GetSystemControlTypesAsync(CancellationToken cancellationToken)
        {
            return await LoadFromResource("SystemControlTypes", cancellationToken).ConfigureAwait(false);
        }

        public async Task<string[]> GetRtcTypesAsync(CancellationToken cancellationToken)
        {
            return await LoadFromResource("RtcModels", cancellationToken).ConfigureAwait(false);
        }

        public async Task<TerminalTypeListDto> GetTerminalTypesAsync(CancellationToken cancellationToken)
        {
            Task<string[]> manTask = LoadFromResource("TerminalManufacturers", cancellationToken);
            Task<string[]> modTask = LoadFromResource("TerminalModels", cancellationToken);
            // Both lists must load for a result to be returned, and a failure in either one fails
            // the whole call.
            await Task.WhenAll(manTask, modTask).ConfigureAwait(false);
            return new TerminalTypeListDto
            {
                Manufacturers = new ReadOnlyCollection<string>(await manTask.ConfigureAwait(false)),
                Models = new ReadOnlyCollection<string>(await modTask.ConfigureAwait(false))
            };
        }

        public async Task<MotorTypeListDto> GetMotorTypesAsync(CancellationToken cancellationToken)
        {
            Task<string[]> manTask = LoadFromResource("MotorManufacturers", cancellationToken);
            Task<string[]> modTask = LoadFromResource("MotorModels", cancellationToken);
            // The VFD manufacturer and model lists come from their own resources but are returned
            // in the motor DTO next to the motor lists.
            Task<string[]> vfdManTask = LoadFromResource("VFDManufacturers", cancellationToken);
            Task<string[]> vfdModTask = LoadFromResource("VFDModels", cancellationToken);
            // All four reads must succeed before the DTO is built.
            await Task.WhenAll(manTask, modTask, vfdManTask, vfdModTask).ConfigureAwait(false);
            return new MotorTypeListDto
            {
                Manufacturers = new ReadOnlyCollection<string>(await manTask.ConfigureAwait(false)),
                Models = new ReadOnlyCollection<string>(await modTask.ConfigureAwait(false)),
                VFDManufacturers = new ReadOnlyCollection<string>(await vfdManTask.ConfigureAwait(false)),
                VFDModels = new ReadOnlyCollection<string>(await vfdModTask.ConfigureAwait(false)),
            };
        }

        public async Task<string[]> GetJunctionBoxTypesAsync(CancellationToken cancellationToken)
        {
            return await LoadFromResource("JunctionBoxTypes", cancellationToken).ConfigureAwait(false);
        }

        public async Task<LoadcellTypeListDto> GetLoadcellTypesAsync(CancellationToken cancellationToken)
        {
            Task<string[]> manTask = LoadFromResource("LoadcellManufacturers", cancellationToken);
            Task<string[]> modTask = LoadFromResource("LoadcellModels", cancellationToken);
            Task<string[]> typeTask = LoadFromResource("LoadcellTypes", cancellationToken);
            // Manufacturers, models and load cell types are separate resources, so the three lists
            // are not linked by position or length.
            await Task.WhenAll(manTask, modTask, typeTask).ConfigureAwait(false);
            return new LoadcellTypeListDto
            {
                Manufacturers = new ReadOnlyCollection<string>(await manTask.ConfigureAwait(false)),
                Models = new ReadOnlyCollection<string>(await modTask.ConfigureAwait(false)),
                Types = new ReadOnlyCollection<string>(await typeTask.ConfigureAwait(false))
            };
        }
    }
}
