/*
 * Answers the RTC attribute-values query by asking the RTC values provider for its manufacturers
 * and versions and returning both in one RtcAttributeValues object.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ElectricalComponents.Queries.Handlers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using PRIRONOR.Certificates.AWICC.Integration.ElectricalComponents;

    public class GetRtcAttributeValuesQueryHandler : IRequestHandler<GetRtcAttributeValuesQuery, RtcAttributeValues>
    {
        private readonly IElectricComponentRtcValuesProvider _rtcValuesProvider;

        public GetRtcAttributeValuesQueryHandler(IElectricComponentRtcValuesProvider rtcValuesProvider)
        {
            _rtcValuesProvider = rtcValuesProvider ?? throw new ArgumentNullException(nameof(rtcValuesProvider));
        }

        /// <summary>
        /// The request object is never read, so every query gets the same provider lists.
        /// </summary>
        public async Task<RtcAttributeValues> Handle(GetRtcAttributeValuesQuery request, CancellationToken cancellationToken)
        {
            // The two provider calls are awaited in sequence, and a failure in either one
            // propagates so that nothing is returned.
            RtcAttributeValues values = new RtcAttributeValues
            {
                Manufacturers = await _rtcValuesProvider.GetManufacturers(cancellationToken).ConfigureAwait(true),
                Versions = await _rtcValuesProvider.GetVersions(cancellationToken).ConfigureAwait(true)
            };

            return values;
        }
    }
}
