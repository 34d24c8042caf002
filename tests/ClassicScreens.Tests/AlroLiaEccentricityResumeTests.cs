using System.Linq;
using NorreRo.AlroLia.ViewModels;
using NorreRo.AlroLia.ViewModels.Tests;
using PRIRONOR.Certificates.ALROLIA.Models;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// ALROLIA's eccentricity by substitution with its SUB point read, suspended at the decision and resumed as a new
    /// process resumes it (AlroLiaSubstitutionResumeTests' walk): the corners come back as read, with their verdicts, and
    /// are saved unchanged.
    /// </summary>
    [Collection("XR")]
    public class AlroLiaEccentricityResumeTests
    {
        [Fact]
        public void A_resumed_eccentricity_by_substitution_keeps_its_readings_and_their_verdicts()
        {
            var device = ModuleHost.Device(30000, 10);
            device.Id = 14;
            var (certificate, navigation) = AlroLiaSubstitutionResumeTests.Started("TECH-014-ALROLIA", device);
            var selection = AlroLiaSubstitutionResumeTests.Screen<TestSelectionViewModel>(certificate, navigation);
            selection.InitializeViewModel();
            selection.PerformWeighingPerformanceTest = selection.PerformRepeatability = false;
            selection.UseSubstitutionMethodEccentricity = true;
            typeof(TestSelectionViewModel).GetMethod("AssignSelectedSubstitutionMethodEccentricity", XrScResumeTests.Members)
                .Invoke(selection, new object[] { selection.SubstitutionOptions.Single(x => x.Value == SubstitutionMethodOptions.Full) });
            UspAlroLiaNavigationTests.Next(selection, "TestSelection");
            // The weights read 3 kg low at 10000 kg (ΔL 2), the SUB point 10000 gives the load 10000; the corners off it
            // on both sides, the third 20 kg low (past the tolerance of 5).
            var eccentricity = AlroLiaSubstitutionResumeTests.Screen<EccentricityViewModel>(certificate, navigation);
            eccentricity.InitializeViewModel();
            var test = (EccentricityTestViewModel)eccentricity.GetTests().Single();
            test.SubstitutionMethod = test.SubstitutionOptions.Single(x => x.Value == SubstitutionMethodOptions.Simple);
            var weights = test.SubstitutionLoads.First();
            weights.TestLoad = 10000;
            weights.DeltaL = 2;
            weights.Reading = 10000;
            test.SubstitutionLoads.Last().Reading = 10000;
            var read = new double[] { 10003, 9996, 9980, 10002, 9999 };
            foreach (var (position, i) in test.Readings.Select((x, i) => (x, i)))
                position.NearReading.Reading = read[i];
            UspAlroLiaNavigationTests.Next(eccentricity, "Eccentricity");
            AlroLiaSubstitutionResumeTests.Suspend(certificate, navigation);

            // Resumed: the logged screens restored, then walked on; the eccentricity screen shows and saves what was read.
            var (resumed, resumedNavigation) = AlroLiaSubstitutionResumeTests.Resumed(certificate.CertificateId, device);
            var method = AlroLiaSubstitutionResumeTests.Restored<MethodViewModel>(resumed, resumedNavigation, "Method");
            selection = AlroLiaSubstitutionResumeTests.Restored<TestSelectionViewModel>(resumed, resumedNavigation, "TestSelection");
            eccentricity = AlroLiaSubstitutionResumeTests.Restored<EccentricityViewModel>(resumed, resumedNavigation, "Eccentricity", Options.AsFound);
            XrScResumeTests.Save(method);
            XrScResumeTests.Save(selection);
            test = (EccentricityTestViewModel)eccentricity.GetTests().Single();
            Assert.Equal(read, test.Readings.Select(x => x.NearReading.Reading));
            Assert.Equal(IndicationResult.Fail, test.Readings[2].NearReading.Result);
            Assert.Equal(IndicationResult.Fail, test.RangeOfResultsResult);
            XrScResumeTests.Save(eccentricity);
            var stored = resumed.Eccentricity.Test;
            Assert.Equal(read, stored.Positions.Select(x => x.NearAsFound.Reading.ActualValue));
            Assert.Equal(IndicationResult.Fail, stored.Positions[2].NearAsFound.Result);
            Assert.Equal(20, stored.Analysis.AsFound.RangeOfResults.ActualValue);
            Assert.Equal(IndicationResult.Fail, stored.Analysis.AsFound.Result);
        }
    }
}
