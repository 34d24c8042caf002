/*
 * Works out how many weighings a dynamic eccentricity test needs for a given load.
 * GetMinimumNumberOfTests reads the device's mass unit from the device settings, converts the
 * nominal net weight into kilograms, and looks it up in one of two fixed tables. When the
 * closest-3 flag is set, the table keyed by weighing type is used and its value is halved.
 * Otherwise the weight-only table is used. Both tables are rebuilt on every call and searched for
 * the first band that holds the weight; if no band matches, an ArgumentException is thrown.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Common.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Services
{
    public class DynamicEccentricityNumberOfWeighingsService : IDynamicEccentricityNumberOfWeighingsService
    {
        private IDeviceSettingsService _deviceSettingsService;
        private readonly IWeightUnitConversion _weightUnitConversion;

        public DynamicEccentricityNumberOfWeighingsService(IDeviceSettingsService deviceSettingsService, IWeightUnitConversion weightUnitConversion)
        {
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _weightUnitConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
        }

        public int GetMinimumNumberOfTests(string automaticWeighingType, decimal nominalNetWeight, bool isOimlClosest3WeighingTest)
        {
            // Blocks on the asynchronous settings call, and the settings are read again on every
            // call, so a change of device unit takes effect on the next lookup.
            var deviceMassUnit = _deviceSettingsService.GetDeviceSettings().GetAwaiter().GetResult().MassUnitOfMeasure;

            // The table bounds are in kilograms, so conversion must come before the lookup; a
            // weight of 500 recorded in grams is looked up as 0.5.
            nominalNetWeight = _weightUnitConversion.Convert(nominalNetWeight, deviceMassUnit, MassUnitOfMeasure.Kilogram.DisplayName);

            if (isOimlClosest3WeighingTest)
            {
                return GetNumberOfWeighingsClosest3(nominalNetWeight, automaticWeighingType);
            }
            else
            {
                return GetNumberOfWeighingsEuramet(nominalNetWeight);
            }            
        }

        private static int GetNumberOfWeighingsClosest3(decimal nominalNetWeight, string automaticWeighingType)
        {
            // Matches the type by exact string comparison with its Name. Bands exclude their lower
            // bound and include their upper bound, so a weight of 0 or below matches no band and
            // throws. A Checkweigher at exactly 10 kg falls into the 1 to 10 band.
            var configuration = CreateClosest3ConfigurationList().FirstOrDefault(d => automaticWeighingType == d.AutomaticWeighingType.Name && d.MinimumWeight < nominalNetWeight && d.MaximumWeight >= nominalNetWeight);
            if (configuration == null)
                throw new ArgumentException($"Minimum number of dynamic repeatability tests not found for parameters: Automatic Weighing Type= {automaticWeighingType}, Test Load Weight= {nominalNetWeight}");

            // Integer division halves the table value, so 60 becomes 30, 30 becomes 15, 20 becomes
            // 10 and 10 becomes 5.
            return configuration.MinimumNumberOfTests / 2;
        }

        private static int GetNumberOfWeighingsEuramet(decimal nominalNetWeight)
        {
            // Uses the same band rule without a type filter: 10 kg gives 6, 10.001 kg and 20 kg
            // give 5, and 25 kg gives 3.
            var configuration = CreateEurametConfigurationList().FirstOrDefault(d => d.MinimumWeight < nominalNetWeight && d.MaximumWeight >= nominalNetWeight);
            if (configuration == null)
                throw new ArgumentException($"Minimum number of dynamic repeatability tests not found for parameters: Test Load Weight= {nominalNetWeight}");

            return configuration.MinimumNumberOfTests;
        }

        /// <summary>
        /// Each entry is one weight band with its lower bound excluded and its upper bound
        /// included, plus the count returned for it.
        /// </summary>
        private record EurametConfiguration(decimal MinimumWeight, decimal MaximumWeight, int MinimumNumberOfTests);

        private static List<EurametConfiguration> CreateEurametConfigurationList()
        {
            return new List<EurametConfiguration>
            {
                new EurametConfiguration(0, 10, 6),
                new EurametConfiguration(10, 20, 5),
                new EurametConfiguration(20, decimal.MaxValue, 3)
            };
        }

        /// <summary>
        /// Holds a band like EurametConfiguration, tied to one automatic weighing type.
        /// </summary>
        private record DynamicEccentricityClosestMaxConfiguration
        {
            public DynamicEccentricityClosestMaxConfiguration(AutomaticWeighingType automaticWeighingType, decimal minimumWeight, decimal maximumWeight, int minimumNumberOfTests)
            {
                AutomaticWeighingType = automaticWeighingType;
                MaximumWeight = maximumWeight;
                MinimumWeight = minimumWeight;
                MinimumNumberOfTests = minimumNumberOfTests;
            }

            public AutomaticWeighingType AutomaticWeighingType { get; }
            public decimal MinimumWeight { get; }
            public decimal MaximumWeight { get; }
            public int MinimumNumberOfTests { get; }
        }

        /// <summary>
        /// Catchweigher has one band that covers every positive weight, so it always yields 10 / 2
        /// = 5 weighings.
        /// </summary>
        private static List<DynamicEccentricityClosestMaxConfiguration> CreateClosest3ConfigurationList()
        {
            return new List<DynamicEccentricityClosestMaxConfiguration>
            {
                new DynamicEccentricityClosestMaxConfiguration(AutomaticWeighingType.Checkweigher, 0, 1, 60),
                new DynamicEccentricityClosestMaxConfiguration(AutomaticWeighingType.Checkweigher, 1, 10, 30),
                new DynamicEccentricityClosestMaxConfiguration(AutomaticWeighingType.Checkweigher, 10, 20, 20),
                new DynamicEccentricityClosestMaxConfiguration(AutomaticWeighingType.Checkweigher, 20, decimal.MaxValue, 10),
                new DynamicEccentricityClosestMaxConfiguration(AutomaticWeighingType.Catchweigher, 0, decimal.MaxValue, 10)
            };
        }
    }
}
