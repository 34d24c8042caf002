/*
 * Holds a weighing device's specification data with a snapshot of the device's weighing
 * configuration, and decides on load whether a saved specification still fits the device. Load
 * reads saved data through the base loader and compares its snapshot with the device's current
 * configuration. If any compared setting differs, it replaces the data with a blank specification.
 * Either way the current configuration is stored on the result, so the next load compares against
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models.Impl;
using PRIRONOR.Certificates.Common.Utils;
using RevenueRange = PRIRONOR.Certificates.Common.ArmService.RevenueRange;




namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable]
    public abstract class WeighingSpecificationData : SpecificationData, IWeighingSpecificationData
    {
        protected WeighingSpecificationData()
        {
            // Starting with an empty list lets StoreSpecificationData clear and add ranges without
            // a null check.
            DeviceRanges = new List<RangeSpecification>();
        }

        public List<RangeSpecification> DeviceRanges { get; set; }
        public RangeType DeviceRangeType { get; set; }
        public int NumberOfRanges { get; set; }
        public DeviceConfigurationWeighing DeviceConfigurationWeighing { get; set; }

        /// <summary>
        /// This hides the base Load, so callers must use this overload to get the configuration
        /// check.
        /// </summary>
        public static new T Load<T>(ICertificateWeighingDevice device, string name) where T : WeighingSpecificationData, new()
        {
            var spec = SpecificationData.Load<T>(device, name);
            if (spec.DiscardSpecification(device.StoredDevice.DeviceConfigurationWeighingData))
            {
                // The fresh spec keeps only the device id and certificate name, with ShouldUse set
                // to false.
                var newSpec = new T
                {
                    Specification = new Specification
                    {
                        DeviceId = device.StoredDevice.Id,
                        Certificate = name
                    },
                    ShouldUse = false
                };
                spec = newSpec;
            }
            // This runs on both paths, so even a discarded spec records the configuration it was
            // checked against.
            spec.DeviceConfigurationWeighing = device.StoredDevice.DeviceConfigurationWeighingData.BinaryClone();
            return spec;
        }

        protected bool DiscardSpecification(DeviceConfigurationWeighing deviceWeighingConfiguration)
        {
            // A saved spec with no configuration snapshot is kept as it is.
            if (DeviceConfigurationWeighing == null)
            {
                return false;
            }

            // Any one of nineteen differing settings discards the spec. For example, a saved
            // Capacity1 of 3000 against a device now set to 6000 returns true, and Load builds a
            // new spec.
            if (DeviceConfigurationWeighing.Capacity1 != deviceWeighingConfiguration.Capacity1
                || DeviceConfigurationWeighing.Capacity2 != deviceWeighingConfiguration.Capacity2
                || DeviceConfigurationWeighing.Capacity3 != deviceWeighingConfiguration.Capacity3
                || DeviceConfigurationWeighing.Capacity4 != deviceWeighingConfiguration.Capacity4
                || DeviceConfigurationWeighing.D1 != deviceWeighingConfiguration.D1
                || DeviceConfigurationWeighing.D2 != deviceWeighingConfiguration.D2
                || DeviceConfigurationWeighing.D3 != deviceWeighingConfiguration.D3
                || DeviceConfigurationWeighing.D4 != deviceWeighingConfiguration.D4
                || DeviceConfigurationWeighing.Ranges != deviceWeighingConfiguration.Ranges
                || DeviceConfigurationWeighing.Class != deviceWeighingConfiguration.Class 
                || DeviceConfigurationWeighing.E1 != deviceWeighingConfiguration.E1
                || DeviceConfigurationWeighing.E2 != deviceWeighingConfiguration.E2
                || DeviceConfigurationWeighing.E3 != deviceWeighingConfiguration.E3
                || DeviceConfigurationWeighing.E4 != deviceWeighingConfiguration.E4
                || DeviceConfigurationWeighing.CellId != deviceWeighingConfiguration.CellId
                || DeviceConfigurationWeighing.Configuration != deviceWeighingConfiguration.Configuration
                || DeviceConfigurationWeighing.InstrumentType != deviceWeighingConfiguration.InstrumentType
                || DeviceConfigurationWeighing.RangeType != deviceWeighingConfiguration.RangeType
                || DeviceConfigurationWeighing.UnitOfMeasure != deviceWeighingConfiguration.UnitOfMeasure)
            {
                return true;
            }

            return false;

        }
    }

    /// <summary>
    /// Holds per-range values copied from the device by StoreSpecificationData, with Number
    /// identifying the range.
    /// </summary>
    [Serializable]
    public class RangeSpecification
    {
        public double Capacity { get; set; }
        public double Readability { get; set; }
        public double? Verification { get; set; }
        public int Number { get; set; }
    }
}
