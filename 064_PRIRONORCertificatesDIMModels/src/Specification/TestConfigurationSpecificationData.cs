/*
 * Serializable set of switches that choose which certificate test sections run. It also holds how
 * many dimensional accuracy tests to run, and whether the minimum and maximum performance
 * assessments run and use a custom box. The constructor, which InitializeDefaultConfiguration
 * simply calls, gives the all-on defaults. CreateSpecificationData instead copies a saved
 * TestConfiguration and PerformanceTestProcedure.
 */
using PRIRONOR.Certificates.DIM.Models.Test;
using System;

namespace PRIRONOR.Certificates.DIM.Models.Specification
{
    [Serializable]
    public class TestConfigurationSpecificationData
    {
        /// <summary>
        /// The defaults turn every section and both assessments on, set one accuracy test, and use
        /// the standard box rather than a custom one for both assessments.
        /// </summary>
        public TestConfigurationSpecificationData()
        {
            DimensionalPerformancePerformMinAssessment = true;
            DimensionalPerformanceUseCustomBoxForMinAssessment = false;
            DimensionalPerformancePerformMaxAssessment = true;
            DimensionalPerformanceUseCustomBoxForMaxAssessment = false;
            AdditionalTestingProcedures = true;
            DimensionalAccuracy = true;
            DimensionalAccuracyTestCount = 1;
            DimensionalPerformance = true;
            FieldOfViewClipping = true;
            ServiceRecommendations = true;
            SystemConditionReport = true;
        }

        public bool AdditionalTestingProcedures { get; set; }

        public bool DimensionalAccuracy { get; set; }

        /// <summary>
        /// Nullable, but both the constructor and the factory put 1 in place of a missing value, so
        /// null appears only when set directly.
        /// </summary>
        public int? DimensionalAccuracyTestCount { get; set; }

        public bool DimensionalPerformance { get; set; }

        public bool DimensionalPerformancePerformMaxAssessment { get; set; }

        public bool DimensionalPerformancePerformMinAssessment { get; set; }

        public bool DimensionalPerformanceUseCustomBoxForMaxAssessment { get; set; }

        public bool DimensionalPerformanceUseCustomBoxForMinAssessment { get; set; }

        public bool FieldOfViewClipping { get; set; }

        /// <summary>
        /// This item is required to be here because the original core property collides with the CreateSpecificationData method and is not able to be serialized
        /// </summary>
        public bool ServiceRecommendations { get; set; }

        public bool SystemConditionReport { get; set; }

        public static TestConfigurationSpecificationData InitializeDefaultConfiguration()
        {
            return new TestConfigurationSpecificationData();
        }

        /// <summary>
        /// The defaults differ from the constructor's: a missing source gives false for every flag
        /// instead of true, while the count still falls back to 1. For example, passing null for
        /// both arguments gives all flags false and a count of 1.
        /// </summary>
        public static TestConfigurationSpecificationData CreateSpecificationData(TestConfiguration testConfiguration, PerformanceTestProcedure testProcedure)
        {
            // The section flags come from testConfiguration; the four assessment and custom-box
            // flags come from testProcedure. Each argument falls back on its own when null.
            return new TestConfigurationSpecificationData
            {
                SystemConditionReport = testConfiguration?.SystemConditionReport ?? false,
                ServiceRecommendations = testConfiguration?.ServiceRecommendations ?? false,
                DimensionalAccuracy = testConfiguration?.DimensionalAccuracy ?? false,
                DimensionalAccuracyTestCount = testConfiguration?.DimensionalAccuracyTestCount ?? 1,
                DimensionalPerformance = testConfiguration?.DimensionalPerformance ?? false,
                FieldOfViewClipping = testConfiguration?.FieldOfViewClipping ?? false,
                AdditionalTestingProcedures = testConfiguration?.AdditionalTestingProcedures ?? false,
                DimensionalPerformancePerformMinAssessment = testProcedure?.MinimumObjectAssessmentPerformed ?? false,
                DimensionalPerformanceUseCustomBoxForMinAssessment = testProcedure?.MinimumObjectTest.CustomBoxUsed ?? false,
                DimensionalPerformancePerformMaxAssessment = testProcedure?.MaximumObjectAssessmentPerformed ?? false,
                DimensionalPerformanceUseCustomBoxForMaxAssessment = testProcedure?.MaximumObjectTest.CustomBoxUsed ?? false
            };
        }
    }
}
