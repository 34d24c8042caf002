/*
 * Decides which certificate test sections run. The six Required flags come from project settings.
 * The constructor taking them switches every section on with one accuracy test, and
 * ApplySpecification then lets a specification turn off only the sections that are not required.
 * PerformAnyAsFoundTest and PerformEndingTest are derived from the section flags.
 */
using System;
using PRIRONOR.Certificates.Common.Models.Reporting;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models.Specification;
using PRIRONOR.Certificates.DIM.Models.Test;

namespace PRIRONOR.Certificates.DIM.Models
{
	[Serializable]
	public class TestConfiguration
	{
		/// <summary>
		/// Leaves every flag false and DimensionalAccuracyTestCount null, unlike the other
		/// constructor.
		/// </summary>
		public TestConfiguration()
		{
		}

		public TestConfiguration(bool additionalTestingProceduresRequired, bool fieldOfViewClippingRequired, bool dimensionalPerformanceRequired, bool dimensionalAccuracyRequired, bool serviceRecommendationsRequired, bool systemConditionRequired)
		{
			AdditionalTestingProceduresRequired = additionalTestingProceduresRequired;
			FieldOfViewClippingRequired = fieldOfViewClippingRequired;
			DimensionalPerformanceRequired = dimensionalPerformanceRequired;
			DimensionalAccuracyRequired = dimensionalAccuracyRequired;
			ServiceRecommendationsRequired = serviceRecommendationsRequired;
			SystemConditionRequired = systemConditionRequired;

			AdditionalTestingProcedures = true;
			FieldOfViewClipping = true;
			DimensionalPerformance = true;
			DimensionalAccuracy = true;
			ServiceRecommendations = true;
			SystemConditionReport = true;
			DimensionalAccuracyTestCount = 1;
		}
		public bool AdditionalTestingProcedures { get; set; }
		public bool AdditionalTestingProceduresRequired { get; set; }
		/// <summary>
		/// ConfigurationFinished is set by neither constructor nor by ApplySpecification.
		/// </summary>
		public bool ConfigurationFinished { get; set; }
		public bool DimensionalAccuracy { get; set; }
		public bool DimensionalAccuracyRequired { get; set; }
		public int? DimensionalAccuracyTestCount { get; set; }
		public bool DimensionalPerformance { get; set; }
		public bool DimensionalPerformanceRequired { get; set; }
		public bool FieldOfViewClipping { get; set; }
		public bool FieldOfViewClippingRequired { get; set; }
		/// <summary>
		/// Both combined flags are computed on each read, and their empty setters ignore
		/// assignments; SystemConditionReport takes part in neither.
		/// </summary>
		public bool PerformAnyAsFoundTest { get { return DimensionalAccuracy || DimensionalPerformance || FieldOfViewClipping; } set { } }
		public bool PerformEndingTest { get { return AdditionalTestingProcedures || ServiceRecommendations; } set { } }
		public bool ServiceRecommendations { get; set; }
		public bool ServiceRecommendationsRequired { get; set; }

		[CollectData("CertificateTestConfiguration", "Certificate Test Configuration", "SystemConditionTestPerformed", "System Condition Test Performed")]
		public bool SystemConditionReport { get; set; }
		public bool SystemConditionRequired { get; set; }              


		/// <summary>
		/// A null settings object yields a configuration with no required sections, still with
		/// every section switched on.
		/// </summary>
		public static TestConfiguration CreateCertificateSettings(IDimensioningProjectSettings fsmSettings)
		{
			return new TestConfiguration
			(
				fsmSettings?.AdditionalTestingProceduresRequired ?? false,
				fsmSettings?.FieldOfViewClippingRequired ?? false,
				fsmSettings?.DimensionalPerformanceRequired ?? false,
				fsmSettings?.DimensionalAccuracyRequired ?? false,
				fsmSettings?.ServiceRecommendationsRequired ?? false,
				fsmSettings?.SystemConditionRequired ?? false
			);
		}

		/// <summary>
		/// Needs the Required flags already set, since each section becomes Required OR the
		/// specification's choice. With Required false and the specification false the section
		/// turns off; with Required true it stays on. A null specification keeps the current
		/// values.
		/// </summary>
		public void ApplySpecification(TestConfigurationSpecificationData specification)
		{
			if (specification == null) { return; }

			SystemConditionReport = SystemConditionRequired || specification.SystemConditionReport;
			ServiceRecommendations = ServiceRecommendationsRequired || specification.ServiceRecommendations;
			DimensionalAccuracy = DimensionalAccuracyRequired || specification.DimensionalAccuracy;
			// Unlike the section flags, the count is not tied to DimensionalAccuracyRequired, and
			// a null count in the specification becomes 1.
			DimensionalAccuracyTestCount = specification.DimensionalAccuracyTestCount ?? 1;
			DimensionalPerformance = DimensionalPerformanceRequired || specification.DimensionalPerformance;
			FieldOfViewClipping = FieldOfViewClippingRequired || specification.FieldOfViewClipping;
			AdditionalTestingProcedures = AdditionalTestingProceduresRequired || specification.AdditionalTestingProcedures;
		}
	}
}
