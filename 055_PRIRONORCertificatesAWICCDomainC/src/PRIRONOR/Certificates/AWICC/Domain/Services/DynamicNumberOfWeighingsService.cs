/*
 * Works out how many weighings a dynamic test needs: the repeatability count comes from a fixed
 * table keyed by tolerance, weighing type and load, and the reproducibility count comes from a
 * single weight threshold. Both public methods read the device settings, blocking until they
 * arrive, and convert the test load from the device's mass unit into kilograms. The comparison
 * with the table bounds or the threshold happens only after that conversion. As a result, the
 * table and the threshold are always in kilograms, whatever unit the device reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.AWICC.Domain.Services
{
    public class DynamicNumberOfWeighingsService : IDynamicNumberOfWeighingsService
    {
        /// <summary>
        /// Supplies the device's mass unit of measure, which is the unit the caller's test load
        /// weight is taken to be in.
        /// </summary>
        private readonly IDeviceSettingsService _deviceSettingsService;
        /// <summary>
        /// Converts the test load between mass units. The unit names are passed as strings, with
        /// the target given as the kilogram display name.
        /// </summary>
        private readonly IWeightUnitConversion _weightUnitConversion;

        public DynamicNumberOfWeighingsService(IDeviceSettingsService deviceSettingsService, IWeightUnitConversion weightUnitConversion)
        {
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
            _weightUnitConversion = weightUnitConversion ?? throw new ArgumentNullException(nameof(weightUnitConversion));
        }

        /// <summary>
        /// Returns the minimum repeatability test count for the first table row that matches the
        /// tolerance and weighing type names exactly and whose weight band holds the converted
        /// load. If no row matches, it throws an ArgumentException instead of returning a default.
        /// </summary>
        public int GetRepeatabilityMinimumNumberOfTests(string standardTolerance, string automaticWeighingType, decimal testLoadWeight)
        {
            if (standardTolerance == null) throw new ArgumentNullException(nameof(standardTolerance));
            if (automaticWeighingType == null) throw new ArgumentNullException(nameof(automaticWeighingType));

            // Blocks on the asynchronous settings call, so this method stays synchronous for its
            // callers.
            var deviceSettings = _deviceSettingsService.GetDeviceSettings().GetAwaiter().GetResult(); 
            var deviceMassUnitOfMeasure = deviceSettings.MassUnitOfMeasure; 

            var testLoadWeightInKilograms = _weightUnitConversion.Convert(testLoadWeight, deviceMassUnitOfMeasure, MassUnitOfMeasure.Kilogram.DisplayName);

            // Rows are matched by the Name of their value objects, so callers pass names rather
            // than value objects. Each band is open at the bottom and closed at the top
            // (MinimumWeight, MaximumWeight]. For example, CustomTolerance with Catchweigher at 15
            // kg falls in (10, 20] and gives 15 tests. Exactly 20 kg also gives 15, while 20.5 kg
            // falls in (20, MaxValue] and gives 10. A load of 0 kg or less matches no row, because
            // every band starts at 0 or above, so it throws.
            var dynamicRepeatabilityNumberOfTestConfiguration = ConfigurationList.FirstOrDefault(d => d.AwiccStandardTolerance.Name == standardTolerance && d.AutomaticWeighingType.Name == automaticWeighingType && testLoadWeightInKilograms > d.MinimumWeight && testLoadWeightInKilograms <= d.MaximumWeight);
            
            // The message reports the weight the caller passed, in the device unit, not the
            // converted kilogram value.
            if (dynamicRepeatabilityNumberOfTestConfiguration == null) throw new ArgumentException($"Minimum number of dynamic repeatability tests not found for parameters: Standard Tolerance= {standardTolerance} Automatic Weighing Type= {automaticWeighingType}, Test Load Weight= {testLoadWeight}");

            return dynamicRepeatabilityNumberOfTestConfiguration.MinimumNumberOfTests;
        }

        /// <summary>
        /// The property calls CreateConfigurationList on every access, so each lookup builds a
        /// fresh list.
        /// </summary>
        private static List<DynamicRepeatabilityNumberOfTestConfiguration> ConfigurationList => CreateConfigurationList();

        /// <summary>
        /// For each tolerance and weighing type pair, the bands run on from one another without
        /// gaps, from 0 up to decimal.MaxValue. So any positive load has exactly one band per pair.
        /// Some pairs, such as NistMaintenance with Catchweigher, use a single band covering every
        /// positive weight. If bands are added or changed, they must not overlap, because
        /// FirstOrDefault would silently take the first match.
        /// </summary>
        private static List<DynamicRepeatabilityNumberOfTestConfiguration> CreateConfigurationList() =>
            new List<DynamicRepeatabilityNumberOfTestConfiguration>
            {
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.CustomTolerance, AutomaticWeighingType.Checkweigher, 0, 10, 20),
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.CustomTolerance, AutomaticWeighingType.Checkweigher, 10, 20, 20),
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.CustomTolerance, AutomaticWeighingType.Checkweigher, 20, decimal.MaxValue, 20),

                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.CustomTolerance, AutomaticWeighingType.Catchweigher, 0, 10, 20),
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.CustomTolerance, AutomaticWeighingType.Catchweigher, 10, 20, 15),
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.CustomTolerance, AutomaticWeighingType.Catchweigher, 20, decimal.MaxValue, 10),

                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.None, AutomaticWeighingType.Checkweigher, 0, 10, 20),
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.None, AutomaticWeighingType.Checkweigher, 10, 20, 15),
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.None, AutomaticWeighingType.Checkweigher, 20, decimal.MaxValue, 10),

                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.None, AutomaticWeighingType.Catchweigher, 0, 10, 20),
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.None, AutomaticWeighingType.Catchweigher, 10, 20, 15),
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.None, AutomaticWeighingType.Catchweigher, 20, decimal.MaxValue, 10),

                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.NistMaintenance, AutomaticWeighingType.Catchweigher, 0, decimal.MaxValue, 10),

                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.NistMaintenance, AutomaticWeighingType.Checkweigher, 0, 10, 30),
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.NistMaintenance, AutomaticWeighingType.Checkweigher, 10, 25, 16),
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.NistMaintenance, AutomaticWeighingType.Checkweigher, 25, decimal.MaxValue, 10),

                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.NistAcceptance, AutomaticWeighingType.Catchweigher, 0, decimal.MaxValue, 10),
                
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.NistAcceptance, AutomaticWeighingType.Checkweigher, 0, 10, 30),
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.NistAcceptance, AutomaticWeighingType.Checkweigher, 10, 25, 16),
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.NistAcceptance, AutomaticWeighingType.Checkweigher, 25, decimal.MaxValue, 10),

                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, 0, 1, 60),
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, 1, 10, 30),
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, 10, 20, 20),
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Checkweigher, 20, decimal.MaxValue, 10),

                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.OimlInitial, AutomaticWeighingType.Catchweigher, 0, decimal.MaxValue, 10),

                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, 0, 1, 60),
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, 1, 10, 30),
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, 10, 20, 20),
                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Checkweigher, 20, decimal.MaxValue, 10),

                new DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance.OimlInService, AutomaticWeighingType.Catchweigher, 0, decimal.MaxValue, 10)
            };

        /// <summary>
        /// Returns 5 tests for a converted load up to and including 20 kg, and 3 above that. For
        /// example, 20 kg gives 5 and 20.5 kg gives 3. Unlike the repeatability lookup, a zero load
        /// is accepted here and gives 5.
        /// </summary>
        public int GetReproducibilityMinimumNumberOfTests(decimal testLoadWeight)
        {
            // Only negative values are rejected. The check runs on the raw input, before any unit
            // conversion.
            if (testLoadWeight < 0) throw new ArgumentException("TestLoadWeight cannot be lower than 0");

            var deviceSettings = _deviceSettingsService.GetDeviceSettings().GetAwaiter().GetResult(); 
            var massUnitOfMeasure = deviceSettings.MassUnitOfMeasure; 

            var testLoadWeightInKilograms = _weightUnitConversion.Convert(testLoadWeight, massUnitOfMeasure, MassUnitOfMeasure.Kilogram.DisplayName);

            if (testLoadWeightInKilograms <= 20)
            {
                return 5;
            }

            return 3;
        }

        /// <summary>
        /// One table row, holding a tolerance and weighing type pair, a weight band in kilograms
        /// and the minimum number of tests for loads inside that band.
        /// </summary>
        private record DynamicRepeatabilityNumberOfTestConfiguration
        {
            /// <summary>
            /// The weight arguments come before the test count, so in the table each row reads as
            /// lower bound, upper bound, then number of tests.
            /// </summary>
            public DynamicRepeatabilityNumberOfTestConfiguration(AwiccTolerance awiccStandardTolerance, AutomaticWeighingType automaticWeighingType, decimal minimumWeight, decimal maximumWeight, int minimumNumberOfTests)
            {
                AwiccStandardTolerance = awiccStandardTolerance;
                AutomaticWeighingType = automaticWeighingType;
                MaximumWeight = maximumWeight;
                MinimumWeight = minimumWeight;
                MinimumNumberOfTests = minimumNumberOfTests;
            }

            public AwiccTolerance AwiccStandardTolerance { get; }
            public AutomaticWeighingType AutomaticWeighingType { get; }
            public decimal MinimumWeight { get; }
            public decimal MaximumWeight { get; }
            public int MinimumNumberOfTests { get; }
        }
    }
}
