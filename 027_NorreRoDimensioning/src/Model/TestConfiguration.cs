/*
 * Decides which certificate tests run. Each test has a selected flag and a Required flag:
 * CreateCertificateSettings fills the Required flags from project settings and switches every test
 * on, and ApplySpecification then sets each selected flag to its Required flag OR the
 * specification's choice, so a required test cannot be turned off. PerformAnyAsFoundTest and
 * PerformEndingTest are derived from the selected flags and ignore writes.
 */
namespace NorreRo.Dimensioning.Model
{
    using System;

    using NorreRo.Core.Reporting;
    using NorreRo.Dimensioning.Model.Specification;
    using PRIRONOR.Certificates.Common.Models;

    [Serializable]
    public class TestConfiguration
    {
        #region The Properties

        public bool AdditionalTestingProcedures { get; set; }
        public bool AdditionalTestingProceduresRequired { get; set; }

        /// <summary>
        /// Neither the constructors nor ApplySpecification set this flag, so it starts false.
        /// </summary>
        public bool ConfigurationFinished { get; set; }

        public bool DimensionalAccuracy { get; set; }
        public bool DimensionalAccuracyRequired { get; set; }
        /// <summary>
        /// Nullable, but both the constructor and ApplySpecification set it, to 1 unless the
        /// specification supplies a count.
        /// </summary>
        public int? DimensionalAccuracyTestCount { get; set; }

        public bool DimensionalPerformance { get; set; }
        public bool DimensionalPerformanceRequired { get; set; }

        public bool FieldOfViewClipping { get; set; }
        public bool FieldOfViewClippingRequired { get; set; }

        /// <summary>
        /// True when accuracy, performance or field-of-view clipping is selected; with only
        /// FieldOfViewClipping on it is true, with all three off it is false.
        /// </summary>
        public bool PerformAnyAsFoundTest
        {
            get
            {
                return this.DimensionalAccuracy
                       || this.DimensionalPerformance
                       || this.FieldOfViewClipping;
            }
            set
            {
            }
        }
        /// <summary>
        /// True when additional testing procedures or service recommendations are selected; system
        /// condition does not count. Writes are discarded.
        /// </summary>
        public bool PerformEndingTest { get { return this.AdditionalTestingProcedures || this.ServiceRecommendations; } set { } }

        public bool ServiceRecommendations { get; set; }
        public bool ServiceRecommendationsRequired { get; set; }

        [CollectData("CertificateTestConfiguration", "Certificate Test Configuration", "SystemConditionTestPerformed", "System Condition Test Performed")]
        public bool SystemConditionReport { get; set; }
        public bool SystemConditionRequired { get; set; }
        #endregion The Properties

        #region Constructors and Destructors

        private TestConfiguration()
        {
        }

        /// <summary>
        /// Required flags come from the caller, while every selected flag starts true and the
        /// accuracy count starts at 1, so before a specification is applied all tests are selected.
        /// </summary>
        private TestConfiguration(
            bool additionalTestingProceduresRequired,
            bool fieldOfViewClippingRequired,
            bool dimensionalPerformanceRequired,
            bool dimensionalAccuracyRequired,
            bool serviceRecommendationsRequired,
            bool systemConditionRequired)
        {

            this.AdditionalTestingProceduresRequired = additionalTestingProceduresRequired;
            this.FieldOfViewClippingRequired = fieldOfViewClippingRequired;
            this.DimensionalPerformanceRequired = dimensionalPerformanceRequired;
            this.DimensionalAccuracyRequired = dimensionalAccuracyRequired;
            this.ServiceRecommendationsRequired = serviceRecommendationsRequired;
            this.SystemConditionRequired = systemConditionRequired;
            
            this.AdditionalTestingProcedures = true;
            this.FieldOfViewClipping = true;
            this.DimensionalPerformance = true;
            this.DimensionalAccuracy = true;
            this.ServiceRecommendations = true;
            this.SystemConditionReport = true;

            this.DimensionalAccuracyTestCount = 1;
        }

        #endregion Constructors and Destructors

        #region Methods

        public void ApplySpecification(TestConfigurationSpecificationData specification)
        {
            if (specification == null)
            {
                return;
            }

            // With SystemConditionRequired true and the specification false the result is true;
            // with both false it is false, so optional tests follow the specification.
            this.SystemConditionReport = this.SystemConditionRequired || specification.SystemConditionReport;
            this.ServiceRecommendations = this.ServiceRecommendationsRequired || specification.ServiceRecommendations;
            this.DimensionalAccuracy = this.DimensionalAccuracyRequired || specification.DimensionalAccuracy;
            // A null count in the specification falls back to 1, whether or not accuracy testing
            // is selected.
            this.DimensionalAccuracyTestCount = specification.DimensionalAccuracyTestCount ?? 1;
            this.DimensionalPerformance = this.DimensionalPerformanceRequired || specification.DimensionalPerformance;
            this.FieldOfViewClipping = this.FieldOfViewClippingRequired || specification.FieldOfViewClipping;
            this.AdditionalTestingProcedures = this.AdditionalTestingProceduresRequired || specification.AdditionalTestingProcedures;
        }

        /// <summary>
        /// A null settings object makes every Required flag false, so no test is forced on.
        /// </summary>
        public static TestConfiguration CreateCertificateSettings(IDimensioningProjectSettings fsmSettings)
        {
            return new TestConfiguration(
                    fsmSettings != null && fsmSettings.AdditionalTestingProceduresRequired, 
                    fsmSettings != null && fsmSettings.FieldOfViewClippingRequired, 
                    fsmSettings != null && fsmSettings.DimensionalPerformanceRequired, 
                    fsmSettings != null && fsmSettings.DimensionalAccuracyRequired,
                    fsmSettings != null && fsmSettings.ServiceRecommendationsRequired,
                    fsmSettings != null && fsmSettings.SystemConditionRequired);
        }
        #endregion Methods
    }
}
