using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using NorreRo.CLV.Models;
using NorreRo.CLV.ViewModels;
using NorreRo.CLV.ViewModels.Tests;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using Xunit;
using static ClassicScreens.Tests.ClvNavigationTests;
using Screen = NorreRo.Core.Screen;
using EquipmentViewModel = NorreRo.CLV.ViewModels.EquipmentViewModel;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// CLV filed by its results screen after an as-left pass (walked by the navigation over its shipped item): the filed
    /// certificate carries its verdict and its as-found and as-left uncertainty, a vehicle scale's with and without an
    /// eccentricity test, a non-vehicle scale's as left from its as-left eccentricity readings.
    /// </summary>
    [Collection("CLV")]
    public class ClvSummaryTests
    {
        /// <summary> One M1 weight set chosen, each pass entered (the decision between them: as left), the results saved and closed; the certificate read back from the file the queue names. </summary>
        internal static CLVCertificate Filed(CertificateItem item, ICLVCertificate certificate, CertificateNavigation navigation, Dictionary<Screen, MiraCalBaseViewModel> entities, Action<Options> enter)
        {
            var equipment = Entity<EquipmentViewModel>(entities);
            equipment.AvailableWeights = new() { new EquipmentViewModel.WeightSetViewModel(
                new WeightEquipment { Id = 21, EquipmentNumber = "W-21", WeightSetType = "OIML", Class = "M1", WeightSystem = "Metric", Details = new() }, equipment) { UseWeight = true } };
            XrScResumeTests.Save(equipment);
            certificate.CurrentOption = Options.AsFound;
            enter(Options.AsFound);
            Decide(entities, DecisionViewModel.DecisionOption.AsLeft);
            enter(Options.AsLeft);
            Assert.Equal("Results", Walk(navigation, item.Screens.Items.ToList().FindIndex(x => x.Name == "Decision") + 1, item.Screens.Items.Length).Last().Name);

            var results = Entity<ResultsViewModel>(entities);
            (results.IsFocusValid, results.WF0002, results.ORATechId) = (true, 3, "ORA-7");
            results.AsFoundOption = new EnumListItem<AsFoundResults>(AsFoundResults.Compliant_C, "C");
            results.InspectionResult = new EnumListItem<InspectionResults>(InspectionResults.InspectionResultVerified_V, "V");
            results.SealStatus = new EnumListItem<SealStatusOption>(SealStatusOption.SealStatusInitial_1, "1");
            results.SaveAndClose(null);
            var document = new XmlDocument();
            document.Load(Queued(certificate.CertificateId).FilePath);
            return (CLVCertificate)ModuleHost.Container.Resolve<ICertificateFactory>().Deserialize(document, typeof(CLVCertificate));
        }

        [Theory]
        [InlineData(true, "TECH-031-CLV")]
        [InlineData(false, "TECH-032-CLV")]
        public void A_vehicle_scale_is_filed_with_its_verdict_and_uncertainty(bool eccentricity, string id)
        {
            var (item, certificate) = ClvVehicleWalkTests.Start(60000, 20, DeviceType.VehicleScales_9, TypeOfInspection.Subsequent_A3, id);
            var (navigation, entities) = Navigation(item, certificate);
            var selection = Entity<TestSelectionViewModel>(entities);
            selection.InitializeViewModel();
            (selection.PerformEccentricity, selection.PerformRepeatability, selection.PerformStrainLoad, selection.NumberOfErrorOfIndicationTestPoints, selection.PerformDecreasingErrorOfIndicationTest) = (eccentricity, false, false, 2, false);
            // Two sections read near and far on their load cells.
            (selection.UseMidSpans, selection.UseSections, selection.UseIndividualLoadCells, selection.NumberOfEccentricitySections1) = (false, false, true, 2);
            XrScResumeTests.Save(selection);
            // The error of indication at 20 t and 40 t; the eccentricity at 20 t, off the load on both sides.
            double[] loads(Options pass) => pass == Options.AsFound ? new double[] { 20020, 39980 } : new double[] { 19980, 40040 };
            double[] spots(Options pass) => pass == Options.AsFound ? new double[] { 20020, 19980, 20000, 20020 } : new double[] { 19980, 20000, 20000, 20000 };

            var filed = Filed(item, certificate, navigation, entities, pass =>
            {
                if (eccentricity)
                {
                    ClvAsLeftResumeTests.Enter(certificate, pass, loads(pass), spots(pass));
                    return;
                }
                var eoi = new ErrorOfIndicationTestViewModel(ClvAsLeftResumeTests.Run<ErrorOfIndicationViewModel>(certificate, pass), 1, 2, false, 0);
                (eoi.IncreasingReadings[0].TestLoad, eoi.IncreasingReadings[1].TestLoad) = (20000, 40000);
                (eoi.IncreasingReadings[0].Reading, eoi.IncreasingReadings[1].Reading) = (loads(pass)[0], loads(pass)[1]);
                eoi.SensivityAtZero = eoi.PassFailOptions.First(x => x.Value == PassFail.Pass);
                eoi.Save();
            });

            Assert.True(filed.AllTestsPassed);
            // The eccentricity's spread over √12 (none without the test); the M1 weights' share at the largest load.
            Assert.Equal(eccentricity ? 40 / Math.Sqrt(12) : 0, filed.UncertaintyAsFound.EccentricityComponent, 9);
            Assert.Equal(eccentricity ? 20 / Math.Sqrt(12) : 0, filed.UncertaintyAsLeft.EccentricityComponent, 9);
            Assert.Equal(39980 * 5e-5 / Math.Sqrt(3), filed.UncertaintyAsFound.WeightsComponentMax, 9);
            Assert.Equal(40040 * 5e-5 / Math.Sqrt(3), filed.UncertaintyAsLeft.WeightsComponentMax, 9);
        }

        [Fact]
        public void A_non_vehicle_scale_s_as_left_uncertainty_follows_its_as_left_eccentricity_readings()
        {
            var (item, certificate) = ClvVehicleWalkTests.Start(30, 0.01m, DeviceType.ComputingScales_2, TypeOfInspection.Subsequent_A3, "TECH-033-CLV");
            // As the device information leaves a non-vehicle device.
            certificate.PerformEccentricity = certificate.PerformRepeatability = certificate.PerformErrorOfIndicationStrain = true;

            var (navigation, entities) = Navigation(item, certificate);
            var filed = Filed(item, certificate, navigation, entities, pass =>
            {
                var eccentricity = new EccentricityNonVehicleViewModel(ClvAsLeftResumeTests.Run<EccentricityViewModel>(certificate, pass), 1) { TestLoad = 10 };
                // At 10 kg: 10.05 kg entered first, past its tolerance, fails its row; then as found spread over 0.02 kg, as left over 0.01 kg.
                var rows = eccentricity.Readings;
                rows[0].Reading = 10.05;
                Assert.Equal((0.05, IndicationResult.Fail), (Math.Round(rows[0].Deviation.Value, 9), rows[0].Result));
                for (var i = 0; i < rows.Count; i++)
                    rows[i].Reading = pass == Options.AsFound ? (i % 2 == 0 ? 10.01 : 9.99) : (i == 0 ? 9.99 : 10);
                eccentricity.Save();
                if (pass == Options.AsLeft)
                    return;
                var run = XrScResumeTests.Screen<RepeatabilityViewModel, ICLVCertificate>(certificate);
                (run.StoredOption, run.Translations) = (pass, new TranslationDictionary());
                var repeatability = new RepeatabilityTestViewModel(run, 1, 3) { TestLoad = 20 };
                var readings = repeatability.Readings.ToList();
                for (var i = 0; i < readings.Count; i++)
                    readings[i].Reading = new[] { 20.01, 19.99, 20 }[i];
                repeatability.Save();
                // The error of indication with strain, shown after the repeatability, read within its tolerance.
                var eoi = new ErrorOfIndicationStrainTestViewModel(ClvAsLeftResumeTests.Run<ErrorOfIndicationStrainViewModel>(certificate, pass), 1, 1, false, 0, 0);
                (eoi.IncreasingReadings[0].TestLoad, eoi.IncreasingReadings[0].Reading) = (20, 19.99);
                (eoi.SensivityAtZero, eoi.SensitivityAtMax, eoi.ScaleBlanksSTP18Option) = (PassFail.Pass, PassFail.Pass, PassFail.Pass);
                eoi.Save();
            });

            Assert.True(filed.AllTestsPassed);
            Assert.Equal(0.02 / Math.Sqrt(12), filed.UncertaintyAsFound.EccentricityComponent, 9);
            Assert.Equal(0.01 / Math.Sqrt(12), filed.UncertaintyAsLeft.EccentricityComponent, 9);
        }
    }
}
