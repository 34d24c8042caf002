/*
 * Holds the set of test procedures chosen for one dimensioning certificate and derives an overall
 * status from them. ConfigureTestProcedures is the entry point: once the configuration is finished
 * it rebuilds the system condition report and hands off to one private initializer per procedure
 * type. Each initializer first resets its property and then creates a procedure only when its flag
 * in TestConfiguration is set, picking the static or dynamic variant from the device
 * configuration. OverallTestStatus reads whatever procedures are present and combines their
 * statuses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Dimensioning.Model.Test;
using NorreRo.Dimensioning.Model.Specification;
using PRIRONOR.Certificates.Common.Models;
using System.Xml.Serialization;

namespace NorreRo.Dimensioning.Model
{
    public class DimensioningTestProcedureContainer
    {
        public AdditionalTestingProcedure AdditionalTestingProcedure { get; set; }

        public TestProcedure<ClippingZoneOption> ClippingZoneTest { get; set; }

        [XmlArrayItem("DimensionalAccuracyTest")]
        public List<TestProcedure<LocationOption>> DimensionalAccuracyTests { get; set; }

        public PerformanceTestProcedure DimensionalPerformanceTest { get; set; }

        /// <summary>
        /// Combines the statuses by taking the one with the largest underlying integer value. An
        /// absent procedure contributes default(IndicationResult), the zero value of the enum.
        /// </summary>
        public IndicationResult OverallTestStatus
        {
            get
            {
                List<IndicationResult> list = new List<IndicationResult>
                {
                    DimensionalPerformanceTest?.TestProcedureStatus ?? default(IndicationResult),
                    AdditionalTestingProcedure?.TestProcedureStatus ?? default(IndicationResult),
                    ClippingZoneTest?.TestProcedureStatus ?? default(IndicationResult),
                };

                // A null accuracy list adds one zero-valued entry, since a new one-element array
                // holds the default; an empty list adds nothing. The list always has at least
                // three entries, so Max never sees an empty sequence.
                list.AddRange(DimensionalAccuracyTests?.Select(x => x.TestProcedureStatus) ?? new IndicationResult[1]);

                return (IndicationResult)list.Max(x => (int)x);
            }

            // Assignments are discarded; the value is always computed from the procedures. The
            // public setter makes the property read/write, which XmlSerializer needs in order to
            // write it out.
            set
            {
            }
        }

        public ServiceRecommendations ServiceRecommendations { get; set; }

        public SystemCondition SystemCondition { get; set; }

        /// <summary>
        /// Returns without touching any procedure while configuration.ConfigurationFinished is
        /// false. specification may be null only when SystemConditionReport is not set, since the
        /// system condition step reads it without a null check and only the performance step uses a
        /// null-conditional.
        /// </summary>
        public void ConfigureTestProcedures(TestConfiguration configuration, IEnumerable<DimensioningBoxEquipment> selectedEquipments,
            DimensioningSystem device, DimensioningSpecificationData specification)
        {
            if (!configuration.ConfigurationFinished)
            {
                return;
            }

            SystemCondition = null;
            if (configuration.SystemConditionReport)
            {
                // The name resolves to the SystemCondition type here, so this calls its static
                // factory; the same holds for AdditionalTestingProcedure and
                // ServiceRecommendations below.
                SystemCondition = SystemCondition.InitializeSystemCondition(specification.SystemCondictionSpecification);
            }

            InitializeAccuracyTests(configuration, selectedEquipments, device);
            InitializePerformanceTests(configuration, selectedEquipments, device, specification?.TestConfigurationSpecification);
            InitializeClippingZoneTest(configuration, device);
            InitializeAdditionalTestProcedure(configuration, device);
            InitializeServiceRecommendationTestProcedure(configuration, device);
        }

        #region Private methods

        /// <summary>
        /// Always leaves an empty list rather than null when accuracy testing is off. When it is
        /// on, DimensionalAccuracyTestCount must have a value and selectedEquipments must not be
        /// empty, because First throws on an empty sequence; only the first equipment is used.
        /// </summary>
        private void InitializeAccuracyTests(TestConfiguration configuration, IEnumerable<DimensioningBoxEquipment> selectedEquipments,
            DimensioningSystem device)
        {
            DimensionalAccuracyTests = new List<TestProcedure<LocationOption>>();
            if (!configuration.DimensionalAccuracy)
            {
                return;
            }

            List<TestProcedure<LocationOption>> accuracyTests = new List<TestProcedure<LocationOption>>();

            if (device.Configuration.IsStaticDimensioner)
            {
                // Static or dynamic tests are chosen from the device configuration; both variants
                // get the same count, unit, equipment and readability.
                accuracyTests.AddRange(InitializeStaticDimensionalAccuracyTests(configuration.DimensionalAccuracyTestCount.Value,
                    selectedEquipments.First(), device.Configuration.UnitOfMeasure, device.Configuration.Readability));
            }
            else
            {
                accuracyTests.AddRange(InitializeDynamicDimensionalAccuracyTests(configuration.DimensionalAccuracyTestCount.Value,
                    selectedEquipments.First(), device.Configuration.UnitOfMeasure, device.Configuration.Readability));
            }

            DimensionalAccuracyTests.AddRange(accuracyTests);
        }

        private void InitializeAdditionalTestProcedure(TestConfiguration configuration, DimensioningSystem device)
        {
            AdditionalTestingProcedure = null;
            if (!configuration.AdditionalTestingProcedures)
            {
                return;
            }

            AdditionalTestingProcedure = AdditionalTestingProcedure.InitializeAdditionalTestingProcedure(device.Configuration.IsStaticDimensioner);
        }

        private void InitializeClippingZoneTest(TestConfiguration configuration, DimensioningSystem device)
        {
            ClippingZoneTest = null;
            if (!configuration.FieldOfViewClipping)
            {
                return;
            }

            ClippingZoneTest = device.Configuration.IsStaticDimensioner
                ? TestProcedure<ClippingZoneOption>.InitializeStaticClippingZoneTestProcedure()
                : TestProcedure<ClippingZoneOption>.InitializeDynamicClippingZoneTestProcedure();
        }

        /// <summary>
        /// Range(1, n) numbers the tests from one: a count of 3 yields tests 1, 2 and 3, a count of
        /// 0 yields none, and a negative count makes Range throw ArgumentOutOfRangeException. The
        /// sequence is lazy and is enumerated once by AddRange.
        /// </summary>
        private IEnumerable<TestProcedure<LocationOption>> InitializeDynamicDimensionalAccuracyTests(int numberOfAccuracyTests,
            DimensioningBoxEquipment selectedEquipment, string deviceUnitOfMeasure, PRIRONOR.Certificates.Common.Models.Dimension deviceReadability)
        {
            return Enumerable.Range(1, numberOfAccuracyTests)
                .Select(x => TestProcedure<LocationOption>.InitializeDynamicAccuracyTestProcedure(x, deviceUnitOfMeasure, selectedEquipment, deviceReadability));
        }

        /// <summary>
        /// specData is passed through unchanged and may be null when the caller's specification is
        /// null. selectedEquipments must not be empty when performance testing is on, since only
        /// its first element is used.
        /// </summary>
        private void InitializePerformanceTests(TestConfiguration configuration, IEnumerable<DimensioningBoxEquipment> selectedEquipments,
            DimensioningSystem device, TestConfigurationSpecificationData specData)
        {
            DimensionalPerformanceTest = null;
            if (!configuration.DimensionalPerformance)
            {
                return;
            }

            if (device.Configuration.IsStaticDimensioner)
            {
                DimensionalPerformanceTest = PerformanceTestProcedure.InitializeStaticPerformanceTestProcedure(device.Configuration.UnitOfMeasure,
                    selectedEquipments.First(), device.Configuration.Readability, specData);
            }
            else
            {
                DimensionalPerformanceTest = PerformanceTestProcedure.InitializeDynamicPerformanceTestProcedure(device.Configuration.UnitOfMeasure,
                    selectedEquipments.First(), device.Configuration.Readability, specData);
            }
        }

        private void InitializeServiceRecommendationTestProcedure(TestConfiguration configuration, DimensioningSystem device)
        {
            ServiceRecommendations = null;
            if (!configuration.ServiceRecommendations)
            {
                return;
            }

            ServiceRecommendations = ServiceRecommendations.InitializeServiceRecommendations();
        }

        /// <summary>
        /// Same numbering as the dynamic variant, but each test comes from the static factory.
        /// </summary>
        private IEnumerable<TestProcedure<LocationOption>> InitializeStaticDimensionalAccuracyTests(int numberOfAccuracyTests,
            DimensioningBoxEquipment selectedEquipment, string deviceUnitOfMeasure, PRIRONOR.Certificates.Common.Models.Dimension deviceReadability)
        {
            return Enumerable.Range(1, numberOfAccuracyTests)
                .Select(x => TestProcedure<LocationOption>.InitializeStaticAccuracyTestProcedure(x, deviceUnitOfMeasure, selectedEquipment, deviceReadability));
        }

        #endregion
    }
}
