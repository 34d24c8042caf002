using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Contracts.Common;

namespace PRIRONOR.Certificates.ACC.Calculations.CalibrationAndMeasurementCapabilities
{
    /// <summary>
    /// Represents application CMC calculation data. Shouldn't be recreated every time (instance is read from DB which is a heavy call).
    /// </summary>
    [Serializable]
    public class CalibrationAndMeasurementCapabilities
    {
        /// <summary>
        /// Kept sorted by lower test-load bound; set only by the constructor, never through the
        /// serialized property.
        /// </summary>
        private readonly IList<CalibrationAndMeasurementCapabilityContract> cmcList;

        /// <summary>
        /// Gets instance.
        /// </summary>
        [XmlIgnore]
        public static CalibrationAndMeasurementCapabilities Instance { get; private set; }

        /// <summary>
        /// Gets or sets list of cmc values.
        /// </summary>
        [XmlElement(ElementName = "CalibrationAndMeasurementCapability")]
        public Collection<CalibrationAndMeasurementCapabilityContract> CmcList
        {
            // Returns a fresh copy each time, so changes to the returned collection never reach
            // the stored list.
            get => new Collection<CalibrationAndMeasurementCapabilityContract>(this.cmcList ?? Enumerable.Empty<CalibrationAndMeasurementCapabilityContract>().ToList());
            // The empty setter lets XmlSerializer handle the property while keeping deserialized
            // data out of the list.
            set { }
        }

        /// <summary>
        /// Gets if CMC is defined.
        /// </summary>
        [XmlIgnore]
        public bool CmcDefined { get; private set; }

        /// <summary>
        /// Gets if CMC for device unit of measure is defined.
        /// </summary>
        [XmlIgnore]
        public bool CmcForDeviceUnitOfMeasureDefined { get; private set; }

        /// <summary>
        /// Prevents a default instance of the <see cref="CalibrationAndMeasurementCapabilities"/> class from being created.
        /// </summary>
        private CalibrationAndMeasurementCapabilities()
        {
        }

        /// <summary>
        /// Sorting by the lower bound means FirstOrDefault in GetCmcValue picks the lowest matching
        /// band when bands overlap.
        /// </summary>
        private CalibrationAndMeasurementCapabilities(IEnumerable<CalibrationAndMeasurementCapabilityContract> cmcs, bool cmcDefined, bool cmcForDeviceUnitOfMeasureDefined)
            : this()
        {
            this.CmcDefined = cmcDefined;
            this.CmcForDeviceUnitOfMeasureDefined = cmcForDeviceUnitOfMeasureDefined;
            this.cmcList = cmcs.OrderBy(cmc => cmc.TestLoadMoreThanValue).ToList();
        }

        /// <summary>
        /// Creates new instance from data storage responds.
        /// </summary>
        /// <param name="dataProvider">CMC data provider.</param>
        /// <param name="defaultServiceProvider">Default service provider.</param>
        /// <param name="customerLocationNumber">Calibration lab number.</param>
        /// <param name="deviceUnitOfMeasure">Device unit unit of measure.</param>
        /// <param name="isAccredited">Is certificate accredited.</param>
        /// <returns>New instance.</returns>
        public static CalibrationAndMeasurementCapabilities Initialize(ICmcDataProvider dataProvider, string defaultServiceProvider, string customerLocationNumber, string deviceUnitOfMeasure, bool isAccredited)
        {
            // Non-accredited certificates get an empty instance, so GetCmcValue always yields
            // decimal.MinValue and no data provider call is made.
            if (!isAccredited)
            {
                Instance = new CalibrationAndMeasurementCapabilities(Enumerable.Empty<CalibrationAndMeasurementCapabilityContract>(), false, false);
                return Instance;
            }

            // Only contracts on the same side (imperial or metric) as the device are kept; the
            // others are counted only for CmcDefined.
            bool isImperialDeviceUnitOfMeasure = UnitConversionInstance.WeightConverter.IsImperial(deviceUnitOfMeasure);

            var cmcResult = dataProvider.GetCalibrationAndMeasurementCapabilities(customerLocationNumber, defaultServiceProvider);
            var cmcForDeviceUnitOfMeasure = cmcResult.Where(x => UnitConversionInstance.WeightConverter.IsImperial(x.UnitOfMeasureMoreThan) == isImperialDeviceUnitOfMeasure).ToList();

            foreach (var cmcContract in cmcForDeviceUnitOfMeasure)
            {
                // A missing lower bound becomes 0, so the band starts just above zero load.
                cmcContract.TestLoadMoreThanValue = ConvertToDeviceUnitOfMeasure(cmcContract.TestLoadMoreThanValue, cmcContract.UnitOfMeasureMoreThan, deviceUnitOfMeasure) ?? 0;
                // Mutates the contracts from the provider in place; a missing upper bound stays
                // null and is read as unbounded.
                cmcContract.TestLoadLessThanOrEqualValue = ConvertToDeviceUnitOfMeasure(cmcContract.TestLoadLessThanOrEqualValue, cmcContract.UnitOfMeasureLessThanOrEqual, deviceUnitOfMeasure);
                cmcContract.StepValue = ConvertToDeviceUnitOfMeasure(cmcContract.StepValue, cmcContract.StepUnitOfMeasure, deviceUnitOfMeasure);
                cmcContract.LinearInterceptValue = ConvertToDeviceUnitOfMeasure(cmcContract.LinearInterceptValue, cmcContract.LinearInterceptUnitOfMeasure, deviceUnitOfMeasure);
                cmcContract.InterpolationValue1 = ConvertToDeviceUnitOfMeasure(cmcContract.InterpolationValue1, cmcContract.InterpolationUnitOfMeasure1, deviceUnitOfMeasure);
                cmcContract.InterpolationValue2 = ConvertToDeviceUnitOfMeasure(cmcContract.InterpolationValue2, cmcContract.InterpolationUnitOfMeasure2, deviceUnitOfMeasure);
            }

            // CmcDefined reports any contract for the lab, while the second flag reports only
            // those usable in the device unit.
            Instance = new CalibrationAndMeasurementCapabilities(cmcForDeviceUnitOfMeasure, cmcResult.Any(), cmcForDeviceUnitOfMeasure.Any());

            return Instance;
        }

