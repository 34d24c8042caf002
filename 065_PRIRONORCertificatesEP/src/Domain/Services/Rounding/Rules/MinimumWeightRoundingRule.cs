/*
 * Rounds a minimum weight using the readability of the range that the load on the instrument falls
 * into. For net receptors that load is net weight plus tare; for other instruments it is the tare
 * alone. The load is capped at maximum capacity, and the coarsest range is used when none contains
 * it. The result keeps the value at 16 places beside a repeatability-rounded value at the range's
 * high-resolution readability.
 */
using System;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding.CommonRules;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Services.Rounding.Rules
{
    public class MinimumWeightRoundingRule : IRoundingRule<(decimal netWeight, decimal tare)>
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider;

        public MinimumWeightRoundingRule(IDeviceInfoProvider deviceInfoProvider)
        {
            _deviceInfoProvider = deviceInfoProvider ?? throw new ArgumentNullException(nameof(deviceInfoProvider));
        }

        public RangedNumeric RoundValue(decimal value, (decimal netWeight, decimal tare) ctxParam)
        {
            // Example: net 50 and tare 20 give 70 for a net receptor. Any other instrument type
            // gives 20.
            var inStationWeight = _deviceInfoProvider.GetInstrumentType() == InstrumentType.NetReceptor
                ? ctxParam.netWeight + ctxParam.tare
                : ctxParam.tare;

            var maximumCapacity = (decimal)_deviceInfoProvider.GetMaxCapacity();
            // Capping keeps the range lookup within the device. For example, a load of 250 on a
            // 200 capacity device queries 200.
            var maxWeightToQuery = inStationWeight < maximumCapacity ? inStationWeight : maximumCapacity;
            var rangeForValue = _deviceInfoProvider.GetRangeForValueIfExists(maxWeightToQuery) ?? _deviceInfoProvider.CoarsestRangeByCapacity;

            var resolution = _deviceInfoProvider.GetHighResolutionedRangeReadability(rangeForValue);

            var roundedValue = value.RoundToPrecision(16);
            var rvh = value.RoundIncludeLastRepeatabilityDigit((decimal)resolution);

            return new RangedNumeric(roundedValue, rvh, resolution.Precision);
        }
    }
}
