/*
 * Serves the pick lists for electrical component types. The base class's LoadFromResource reads
 * each list under a string key and returns it as an array. Single-list lookups hand that array
 * straight back. Grouped lookups start all their loads at once, wait for every one, then wrap each
 * array in a read-only collection on the matching DTO property. Every method passes the caller's
 * cancellation token to each load, and the class keeps no state between calls.
 */
using System;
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
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Class is instantiated via dependency injection")]
    internal class ElectricalComponentsService : FileValuesServiceBase, IElectricalComponentsService
    {
        /// <summary>
        /// Gathers the manufacturer, model and operating system lists for industrial PCs into one
        /// DTO; the three keys do not depend on each other, so their loads run concurrently.
        /// </summary>
        public async Task<IpcTypeListDto> GetIpcTypesAsync(CancellationToken cancellationToken)
        {
            // Each load starts here without being awaited, so all three run side by side; awaiting
            // them one after another instead would make the total time the sum of the loads.
            var manTask = LoadFromResource("IpcManufacturers", cancellationToken);
            var modTask = LoadFromResource("IpcModels", cancellationToken);
            var opTask = LoadFromResource("IpcOSes", cancellationToken);

            // If any load faults or is cancelled, awaiting WhenAll throws and no DTO is built;
            // past this point every task has completed.
            await Task.WhenAll(manTask, modTask, opTask).ConfigureAwait(false);

            // The awaits below only unwrap results of tasks that have already finished, so they
            // never pause; ReadOnlyCollection wraps each array rather than copying it.
            return new IpcTypeListDto
            {
                Manufacturers = new ReadOnlyCollection<string>(await manTask.ConfigureAwait(false)),
                Models = new ReadOnlyCollection<string>(await modTask.ConfigureAwait(false)),
                OperatingSystems = new ReadOnlyCollection<string>(await opTask.ConfigureAwait(false))
            };
        }

        /// <summary>
        /// Single-list lookups return the loaded array as is, with no read-only wrapper, so callers
        /// get the same array instance the base class produced.
        /// </summary>
        public async Task<string[]> GetSystemControlTypesAsync(CancellationToken cancellationToken)
        {
            return await LoadFromResource("SystemControlTypes", cancellationToken).ConfigureAwait(false);
        }

        public async Task<string[]> GetRtcTypesAsync(CancellationToken cancellationToken)
        {
            return await LoadFromResource("RtcModels", cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Same pattern as the PC lookup, with two lists that load concurrently.
        /// </summary>
        public async Task<TerminalTypeListDto> GetTerminalTypesAsync(CancellationToken cancellationToken)
        {
            var manTask = LoadFromResource("TerminalManufacturers", cancellationToken);
            var modTask = LoadFromResource("TerminalModels", cancellationToken);

            await Task.WhenAll(manTask, modTask).ConfigureAwait(false);

            return new TerminalTypeListDto
            {
                Manufacturers = new ReadOnlyCollection<string>(await manTask.ConfigureAwait(false)),
                Models = new ReadOnlyCollection<string>(await modTask.ConfigureAwait(false))
            };
        }

        /// <summary>
        /// Four concurrent loads, motor manufacturers and models plus VFD manufacturers and models;
        /// the MotorTypeListDto is filled only after all four succeed.
        /// </summary>
        public async Task<MotorTypeListDto> GetMotorTypesAsync(CancellationToken cancellationToken)
        {
            var manTask = LoadFromResource("MotorManufacturers", cancellationToken);
            var modTask = LoadFromResource("MotorModels", cancellationToken);
            var vfdManTask = LoadFromResource("VFDManufacturers", cancellationToken);
            var vfdModTask = LoadFromResource("VFDModels", cancellationToken);

            await Task.WhenAll(manTask, modTask, vfdManTask, vfdModTask).ConfigureAwait(false);

            return new MotorTypeListDto 
            {
                Manufacturers = new ReadOnlyCollection<string>(await manTask.ConfigureAwait(false)),
                Models = new ReadOnlyCollection<string>(await modTask.ConfigureAwait(false)),
                VFDManufacturers = new ReadOnlyCollection<string>(await vfdManTask.ConfigureAwait(false)),
                VFDModels = new ReadOnlyCollection<string>(await vfdModTask.ConfigureAwait(false))
            };
        }

        public async Task<string[]> GetJunctionBoxTypesAsync(CancellationToken cancellationToken)
        {
            return await LoadFromResource("JunctionBoxTypes", cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Three concurrent loads for load cells, which fill Manufacturers, Models and Types in
        /// that order.
        /// </summary>
        public async Task<LoadcellTypeListDto> GetLoadcellTypesAsync(CancellationToken cancellationToken)
        {
            var manTask = LoadFromResource("LoadcellManufacturers", cancellationToken);
            var modTask = LoadFromResource("LoadcellModels", cancellationToken);
            var typeTask = LoadFromResource("LoadcellTypes", cancellationToken);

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
