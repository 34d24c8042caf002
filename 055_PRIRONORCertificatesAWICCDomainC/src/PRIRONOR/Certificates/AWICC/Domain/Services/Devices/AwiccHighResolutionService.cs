/*
 * Chooses the resolution (scale interval) for a weighing, which is the device-wide high
 * resolution, the range's own high-resolution value or the range's D value. The public overloads
 * accept either a weight with a conveyor number, which is looked up to a range, or a Range value
 * object that is copied into a RangeDefaultsReadModel. Both paths end in the private overload that
 * makes the choice. The test type and the device flags decide whether high resolution applies.
 * Device settings are read synchronously by blocking on the async settings service.
 */
using System;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using Range = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects.Range;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels.DeviceDefaults;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Services.Devices
{
    public class AwiccHighResolutionService : IAwiccHighResolutionService
    {
        private readonly IDeviceSettingsService _deviceSettingsService;

        public AwiccHighResolutionService(IDeviceSettingsService deviceSettingsService)
        {
            _deviceSettingsService =
                deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        /// <summary>
        /// Returns null when the settings service finds no range on that conveyor for the weight;
        /// otherwise the test-type rules decide the resolution.
        /// </summary>
        public decimal? GetResolution(decimal value,int conveyorNumber, AwiccTestType awiccTestType)
        {
            var range = _deviceSettingsService.GetConveyorRangeForWeight(conveyorNumber,value).GetAwaiter().GetResult();
            if (range == null) return null;
            return GetResolution(range, awiccTestType);

        }

        public decimal GetResolution(Range range,  AwiccTestType awiccTestType)
        {
            if (range == null) throw new ArgumentNullException(nameof(range));
            var readModel = ToReadModel(range);
            return GetResolution(readModel, awiccTestType);
        }

        /// <summary>
        /// Without a test type, the defaulted useHighResolution of true applies, so any configured
        /// high resolution is used.
        /// </summary>
        public decimal GetResolution(Range range)
        {
            if (range == null) throw new ArgumentNullException(nameof(range));
            var readModel = ToReadModel(range);
            return GetResolution(readModel);
        }

        private decimal GetResolution(RangeDefaultsReadModel range, AwiccTestType awiccTestType)
        {
            if (range == null) throw new ArgumentNullException(nameof(range));
            var device = _deviceSettingsService.GetDeviceSettings().GetAwaiter().GetResult();
            return GetResolution(range,CheckIfShouldUseHighResolution(device,awiccTestType),device);
        }

        /// <summary>
        /// Precedence is a device HighResolution value first, then the range's HighResolutionValue
        /// when HighResolutionByRange is set, else DValue. For example, with HighResolution null,
        /// HighResolutionByRange true and a range value of 0.5, the result is 0.5. When
        /// useHighResolution is false, the device is never read and DValue is returned.
        /// </summary>
        private decimal GetResolution(RangeDefaultsReadModel range, bool useHighResolution = true,DeviceSettingsReadModel device = null)
        {
             if (range == null) throw new ArgumentNullException(nameof(range));

            if (useHighResolution)
            {
                // Settings are fetched here only when the caller passed no device.
                var d = device ?? _deviceSettingsService.GetDeviceSettings().GetAwaiter().GetResult();
                if (d.HighResolution.HasValue) return d.HighResolution.Value;
                if(d.HighResolutionByRange) return range.HighResolutionValue.Value;
            }

            return range.DValue;

        }

        private static RangeDefaultsReadModel ToReadModel(Range range) => new RangeDefaultsReadModel
        {
            Capacity = range.Capacity,
            DValue = range.D,
            EValue = range.E,
            Number = range.Id.Value,
            HighResolutionValue = range.HighResolutionValue
        };

        /// <summary>
        /// Each test type has its own flag, and any other test type yields false, which means D
        /// resolution.
        /// </summary>
        private static bool CheckIfShouldUseHighResolution(DeviceSettingsReadModel settings, AwiccTestType testType)
        {
            return (testType == AwiccTestType.PackageCalibration && settings.UseHighResolutionForPackageCalibrationTests) ||
                   (testType == AwiccTestType.Static && settings.UseHighResolutionForStaticTests) ||
                    (testType == AwiccTestType.Dynamic && settings.UseHighResolutionForDynamicTests);
        }
    }

   
}
