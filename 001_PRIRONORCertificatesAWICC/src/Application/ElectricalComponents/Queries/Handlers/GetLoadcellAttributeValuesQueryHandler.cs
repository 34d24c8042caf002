/*
 * Answers the load-cell attribute-values query by asking the load-cell values provider for its
 * manufacturers, models and types and returning them together in one LoadcellAttributeValues
 * object.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ElectricalComponents.Queries.Handlers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents;

    public class GetLoadcellAttributeValuesQueryHandler : IRequestHandler<GetLoadcellAttributeValuesQuery, LoadcellAttributeValues>
    {
        private readonly IElectricComponentLoadcellValuesProvider _loadcellValuesProvider;

        public GetLoadcellAttributeValuesQueryHandler(IElectricComponentLoadcellValuesProvider loadcellValuesProvider)
        {
            _loadcellValuesProvider = loadcellValuesProvider ?? throw new ArgumentNullException(nameof(loadcellValuesProvider));
        }

        /// <summary>
        /// The request object is never read, so every query gets the same provider lists.
        /// </summary>
        public async Task<LoadcellAttributeValues> Handle(GetLoadcellAttributeValuesQuery request, CancellationToken cancellationToken)
        {
            // The three provider calls inside the initializer are awaited in sequence, and if any
            // of them throws or is cancelled, the exception propagates and nothing is returned.
            LoadcellAttributeValues result = new LoadcellAttributeValues
            {
                Manufacturers = await _loadcellValuesProvider.GetManufacturers(cancellationToken).ConfigureAwait(true),
                Models = await _loadcellValuesProvider.GetModels(cancellationToken).ConfigureAwait(true),
                Types = await _loadcellValuesProvider.GetTypes(cancellationToken).ConfigureAwait(true)
            };

            return result;
        }
    }
}
