/*
 * Answers the terminal attribute-values query by asking the terminal values provider for its
 * manufacturers and versions and returning both in one TerminalAttributeValues object.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ElectricalComponents.Queries.Handlers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents;

    public class GetTerminalAttributeValuesQueryHandler : IRequestHandler<GetTerminalAttributeValuesQuery, TerminalAttributeValues>
    {
        private readonly IElectricComponentTerminalValuesProvider _componentTerminalValuesProvider;

        public GetTerminalAttributeValuesQueryHandler(IElectricComponentTerminalValuesProvider componentTerminalValuesProvider)
        {
            _componentTerminalValuesProvider = componentTerminalValuesProvider ?? throw new ArgumentNullException(nameof(componentTerminalValuesProvider));
        }

        /// <summary>
        /// The request object is never read, so every query gets the same provider lists.
        /// </summary>
        public async Task<TerminalAttributeValues> Handle(GetTerminalAttributeValuesQuery request, CancellationToken cancellationToken)
        {
            // The two provider calls are awaited in sequence, and a failure or cancellation in
            // either one propagates so that nothing is returned.
            TerminalAttributeValues values = new TerminalAttributeValues
            {
                Manufacturers = await _componentTerminalValuesProvider.GetManufacturers(cancellationToken).ConfigureAwait(true),
                Versions = await _componentTerminalValuesProvider.GetVersions(cancellationToken).ConfigureAwait(true)
            };

            return values;
        }
    }
}
