using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.USP.Models;
using PRIRONOR.Certificates.USP.Models.Eccentricity;
using PRIRONOR.Certificates.USP.Models.ErrorOfIndication;
using Xunit;

namespace Classic.Tests
{
    public class UspCertificateTests
    {
        private static ErrorOfIndicationTest ErrorOfIndication(IndicationResult lastAsFound, IndicationResult lastAsLeft) => new ErrorOfIndicationTest
        {
            AsFoundToleranceResult = IndicationResult.Fail, AsLeftToleranceResult = IndicationResult.Pass,
            Readings = new List<ErrorOfIndicationReading>
            {
                new ErrorOfIndicationReading { AsFound = new ErrorOfIndicationReadingPoint { ToleranceResult = IndicationResult.Fail }, AsLeft = new ErrorOfIndicationReadingPoint() },
                new ErrorOfIndicationReading { AsFound = new ErrorOfIndicationReadingPoint { ToleranceResult = lastAsFound }, AsLeft = new ErrorOfIndicationReadingPoint { ToleranceResult = lastAsLeft } }
            }
        };

        /// <summary>
        /// The USP certificate as its certificates.xml item starts it (a sample code): eccentricity and
        /// error of indication judged as found and as left, the summary taken (sensitivity from the last
        /// error of indication point, as no sensitivity test was selected), and read back after a reload.
        /// </summary>
        [Fact]
        public void Usp_certificate_sums_up_the_selected_tests_and_keeps_the_summary_through_a_reload()
        {
            var certificate = ClassicHost.Certificate<UspCertificate>(ClassicHost.Item("USPMS"));
            certificate.SelectedAccuracyTests.AddRange(new[] { Test.Eccentricity, Test.ErrorOfIndication });
            certificate.Eccentricity.EccentricityTest = new EccentricityTest { AsFoundDeviationResult = IndicationResult.Pass, AsLeftDeviationResult = IndicationResult.Pass };
            certificate.ErrorOfIndication.ErrorOfIndicationTest = ErrorOfIndication(IndicationResult.Warn, IndicationResult.Pass);
            certificate.OptionsPerformed = UniqueOption.AsFoundAndAsLeft;

            certificate.SaveSummaryInformation(Options.AsLeft);
            var summary = ClassicHost.Reloaded<UspCertificate>(certificate).AccuracySummary;
            Assert.Equal(IndicationResult.Pass, summary.AsFoundEccentricityResult);
            Assert.Equal(IndicationResult.Fail, summary.AsFoundErrorOfIndicationResult);
            Assert.Equal(IndicationResult.Pass, summary.AsLeftErrorOfIndicationResult);
            Assert.Equal(IndicationResult.Warn, summary.AsFoundSensitivityResult);
            Assert.Equal(IndicationResult.Pass, summary.AsLeftSensitivityResult);
        }

        [Fact]
        public void Usp_summary_of_an_as_found_only_run_leaves_the_as_left_results_not_set()
        {
            var certificate = new UspCertificate { OptionsPerformed = UniqueOption.AsFoundOnly };
            certificate.SelectedAccuracyTests.Add(Test.ErrorOfIndication);
            certificate.ErrorOfIndication.ErrorOfIndicationTest = ErrorOfIndication(IndicationResult.Pass, IndicationResult.Fail);
            certificate.AccuracySummary.AsLeftErrorOfIndicationResult = IndicationResult.Fail;

            certificate.SaveSummaryInformation(Options.AsFound);
            Assert.Equal(IndicationResult.Fail, certificate.AccuracySummary.AsFoundErrorOfIndicationResult);
            Assert.Equal(IndicationResult.NotSet, certificate.AccuracySummary.AsLeftErrorOfIndicationResult);
            Assert.Equal(IndicationResult.NotSet, certificate.AccuracySummary.AsLeftSensitivityResult);
            Assert.Equal(IndicationResult.NotSet, certificate.AccuracySummary.AsFoundEccentricityResult);
        }

        /// <summary>
        /// USP's test screens are not in the tree: a selected error of indication that has not run is left out of the
        /// summary (and so is the sensitivity it would stand in for), the eccentricity that has run is summed up.
        /// </summary>
        [Fact]
        public void Usp_summary_leaves_out_a_selected_test_that_has_not_run()
        {
            var certificate = new UspCertificate { OptionsPerformed = UniqueOption.AsFoundAndAsLeft };
            certificate.SelectedAccuracyTests.AddRange(new[] { Test.Eccentricity, Test.ErrorOfIndication });
            certificate.Eccentricity.EccentricityTest = new EccentricityTest { AsFoundDeviationResult = IndicationResult.Fail, AsLeftDeviationResult = IndicationResult.Pass };

            certificate.SaveSummaryInformation(Options.AsLeft);
            Assert.Equal(IndicationResult.Fail, certificate.AccuracySummary.AsFoundEccentricityResult);
            Assert.Equal(IndicationResult.Pass, certificate.AccuracySummary.AsLeftEccentricityResult);
            Assert.Equal(IndicationResult.NotSet, certificate.AccuracySummary.AsFoundErrorOfIndicationResult);
            Assert.Equal(IndicationResult.NotSet, certificate.AccuracySummary.AsLeftSensitivityResult);
        }
    }
}
