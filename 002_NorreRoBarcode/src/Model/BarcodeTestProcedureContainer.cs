/*
 * Gathers one barcode device's test results: the reading and merging test procedures, the service
 * recommendations, and one system-condition entry per reader. ConfigureTestProcedures fills all
 * three from the device and specification and replaces whatever was there before. Two computed
 * values roll the detail up. OverallTestStatus takes the status with the highest numeric value
 * over all reading and merging tests. OveralSystemCondition builds a combined SystemCondition that
 * holds the worst rating for each component across the readers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using NorreRo.Barcode.Model.Specification;
using NorreRo.Barcode.Model.Test;
using PRIRONOR.Certificates.Common.Models.Reporting;
using CollectDataAttribute = NorreRo.Core.Reporting.CollectDataAttribute;

namespace NorreRo.Barcode.Model
{
    public class BarcodeTestProcedureContainer
    {
        public ReadingMergingTestsInfo ReadingMergingTestsInfo { get; set; }
        
        public ServiceRecommendations ServiceRecommendations { get; set; }
        
        [OmitDataCollectionDrill]
        public List<SystemCondition> SystemConditions { get; set; }
        
        /// <summary>
        /// Computed from the tests on every read; the empty setter ignores any value written to it.
        /// </summary>
        public PassAdjustedFailNaOption OverallTestStatus
        {
            get
            {
                var statuses = new List<PassAdjustedFailNaOption>();
                // The Na fallback applies when info or its list is null, and also when the test
                // list exists but is empty.
                statuses.AddRange(ReadingMergingTestsInfo?.ReadingMergingTests?.Select(x => x.TestProcedureStatus)??new[] { PassAdjustedFailNaOption.Na});
                // Picks the status whose underlying int is largest, so tests whose statuses cast
                // to 0 and 3 give the one cast to 3.
                return statuses.Count == 0 ? PassAdjustedFailNaOption.Na : (PassAdjustedFailNaOption)statuses.Max(x => (int)x);
            }

            set { }
        }

        /// <summary>
        /// Left out of XML serialization and rebuilt as a new object on each read.
        /// </summary>
        [XmlIgnore]
        public SystemCondition OveralSystemCondition
        {
            get
            {
                return GetOverallSystemCondition();
            }
        }

        /// <summary>
        /// specification must not be null. The steps run in a fixed order: system conditions from
        /// the device readers and specification, then recommendations reset to defaults, then the
        /// test list rebuilt.
        /// </summary>
        public void ConfigureTestProcedures(BarcodeDevice device, IEnumerable<BarcodeBoxEquipment> selectedEquipments, BarcodeSpecificationData specification)
        {
            SystemConditions = SystemCondition.InitializeSystemCondition(device, specification.SystemCondictionSpecifications);
            ServiceRecommendations = ServiceRecommendations.InitializeServiceRecommendations();
            InitializeReadingMergingTests(device);
        }

        private SystemCondition GetOverallSystemCondition()
        {
            // With no readers there is nothing to combine, so no aggregate object is returned.
            if (SystemConditions == null || SystemConditions.Count == 0)
            {
                return null;
            }

            // Each rating is read with .Value, so every condition needs all six ratings set or
            // InvalidOperationException is thrown; the id comes from the first condition only.
            return new SystemCondition(GetWorstScenarioResult(sc => sc.BarcodeReadersDevice.Value),
                GetWorstScenarioResult(sc => sc.BarcodeReadersCables.Value),
                GetWorstScenarioResult(sc => sc.BarcodeReadersWindowGlass.Value),
                GetWorstScenarioResult(sc => sc.BarcodeReadersMirror.Value),
                GetWorstScenarioResult(sc => sc.BarcodeReadersCameraLighting.Value),
                GetWorstScenarioResult(sc => sc.BarcodeReadersSupportStructure.Value),
                SystemConditions.First().BarcodeId);
        }

        /// <summary>
        /// Poor wins whatever its numeric position; otherwise the rating with the largest int value
        /// is returned, so Good and Acceptable give whichever casts higher.
        /// </summary>
        private GoodAcceptablePoorNaOption GetWorstScenarioResult(
            System.Func<SystemCondition, GoodAcceptablePoorNaOption> propertySelector)
        {
            var statuses = SystemConditions.Select(x => propertySelector.Invoke(x)).ToList();
            if (statuses.Contains(GoodAcceptablePoorNaOption.Poor))
            {
                return GoodAcceptablePoorNaOption.Poor;
            }
            return (GoodAcceptablePoorNaOption) statuses.Max(x => (int) x);
        }

        private void InitializeReadingMergingTests(BarcodeDevice device)
        {
            // A fresh info object per call discards tests from any earlier configuration before
            // the new procedures are appended.
            ReadingMergingTestsInfo = new ReadingMergingTestsInfo(device);
            var readingMerginTestProcedures = TestProcedure<BarcodePosition>.InitializeReadingMergingTestProcedures(device);

            ReadingMergingTestsInfo.ReadingMergingTests.AddRange(readingMerginTestProcedures);
        }
    }
}
