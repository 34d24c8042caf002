using System.Linq;
using System.Runtime.CompilerServices;
using Castle.Windsor;
using NorreRo.CLV.Installers;
using NorreRo.CLV.Models;
using NorreRo.CLV.ViewModels;
using NorreRo.CLV.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using Xunit;
using static ClassicScreens.Tests.ClvNavigationTests;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// CLV walked by the navigation over its shipped item as a new user walks it (the certificate installed in a container
    /// of its own): a vehicle scale's test selection without eccentricity, its error of indication failed as found, the
    /// decision telling which test failed; a non-vehicle scale's error of indication with strain load failed as found,
    /// then read again as left; a vehicle scale's strain load and repeatability judged by their readings.
    /// </summary>
    [Collection("CLV")]
    public class ClvVehicleWalkTests
    {
        /// <summary> A new certificate of the CLV item, installed in a container of its own under the host's (its lifestyle is singleton). </summary>
        internal static (NorreRo.Core.CertificateItem, ICLVCertificate) Start(decimal capacity, decimal readability, DeviceType type, TypeOfInspection inspection, string id)
        {
            _ = XrScResumeTests.Wpf.Value;
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var item = ModuleHost.Item("CLV");
            var container = new WindsorContainer();
            ModuleHost.Container.AddChildContainer(container);
            container.Install(new CertificateInstaller());
            var certificate = (ICLVCertificate)container.Resolve(typeof(DecisionViewModel).Assembly.GetType(item.CertificateClass));
            certificate.Code = certificate.StartCode = "CLV";
            certificate.LoadDsmDevice(ModuleHost.Device(capacity, readability), true);
            (certificate.Device.DeviceType, certificate.Device.TypeOfInspection) = (type, inspection);
            (certificate.VehicleScaleCertificateType, certificate.CertificateId) = (VehicleScaleCertificateTypes.Canada, id);
            return (item, certificate);
        }

        [Fact]
        public void A_vehicle_scale_without_eccentricity_failed_as_found_shows_its_decision()
        {
            var (item, certificate) = Start(60000, 20, DeviceType.VehicleScales_9, TypeOfInspection.InitialField_A2, "TECH-008-CLV");
            var screens = item.Screens.Items.ToList();
            int selectionAt = screens.FindIndex(x => x.Name == "TestSelection"), decisionAt = screens.FindIndex(x => x.Name == "Decision");

            var (navigation, entities) = Navigation(item, certificate);
            var selection = Entity<TestSelectionViewModel>(entities);
            selection.InitializeViewModel();
            (selection.PerformEccentricity, selection.PerformRepeatability, selection.NumberOfErrorOfIndicationTestPoints, selection.PerformDecreasingErrorOfIndicationTest) = (false, false, 2, false);
            XrScResumeTests.Save(selection);
            Assert.Equal("ErrorOfIndication", Walk(navigation, selectionAt + 1, decisionAt).Select(x => x.Name).ElementAt(1));
            // Read off its loads on both sides, the upper one beyond its tolerance (20 kg at 40 t as accepted).
            var eoi = new ErrorOfIndicationTestViewModel(ClvAsLeftResumeTests.Run<ErrorOfIndicationViewModel>(certificate, Options.AsFound), 1, 2, false, 0);
            eoi.IncreasingReadings[0].TestLoad = 10000;
            eoi.IncreasingReadings[1].TestLoad = 40000;
            eoi.IncreasingReadings[0].Reading = 9990;
            eoi.IncreasingReadings[1].Reading = 40040;
            Assert.Equal(IndicationResult.Fail, eoi.IncreasingReadings[1].Result);
            eoi.Save();

            Assert.Equal(new[] { "DeviceConfiguration", "Decision" }, Walk(navigation, selectionAt + 1, decisionAt + 1).Select(x => x.Name).TakeLast(2));
            // The device configuration left with its answers empty.
            var configuration = Entity<DeviceConfigurationViewModel>(entities);
            configuration.PassFailNAOptions = new();
            configuration.InitializeViewModel();
            XrScResumeTests.Save(configuration);
            var decision = Entity<DecisionViewModel>(entities);
            decision.Translations = new TranslationDictionary { ["TestFailed"] = "{0} failed", ["ErrorOfIndication"] = "Error of indication" };
            Assert.Equal("Error of indication failed", decision.TestFailed);
        }

        [Fact]
        public void A_failed_automatic_zero_setting_alone_fails_the_device_configuration()
        {
            var (item, certificate) = Start(60000, 20, DeviceType.VehicleScales_9, TypeOfInspection.InitialField_A2, "TECH-034-CLV");
            var configuration = Entity<DeviceConfigurationViewModel>(Navigation(item, certificate).Item2);
            configuration.PassFailNAOptions = new();
            configuration.InitializeViewModel();
            configuration.ZeroSettingAuto = configuration.PassFailNAOptions.First(x => x.Value == PassFailNA.Fail);
            Assert.True(configuration.DeviceConfigurationFailed);
        }

        [Fact]
        public void A_non_vehicle_scale_s_as_left_strain_point_keeps_the_weights_applied_as_found()
        {
            var (item, certificate) = Start(30, 0.01m, DeviceType.ComputingScales_2, TypeOfInspection.Subsequent_A3, "TECH-009-CLV");
            // As the device information leaves a non-vehicle device.
            certificate.PerformEccentricity = certificate.PerformRepeatability = certificate.PerformErrorOfIndicationStrain = true;
            certificate.CurrentOption = Options.AsFound;
            var (navigation, entities) = Navigation(item, certificate);
            ErrorOfIndicationStrainTestViewModel Screen(Options pass) =>
                new ErrorOfIndicationStrainTestViewModel(ClvAsLeftResumeTests.Run<ErrorOfIndicationStrainViewModel>(certificate, pass), 1, 1, false, 0, 1) { PerformStrainLoad = true };

            // As found: the upper point read beyond its tolerance, the strain point loaded with 10 kg of weights and 5 kg substituted.
            var eoi = Screen(Options.AsFound);
            eoi.IncreasingReadings[0].TestLoad = 20;
            eoi.IncreasingReadings[0].Reading = 20.05;
            (eoi.StrainReadings[0].WeightsApplied, eoi.StrainReadings[0].SubstituteWeight) = (10, 5);
            eoi.StrainReadings[0].Reading = 15.01;
            eoi.Save();
            Assert.False(certificate.ErrorOfIndicationStrain.Test.Passed);
            Decide(entities, DecisionViewModel.DecisionOption.AsLeft);

            eoi = Screen(Options.AsLeft);
            Assert.Equal(20, eoi.IncreasingReadings[0].TestLoad);
            Assert.Equal(10, eoi.StrainReadings[0].WeightsApplied);
            eoi.StrainReadings[0].SubstituteWeight = 5;
            eoi.StrainReadings[0].Reading = 15;
            eoi.Save();
            var point = certificate.ErrorOfIndicationStrain.Test.StrainTestPoints.Single();
            Assert.Equal(10, (double)point.WeightsApplied);
            Assert.Equal(IndicationResult.Pass, point.AsLeft.Result);
        }

        [Fact]
        public void A_vehicle_scale_s_strain_load_fails_on_a_reading_beyond_its_tolerance_and_passes_on_it()
        {
            var (item, certificate) = Start(60000, 20, DeviceType.VehicleScales_9, TypeOfInspection.InitialField_A2, "TECH-010-CLV");
            var (navigation, entities) = Navigation(item, certificate);
            var selection = Entity<TestSelectionViewModel>(entities);
            selection.InitializeViewModel();
            (selection.PerformEccentricity, selection.PerformRepeatability, selection.PerformErrorOfIndication, selection.NumberOfStrainLoadTestPoints) = (false, false, false, 2);
            XrScResumeTests.Save(selection);
            Assert.Equal("StrainLoad", Walk(navigation, item.Screens.Items.ToList().FindIndex(x => x.Name == "Equipment") + 1, item.Screens.Items.Length).First().Name);

            // 20 t and 30 t of weights over a 15 t strain load; 20 kg as accepted at either.
            var strain = new StrainLoadTestViewModel(ClvAsLeftResumeTests.Run<StrainLoadViewModel>(certificate, Options.AsFound), 1, 2);
            (strain.Readings[0].WeightsApplied, strain.Readings[0].ReferenceTestLoad) = (20000, 15000);
            strain.Readings[1].WeightsApplied = 30000;
            strain.SensitivityAtMax = strain.PassFailOptions.First(x => x.Value == PassFail.Pass);
            strain.ScaleBlanksSTP18Text = "40000";
            foreach (var (reading, passed) in new[] { (30040.0, false), (30020, true) })
            {
                strain.Readings[0].Reading = 19990;
                strain.Readings[1].Reading = reading;
                strain.Save();
                Assert.Equal(passed, certificate.StrainLoad.Test.Passed);
                Assert.Equal(!passed, certificate.SkipAsFoundTests);
            }
        }

        [Fact]
        public void A_vehicle_scale_s_repeatability_fails_on_readings_beyond_their_tolerance_and_passes_on_it()
        {
            var (item, certificate) = Start(60000, 20, DeviceType.VehicleScales_9, TypeOfInspection.Subsequent_A3, "TECH-011-CLV");
            var (navigation, entities) = Navigation(item, certificate);
            var selection = Entity<TestSelectionViewModel>(entities);
            selection.InitializeViewModel();
            (selection.PerformEccentricity, selection.PerformErrorOfIndication, selection.PerformStrainLoad) = (false, false, false);
            XrScResumeTests.Save(selection);
            Assert.Equal("Repeatability", Walk(navigation, item.Screens.Items.ToList().FindIndex(x => x.Name == "Equipment") + 1, item.Screens.Items.Length).First().Name);

            // Three readings at 20 t, all off by the same: 40 kg is the in-service limit there.
            var run = XrScResumeTests.Screen<RepeatabilityViewModel, ICLVCertificate>(certificate);
            (run.StoredOption, run.Translations) = (Options.AsFound, new TranslationDictionary());
            var repeatability = new RepeatabilityTestViewModel(run, 1, 3) { TestLoad = 20000 };
            foreach (var (reading, passed) in new[] { (20060.0, false), (20040, true) })
            {
                repeatability.Readings.ToList().ForEach(x => x.Reading = reading);
                repeatability.Save();
                Assert.Equal(passed, certificate.Repeatability.Test.AsFoundPassed);
                Assert.Equal(!passed, certificate.SkipAsFoundTests);
            }
        }

        [Fact]
        public void A_repeatability_saved_again_with_fewer_points_is_judged_and_restored_with_them()
        {
            var (_, certificate) = Start(60000, 20, DeviceType.VehicleScales_9, TypeOfInspection.Subsequent_A3, "TECH-035-CLV");
            certificate.PerformRepeatability = true;
            var run = XrScResumeTests.Screen<RepeatabilityViewModel, ICLVCertificate>(certificate);
            (run.StoredOption, run.Translations) = (Options.AsFound, new TranslationDictionary());
            // Five readings at 20 t, the last two beyond the 40 kg limit; saved, then saved again with the first three only.
            var repeatability = new RepeatabilityTestViewModel(run, 1, 5) { TestLoad = 20000 };
            repeatability.Readings.ToList().ForEach(x => x.Reading = x.TestPoint > 3 ? 20060 : 20020);
            repeatability.Save();
            repeatability.TestPoints = 3;
            repeatability.Save();
            Assert.True(certificate.Repeatability.Test.AsFoundPassed);
            var restored = new RepeatabilityTestViewModel(run, 1, certificate.Repeatability.TestPoints);
            restored.Restore();
            Assert.Equal(3, restored.TestPoints);
        }

        [Fact]
        public void A_strain_load_saved_again_with_fewer_points_is_judged_and_restored_with_them()
        {
            var (_, certificate) = Start(60000, 20, DeviceType.VehicleScales_9, TypeOfInspection.InitialField_A2, "TECH-036-CLV");
            certificate.PerformStrainLoad = true;
            // 20 t and 30 t of weights, the second read beyond its tolerance; saved, then saved again with the first only.
            var strain = new StrainLoadTestViewModel(ClvAsLeftResumeTests.Run<StrainLoadViewModel>(certificate, Options.AsFound), 1, 2);
            (strain.Readings[0].WeightsApplied, strain.Readings[0].ReferenceTestLoad, strain.Readings[1].WeightsApplied) = (20000, 15000, 30000);
            strain.SensitivityAtMax = strain.PassFailOptions.First(x => x.Value == PassFail.Pass);
            strain.ScaleBlanksSTP18Text = "40000";
            (strain.Readings[0].Reading, strain.Readings[1].Reading) = (19990, 30040);
            strain.Save();
            strain.TestPoints = 1;
            strain.Save();
            Assert.True(certificate.StrainLoad.Test.Passed);
            var restored = new StrainLoadTestViewModel(ClvAsLeftResumeTests.Run<StrainLoadViewModel>(certificate, Options.AsFound), 1, certificate.StrainLoad.TestPoints);
            restored.Restore();
            Assert.Equal(1, restored.TestPoints);
        }

        [Fact]
        public void An_error_of_indication_saved_again_with_fewer_rising_points_keeps_its_falling_points_and_verdict()
        {
            var (_, certificate) = Start(60000, 20, DeviceType.VehicleScales_9, TypeOfInspection.Subsequent_A3, "TECH-037-CLV");
            (certificate.PerformErrorOfIndication, certificate.CurrentOption) = (true, Options.AsFound);
            // Three rising points and two falling ones, the last falling one beyond its tolerance; saved, then
            // saved again with that reading put right and two rising points only, the falling ones now 3 and 4.
            var eoi = new ErrorOfIndicationTestViewModel(ClvAsLeftResumeTests.Run<ErrorOfIndicationViewModel>(certificate, Options.AsFound), 1, 3, true, 2);
            eoi.SensivityAtZero = eoi.PassFailOptions.First(x => x.Value == PassFail.Pass);
            eoi.IncreasingReadings.Concat(eoi.DecreasingReadings).Zip(new double[] { 10000, 20000, 30000, 20000, 10000 }).ToList().ForEach(x => (x.First.TestLoad, x.First.Reading) = (x.Second, x.Second));
            eoi.DecreasingReadings[1].Reading = 10060;
            eoi.Save();
            (eoi.DecreasingReadings[1].Reading, eoi.IncreasingTestPoints) = (10000, 2);
            eoi.Save();
            Assert.True(certificate.ErrorOfIndication.Test.Passed);
            Assert.Equal(new[] { false, false, true, true }, certificate.ErrorOfIndication.Test.TestPoints.OrderBy(x => x.TestPoint).Select(x => x.IsDecreasing));
        }
    }
}
