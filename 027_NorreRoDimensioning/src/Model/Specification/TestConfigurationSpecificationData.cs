/*
 * Holds which dimensioning test sections are enabled, how many accuracy tests to run, and whether
 * the minimum and maximum object assessments are performed and use a custom box. Outside the
 * class, instances come only from two factories. One returns fixed defaults. The other copies
 * section switches from a TestConfiguration and assessment flags from a PerformanceTestProcedure.
 * All properties stay publicly settable after creation.
 */
using System;

namespace NorreRo.Dimensioning.Model.Specification
{
   [Serializable]
   public class TestConfigurationSpecificationData
   {
      /// <summary>
      /// Default state: every section and both object assessments on, one accuracy test, and no
      /// custom boxes. The parameterised constructor chains here but then overwrites all eleven
      /// properties, so these values reach callers only through InitializeDefaultConfiguration.
      /// </summary>
      private TestConfigurationSpecificationData()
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

      /// <summary>
      /// Assigns each argument to its matching property; a null dimensionalAccuracyTestCount
      /// replaces the default of 1 with null.
      /// </summary>
      private TestConfigurationSpecificationData(bool systemConditionReport,
                                                 bool serviceRecommendations,
                                                 bool dimensionalAccuracy,
                                                 int? dimensionalAccuracyTestCount,
                                                 bool dimensionalPerformance,
                                                 bool fieldOfViewClipping,
                                                 bool additionalTestingProcedures,
                                                 bool dimensionalPerformancePerformMinAssessment,
                                                 bool dimensionalPerformanceUseCustomBoxForMinAssessment,
                                                 bool dimensionalPerformancePerformMaxAssessment,
                                                 bool dimensionalPerformanceUseCustomBoxForMaxAssessment)
         : this()
      {
         SystemConditionReport = systemConditionReport;
         ServiceRecommendations = serviceRecommendations;
         DimensionalAccuracy = dimensionalAccuracy;
         DimensionalAccuracyTestCount = dimensionalAccuracyTestCount;
         DimensionalPerformance = dimensionalPerformance;
         FieldOfViewClipping = fieldOfViewClipping;
         AdditionalTestingProcedures = additionalTestingProcedures;
         DimensionalPerformancePerformMinAssessment = dimensionalPerformancePerformMinAssessment;
         DimensionalPerformanceUseCustomBoxForMinAssessment = dimensionalPerformanceUseCustomBoxForMinAssessment;
         DimensionalPerformancePerformMaxAssessment = dimensionalPerformancePerformMaxAssessment;
         DimensionalPerformanceUseCustomBoxForMaxAssessment = dimensionalPerformanceUseCustomBoxForMaxAssessment;
      }

      /// <summary>
      /// Returns a new instance holding the values set by the parameterless constructor.
      /// </summary>
      public static TestConfigurationSpecificationData InitializeDefaultConfiguration()
      {
         return new TestConfigurationSpecificationData();
      }

      /// <summary>
      /// testConfiguration must not be null, since its members are read without a check;
      /// testProcedure may be null.
      /// </summary>
      public static TestConfigurationSpecificationData CreateSpecificationData(
         TestConfiguration testConfiguration, 
         Model.Test.PerformanceTestProcedure testProcedure)

      {
         // Section switches and the accuracy test count come straight from testConfiguration,
         // while the four assessment flags come from testProcedure, each falling back to false
         // when it is null. So a null procedure gives PerformMinAssessment false, whereas
         // InitializeDefaultConfiguration gives true.
         return new TestConfigurationSpecificationData(
            systemConditionReport: testConfiguration.SystemConditionReport,
            serviceRecommendations: testConfiguration.ServiceRecommendations,
            dimensionalAccuracy: testConfiguration.DimensionalAccuracy,
            dimensionalAccuracyTestCount: testConfiguration.DimensionalAccuracyTestCount,
            dimensionalPerformance: testConfiguration.DimensionalPerformance,
            fieldOfViewClipping: testConfiguration.FieldOfViewClipping,
            additionalTestingProcedures: testConfiguration.AdditionalTestingProcedures,
            dimensionalPerformancePerformMinAssessment: testProcedure?.MinimumObjectAssessmetPerformed ?? false,
            dimensionalPerformanceUseCustomBoxForMinAssessment: testProcedure?.MinimumObjectTest.CustomBoxUsed ?? false,
            dimensionalPerformancePerformMaxAssessment: testProcedure?.MaximumObjectAssessmetPerformed ?? false,
            dimensionalPerformanceUseCustomBoxForMaxAssessment: testProcedure?.MaximumObjectTest.CustomBoxUsed ?? false);
      }

      public bool AdditionalTestingProcedures { get; set; }

      public bool DimensionalAccuracy { get; set; }

      /// <summary>
      /// Nullable count of accuracy tests; 1 by default, but null when the source configuration
      /// passes null.
      /// </summary>
      public int? DimensionalAccuracyTestCount { get; set; }

      public bool DimensionalPerformance { get; set; }

      public bool DimensionalPerformancePerformMaxAssessment { get; set; }

      public bool DimensionalPerformancePerformMinAssessment { get; set; }

      public bool DimensionalPerformanceUseCustomBoxForMaxAssessment { get; set; }

      public bool DimensionalPerformanceUseCustomBoxForMinAssessment { get; set; }

      public bool FieldOfViewClipping { get; set; }

      public bool ServiceRecommendations { get; set; }

      public bool SystemConditionReport { get; set; }
   }
}
