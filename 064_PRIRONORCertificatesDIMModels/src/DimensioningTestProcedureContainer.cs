/*
 * Holds the test procedures for one dimensioning certification and derives their combined status.
 * ConfigureTestProcedures is the entry point: after checking its inputs, it rebuilds the system
 * condition report and each test kind from the TestConfiguration flags. It picks static or dynamic
 * variants from the device configuration. Each Initialize helper first clears its own property, so
 * a disabled test ends up null, or as an empty list for accuracy tests, and OverallTestStatus
 * reads whatever is currently set.
 */
using PRIRONOR.Certificates.Common.ArmService;
using Dimension = PRIRONOR.Certificates.Common.Models.Dimension;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models.Specification;
using PRIRONOR.Certificates.DIM.Models.Test;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.DIM.Models
{
    [Serializable]
    public class DimensioningTestProcedureContainer
    {
        public AdditionalTestingProcedure AdditionalTestingProcedure { get; set; }

        public TestProcedure<ClippingZoneOption> ClippingZoneTest { get; set; }

        [XmlArrayItem("DimensionalAccuracyTest")]
        public List<TestProcedure<LocationOption>> DimensionalAccuracyTests { get; set; }

        public PerformanceTestProcedure DimensionalPerformanceTest { get; set; }

        /// <summary>
        /// Combines every procedure's status by taking the one with the largest underlying integer
        /// value. An absent procedure counts as default(IndicationResult), and a null accuracy list
        /// adds one default entry. For example, values 0, 2 and 1 give the status whose value is 2.
        /// </summary>
        public IndicationResult OverallTestStatus { get
            {
                var allTestResults = new List<IndicationResult>() { DimensionalPerformanceTest?.TestProcedureStatus ?? default(IndicationResult), AdditionalTestingProcedure?.TestProcedureStatus ?? default(IndicationResult), ClippingZoneTest?.TestProcedureStatus ?? default(IndicationResult) };
                allTestResults.AddRange(DimensionalAccuracyTests?.Select(x => x.TestProcedureStatus) ?? new IndicationResult[1]);

                return (IndicationResult)allTestResults.Max(x => (int)x);
            }
            // The empty setter lets XmlSerializer include this computed property in its output.
            // Any value read back is discarded, because the getter always recomputes.
            set
            {
            }
        }

        public ServiceRecommendations ServiceRecommendations { get; set; }

        public SystemCondition SystemCondition { get; set; }
        /// <summary>
        /// Always resets the list to empty, so a disabled or reconfigured accuracy test leaves no
        /// stale entries. Only the first selected equipment is used, or null if none was selected.
        /// DimensionalAccuracyTestCount.Value throws when the count is null while accuracy testing
        /// is enabled.
        /// </summary>
        private void InitializeAccuracyTests(TestConfiguration configuration, IEnumerable<DimensioningBoxEquipment> selectedEquipments, DimensioningSystem device)
        {
            DimensionalAccuracyTests = new List<TestProcedure<LocationOption>>();
            if (!configuration.DimensionalAccuracy) { return; }

            List<TestProcedure<LocationOption>> accuracyTests = new List<TestProcedure<LocationOption>>();

            if (device.Configuration.IsStaticDimensioner)
            {
                accuracyTests.AddRange(InitializeStaticDimensionalAccuracyTests(configuration.DimensionalAccuracyTestCount.Value, selectedEquipments.FirstOrDefault(), device.Configuration.UnitOfMeasure, device.Configuration.Readability));
            }
            else
            {
                accuracyTests.AddRange(InitializeDynamicDimensionalAccuracyTests(configuration.DimensionalAccuracyTestCount.Value, selectedEquipments.FirstOrDefault(), device.Configuration.UnitOfMeasure, device.Configuration.Readability));
            }

            DimensionalAccuracyTests.AddRange(accuracyTests);
        }

        private void InitializeAdditionalTestProcedure(TestConfiguration configuration, DimensioningSystem device)
        {
            AdditionalTestingProcedure = null;
            if (!configuration.AdditionalTestingProcedures) { return; }

            AdditionalTestingProcedure = Models.AdditionalTestingProcedure.InitializeAdditionalTestingProcedure(device.Configuration.IsStaticDimensioner);
        }
        private void InitializeClippingZoneTest(TestConfiguration configuration, DimensioningSystem device)
        {
            ClippingZoneTest = null;
            if (!configuration.FieldOfViewClipping) { return; }

            ClippingZoneTest = device.Configuration.IsStaticDimensioner ? TestProcedure<ClippingZoneOption>.InitializeStaticClippingZoneTestProcedure() : TestProcedure<ClippingZoneOption>.InitializeDynamicClippingZoneTestProcedure();
        }

        /// <summary>
        /// Numbers the tests from 1 to the count: a count of 3 creates tests 1, 2 and 3, a count of
        /// 0 creates none, and a negative count makes Enumerable.Range throw. The sequence is lazy
        /// and is built when AddRange consumes it.
        /// </summary>
        private IEnumerable<TestProcedure<LocationOption>> InitializeDynamicDimensionalAccuracyTests(int numberOfAccuracyTests, DimensioningBoxEquipment selectedEquipment, string deviceUnitOfMeasure, Dimension deviceReadability)
        {
            return Enumerable.Range(1, numberOfAccuracyTests).Select(x => TestProcedure<LocationOption>.InitializeDynamicAccuracyTestProcedure(x, deviceUnitOfMeasure, selectedEquipment, deviceReadability));
        }
        /// <summary>
        /// Like the accuracy tests, this uses only the first selected equipment. It passes the
        /// specification's test configuration data to the chosen static or dynamic factory.
        /// </summary>
        private void InitializePerformanceTests(TestConfiguration configuration, IEnumerable<DimensioningBoxEquipment> selectedEquipments, DimensioningSystem device, TestConfigurationSpecificationData specData)
        {
            DimensionalPerformanceTest = null;
            if (!configuration.DimensionalPerformance) { return; }

            if (device.Configuration.IsStaticDimensioner)
            {
                DimensionalPerformanceTest = PerformanceTestProcedure.InitializeStaticPerformanceTestProcedure(device.Configuration.UnitOfMeasure, selectedEquipments.FirstOrDefault(), device.Configuration.Readability, specData);
            }
            else
            {
                DimensionalPerformanceTest = PerformanceTestProcedure.InitializeDynamicPerformanceTestProcedure(device.Configuration.UnitOfMeasure, selectedEquipments.FirstOrDefault(), device.Configuration.Readability, specData);
            }
        }
        private void InitializeServiceRecommendationTestProcedure(TestConfiguration configuration, DimensioningSystem device)
        {
            ServiceRecommendations = null;
            if (!configuration.ServiceRecommendations) { return; }

            ServiceRecommendations = Models.ServiceRecommendations.InitializeServiceRecommendations();
        }

        /// <summary>
        /// Static counterpart of the dynamic builder, with the same numbering starting at 1.
        /// </summary>
        private IEnumerable<TestProcedure<LocationOption>> InitializeStaticDimensionalAccuracyTests(int numberOfAccuracyTests, DimensioningBoxEquipment selectedEquipment, string deviceUnitOfMeasure, Dimension deviceReadability)
        {
            return Enumerable.Range(1, numberOfAccuracyTests).Select(x => TestProcedure<LocationOption>.InitializeStaticAccuracyTestProcedure(x, deviceUnitOfMeasure, selectedEquipment, deviceReadability));
        }

        /// <summary>
        /// Any null argument or an unfinished configuration returns before anything is touched,
        /// keeping the existing procedures. Otherwise each section is rebuilt in turn. The order
        /// does not matter, since each helper sets only its own property.
        /// </summary>
        public void ConfigureTestProcedures(TestConfiguration configuration, IEnumerable<DimensioningBoxEquipment> selectedEquipments, DimensioningSystem device, DimensioningSpecificationData specification)
        {
            if (configuration == null || selectedEquipments == null || device == null || specification == null || !configuration.ConfigurationFinished)
            {
                return;
            }

            // Reset first, so turning off the system condition report removes an earlier one.
            SystemCondition = null;
            if (configuration.SystemConditionReport)
            {
                SystemCondition = Models.SystemCondition.InitializeSystemCondition(specification.SystemConditionSpecification);
            }
            InitializeAccuracyTests(configuration, selectedEquipments, device);
            InitializePerformanceTests(configuration, selectedEquipments, device, specification.TestConfigurationSpecification);
            InitializeClippingZoneTest(configuration, device);
            InitializeAdditionalTestProcedure(configuration, device);
            InitializeServiceRecommendationTestProcedure(configuration, device);
        }
    }
}
