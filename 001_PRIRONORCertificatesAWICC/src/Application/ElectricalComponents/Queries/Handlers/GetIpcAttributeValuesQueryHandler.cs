/*
 * Answers the IPC attribute-values query by asking the IPC values provider for each selectable
 * list and packing the five results into one IpcAttributeValues object.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ElectricalComponents.Queries.Handlers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents;

    public class GetIpcAttributeValuesQueryHandler : IRequestHandler<GetIpcAttributeValuesQuery, IpcAttributeValues>
    {
        private readonly IElectricComponentIpcValuesProvider _ipcValuesProvider;

        public GetIpcAttributeValuesQueryHandler(IElectricComponentIpcValuesProvider ipcValuesProvider)
        {
            _ipcValuesProvider = ipcValuesProvider ?? throw new ArgumentNullException(nameof(ipcValuesProvider));
        }

        public async Task<IpcAttributeValues> Handle(GetIpcAttributeValuesQuery request, CancellationToken cancellationToken)
        {
            // The request object is never read, so every query gets the same five provider lists.
            IpcAttributeValues values = new IpcAttributeValues();
            // The five calls are awaited one after another, so each list is fetched only after the
            // previous one finishes, and a failure or cancellation in any call aborts the whole
            // query.
            values.Manufacturers = await _ipcValuesProvider.GetManufacturers(cancellationToken).ConfigureAwait(true);
            values.Models = await _ipcValuesProvider.GetModels(cancellationToken).ConfigureAwait(true);
            values.AppSoftVersions = await _ipcValuesProvider.GetApplicationSoftwareVersions(cancellationToken).ConfigureAwait(true);
            values.OSes = await _ipcValuesProvider.GetOperatingSystems(cancellationToken).ConfigureAwait(true);
            values.OsRevisions = await _ipcValuesProvider.GetOperatingSystemsRevisions(cancellationToken).ConfigureAwait(true);

            return values;
        }
    }
}