        /// <summary>
        /// Returns null when the value or its unit is missing, even if the value itself is set.
        /// </summary>
        private static decimal? ConvertToDeviceUnitOfMeasure(decimal? valueToConvert, string valueUnitOfMeasure, string deviceUnitOfMeasure)
        {
            // Value or its unit of measure is not defined.
            if (!valueToConvert.HasValue || string.IsNullOrWhiteSpace(valueUnitOfMeasure))
            {
                return null;
            }

            // A blank device unit leaves the value unconverted.
            if (string.Equals(deviceUnitOfMeasure, valueUnitOfMeasure) || string.IsNullOrWhiteSpace(deviceUnitOfMeasure))
            {
                return valueToConvert;
            }

            // Converted through double, so very large or very precise decimals can lose digits.
            return (decimal?)UnitConversionInstance.WeightConverter.Convert((double)valueToConvert, valueUnitOfMeasure, deviceUnitOfMeasure);
        }

        /// <summary>
        /// Orders by set type ascending, then class descending, so for one type the class sorting
        /// last alphabetically is tried first.
        /// </summary>
        private static IEnumerable<Tuple<string, string>> PrioritizeWeights(IEnumerable<WeightEquipment> weights)
        {
            return weights?.Select(w => new Tuple<string, string>(w.WeightSetType, w.Class)).OrderBy(w => w.Item1).ThenByDescending(w => w.Item2);
        }

        /// <summary>
        /// Gets CMC value by test load and test load used weight set.
        /// </summary>
        /// <param name="testLoad">Test load.</param>
        /// <param name="weights">Test load used weights.</param>
        /// <param name="substitution">Weither it is substitution or not.</param>
        /// <returns>CMC value.</returns>
        public decimal GetCmcValue(double testLoad, IEnumerable<WeightEquipment> weights, bool substitution)
        {
            // Bands are open below and closed above: a load equal to a band's lower bound belongs
            // to the band underneath.
            decimal convertedTestLoad = (decimal)testLoad;

            var contracts = this.cmcList.Where(x => x.Substitution == substitution && x.TestLoadMoreThanValue < convertedTestLoad && (x.TestLoadLessThanOrEqualValue ?? decimal.MaxValue) >= convertedTestLoad).ToList();

            // Prioritizing weights set to select best possible cmc option
            var prioritizedWeights = (PrioritizeWeights(weights) ?? Enumerable.Empty<Tuple<string, string>>()).ToList();

            // The first weight in priority order that has a matching contract wins; type and class
            // compare case-insensitively.
            var contract = prioritizedWeights.Select(w => contracts.FirstOrDefault(c => string.Equals(c.WeightSetType, w.Item1, StringComparison.InvariantCultureIgnoreCase) && string.Equals(c.WeightSetClass, w.Item2, StringComparison.InvariantCultureIgnoreCase))).FirstOrDefault(c => c != null);

            if (contract == null)
            {
                // Falls back to a generic contract that names no weight set.
                contract = contracts.FirstOrDefault(c => c.WeightSetType == null && c.WeightSetClass == null);
            }

            // Throws only when bands exist for this load but none fits the weights; with no band
            // at all the result is decimal.MinValue.
            if (contract == null && contracts.Any())
            {
                throw new ArgumentOutOfRangeException(string.Format("Could not find correct CMC contract for load {0} and selected weights {1}", testLoad, string.Join(";", prioritizedWeights.Select(w => $"[{w.Item1}, {w.Item2}]"))));
            }

            return CalculatorDispatcher.GetCalculator(contract).Calculate(contract, testLoad);
        }

        /// <summary>
        /// Gets maximum allowable test load value.
        /// </summary>
        /// <param name="substitution">Weither to account substitution option.</param>
        /// <returns>Maximum allowable test load value.</returns>
        public decimal GetMaxAllowableTestLoadValue(bool substitution)
        {
            // Any band with no upper bound makes the maximum decimal.MaxValue; no bands at all
            // gives the same.
            var contracts = this.cmcList.Where(x => x.Substitution == substitution).ToList();

            return contracts.Any() ? contracts.Max(x => x.TestLoadLessThanOrEqualValue ?? decimal.MaxValue) : decimal.MaxValue;
        }
    }
}
