using System.Collections.Generic;
using System.Linq;
using NorreRo.Dkd.Installers;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// Dkd: the accredited calibration certificate its installer registers, a balance calibrated
    /// as found under the process tolerance annex, its summary (process verdict, uncertainty of the
    /// weighing range, minimum weights) kept through a save and reload by the certificate factory.
    /// The readings' tolerance verdicts are the test screens' (not in the build): the tests give them.
    /// </summary>
    [Collection("Dkd")]
    public class DkdCertificateTests
    {
        /// <summary> A 30 kg balance read in grams, with a required weighing accuracy of 1 % and a safety factor of 2. </summary>
        internal static IDkdCertificate NewCertificate()
        {
            var certificate = ModuleHost.Certificate<IDkdCertificate>(new CertificateInstaller());
            // The module's certificate is one per program: each test starts it over.
            certificate.ResetTests();
            certificate.ProcessAnnexSummary = null;
            certificate.RangeUncertainties = null;
            certificate.UncertaintyRanges = null;
            certificate.MinimumSampleWeights = null;
            certificate.IsWorksheet = certificate.StartedAsWorksheet = false;
            certificate.Code = certificate.StartCode = "DK";
            certificate.LoadDsmDevice(ModuleHost.Device(30, 0.001m), true);
            certificate.SelectedWeights = new List<WeightEquipment>();
            certificate.SelectedAnnexes = new List<Annex> { Annex.MinimumWeight, Annex.Tolerance };
            certificate.SelectedToleranceAnnex = ToleranceType.Process;
            certificate.RequiredWeighingAccuracy = 0.01;
            certificate.SafetyFactor = 2;
            certificate.SmallestNetWeight = 1;
            return certificate;
        }

        private static ProcessTolerance Tolerance(double tolerance, IndicationResult result) =>
            new ProcessTolerance { RequiredWeighingAccuracy = 0.01, Tolerance = tolerance, AsFoundResult = result };

        private static ProcessErrorOfIndicationReading Reading(int point, double load, double indication, IndicationResult result) => new ProcessErrorOfIndicationReading
        {
            TestPoint = point, TestLoad = load, Tare = 0, Cmv = load, IsEuramet = true, IsAnnex = true,
            AsFound = new ErrorOfIndicationReadingPoint { Value = indication, Deviation = indication - load },
            Tolerances = new List<ProcessTolerance> { Tolerance(load * 0.005, result) },
        };

        /// <summary> Error of indication at 10, 20 and 30 kg, repeatability at 15 kg, eccentricity at 10 kg. </summary>
        private static void Calibrate(IDkdCertificate certificate, IndicationResult secondPoint)
        {
            var test = new ProcessErrorOfIndicationTest();
            test.Readings.Add(Reading(1, 10, 10.001, IndicationResult.Pass));
            test.Readings.Add(Reading(2, 20, 20.002, secondPoint));
            test.Readings.Add(Reading(3, 30, 30.002, IndicationResult.Pass));
            certificate.ErrorOfIndication.Tests.Add(test);

            var repeatability = new ProcessRepeatabilityTest { TestLoad = 15, Cmv = 15, IsEuramet = true, IsAnnex = true, AsFoundSd = 0.0005 };
            foreach (var value in new[] { 15.000, 15.001, 15.000, 15.001, 15.000 })
                repeatability.Readings.Add(new RepeatabilityReading { TestPoint = repeatability.Readings.Count + 1, AsFound = new RepeatabilityReadingPoint { Value = value } });
            repeatability.Tolerances.Add(Tolerance(0.005, IndicationResult.Pass));
            certificate.Repeatability.Tests.Add(repeatability);

            var eccentricity = new ProcessEccentricityTest { TestLoad = 10, Cmv = 10, IsEuramet = true, IsAnnex = true, AsFoundMaxDeviation = 0.001 };
            eccentricity.Tolerances.Add(Tolerance(0.05, IndicationResult.Pass));
            certificate.Eccentricity.Tests.Add(eccentricity);
        }

        /// <summary> The weight set chosen on the equipment screen: an F1 set of a 20 kg and a 10 kg weight. </summary>
        internal static List<WeightEquipment> F1Weights() => new List<WeightEquipment> { new WeightEquipment
        {
            EquipmentNumber = "W-F1", Class = "F1", WeightSetType = "OIML", WeightSystem = "Metric", IsPrimary = true,
            Details = new List<WeightEquipment.Detail> { new WeightEquipment.Detail(20000), new WeightEquipment.Detail(10000) },
        } };

        private static MinimumWeightMeasurement MinimumWeight(IDkdCertificate certificate, double accuracy, double safetyFactor) =>
            certificate.MinimumSampleWeights.Points.Single(x => x.Accuracy.Actual == accuracy && x.SafetyFactor.Actual == safetyFactor);

        [Fact]
        public void A_balance_calibrated_as_found_passes_its_process_tolerances_and_is_read_back()
        {
            var certificate = NewCertificate();
            Assert.Same(certificate, ModuleHost.Container.Resolve<DkdCertificate>());
            // The weight set chosen on the equipment screen.
            certificate.SelectedWeights = DkdCertificateTests.F1Weights();
            Calibrate(certificate, IndicationResult.Pass);

            certificate.SaveSummaryInformation(Options.AsFound);

            Assert.Equal(IndicationResult.Pass, certificate.ProcessAnnexSummary.AsFoundResult);
            Assert.All(certificate.ErrorOfIndication.Tests.SelectMany(x => x.Readings), x => Assert.True(x.AsFound.ExpandedUncertainty.Actual > 0));
            var range = certificate.RangeUncertainties.Single().AsFound;
            var minimumWeight = MinimumWeight(certificate, 0.01, 2).AsFound.Actual.Value;
            // Where twice the uncertainty of the weighing (alpha + beta m) is 1 % of the weight m.
            Assert.Equal(2 * range.Alpha.ActualValue / (0.01 - 2 * range.Beta.ActualValue), minimumWeight, 9);
            Assert.InRange(minimumWeight, 0.001, 30);

            var reloaded = ModuleHost.Reloaded<DkdCertificate>(certificate);

            Assert.Equal(IndicationResult.Pass, reloaded.ProcessAnnexSummary.AsFoundResult);
            Assert.Equal(("W-F1", "F1", 30000d), (reloaded.SelectedWeights.Single().EquipmentNumber, reloaded.SelectedWeights.Single().Class,
                reloaded.SelectedWeights.Single().Details.Sum(x => (double)x.Nominal)));
            Assert.Equal(minimumWeight, MinimumWeight(reloaded, 0.01, 2).AsFound.Actual.Value, 9);
            Assert.Equal(certificate.UncertaintyRanges.Select(x => x.AsFound.Uncertainty.Actual), reloaded.UncertaintyRanges.Select(x => x.AsFound.Uncertainty.Actual));
        }

        /// <summary>
        /// A new certificate's device screen (its view models need WPF: asked as it asks) takes the temperature
        /// coefficient and range of the balance's resolution from the shipped lookup: 30 kg / 0.001 kg = 30 000 d is
        /// class II's band, 1.5 e / (100 000 e x 15 K) = 1 ppm/K over 15 K; 200 g / 0.0001 g = 2 000 000 d is past the
        /// last bound, 0.1 ppm/K over class I's 5 K.
        /// </summary>
        [Fact]
        public void A_new_certificate_s_device_screen_takes_the_temperature_coefficient_and_range_of_the_resolution()
        {
            // The lookups' root is the program's folder (the CLV tests' set-up registers it).
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var device = NewCertificate().Device;
            var maxRange = device.GetMaxCapacity(0);
            var coefficients = NorreRo.Core.Proxy.Current.Get<NorreRo.Core.Processes.ITemperatureCoefficientsProcess>();

            var balance = coefficients.GetMultiplier(maxRange / device.GetReadability(maxRange));
            Assert.Equal(1, balance.Coefficient);
            Assert.Equal(15, balance.SuggestedRange);
            var analytical = coefficients.GetMultiplier(200 / 0.0001);
            Assert.Equal(0.1, analytical.Coefficient);
            Assert.Equal(5, analytical.SuggestedRange);
        }

        [Fact]
        public void The_Dkd_item_names_the_module_its_certificate_and_screens_the_navigation_builds()
        {
            var item = ModuleHost.Item("DK");
            Assert.Equal(item.CertificateClass, ModuleHost.Item("DKW").CertificateClass);
            var screens = System.Reflection.Assembly.Load(item.CertificateAssembly);
            ModuleHost.Container.Install(new CertificateInstaller());

            Assert.IsType<DkdCertificate>(ModuleHost.Container.Resolve(screens.GetType(item.CertificateClass)));
            // Read from the module's metadata: a screen that holds a WPF value (the decision's
            // visibilities) does not load here.
            using (var file = System.IO.File.OpenRead(screens.Location))
            using (var pe = new System.Reflection.PortableExecutable.PEReader(file))
            {
                var metadata = System.Reflection.Metadata.PEReaderExtensions.GetMetadataReader(pe);
                var defined = metadata.TypeDefinitions.Select(metadata.GetTypeDefinition)
                    .Select(x => metadata.GetString(x.Namespace) + "." + metadata.GetString(x.Name)).ToList();
                Assert.All(item.Screens.Items, screen => Assert.Contains(screen.ViewModel, defined));
            }
            Assert.All(item.Screens.Items.Select(x => screens.GetType(x.ViewModel)).Where(x => x != null), type =>
                Assert.NotNull(type.GetConstructor(new[] { typeof(IDkdCertificate), typeof(string) })));
        }

        [Fact]
        public void A_reading_over_its_process_tolerance_fails_the_process_annex()
        {
            var certificate = NewCertificate();
            Calibrate(certificate, IndicationResult.Fail);

            certificate.SaveSummaryInformation(Options.AsFound);

            Assert.Equal(IndicationResult.Fail, certificate.ProcessAnnexSummary.AsFoundErrorOfIndicationResult);
            Assert.Equal(IndicationResult.Pass, certificate.ProcessAnnexSummary.AsFoundRepeatabilityResult);
            Assert.Equal(IndicationResult.Fail, certificate.ProcessAnnexSummary.AsFoundResult);
        }

        [Fact]
        public void An_annex_reading_that_is_not_a_process_reading_is_left_out_of_the_process_verdict()
        {
            var certificate = NewCertificate();
            Calibrate(certificate, IndicationResult.Pass);
            certificate.ErrorOfIndication.Tests.Single().Readings.Add(new ErrorOfIndicationReading
            {
                TestPoint = 4, TestLoad = 5, Tare = 0, Cmv = 5, IsAnnex = true,
                AsFound = new ErrorOfIndicationReadingPoint { Value = 5.001, Deviation = 0.001 },
            });

            certificate.SaveSummaryInformation(Options.AsFound);

            Assert.Equal(IndicationResult.Pass, certificate.ProcessAnnexSummary.AsFoundErrorOfIndicationResult);
        }

        /// <summary> The tare balancing component takes the slopes between the readings that hold a value for the pass asked. </summary>
        [Fact]
        public void The_tare_balancing_component_is_nil_without_two_readings_of_the_pass()
        {
            var certificate = NewCertificate();
            Calibrate(certificate, IndicationResult.Pass);
            var components = NorreRo.Core.Proxy.Current.Get<NorreRo.Dkd.Calculations.IUncertaintyComponents>();

            // The readings were taken as found only.
            Assert.Equal(0, components.GetUncertaintyDueToTareBalancingOperation(certificate, Options.AsLeft));
            certificate.ErrorOfIndication.Tests.Single().Readings.RemoveRange(1, 2);
            Assert.Equal(0, components.GetUncertaintyDueToTareBalancingOperation(certificate, Options.AsFound));
        }

        [Fact]
        public void A_reading_not_judged_or_no_required_accuracy_leaves_the_process_annex_without_a_verdict()
        {
            var certificate = NewCertificate();
            Calibrate(certificate, IndicationResult.Na);
            certificate.SaveSummaryInformation(Options.AsFound);
            Assert.Equal(IndicationResult.Na, certificate.ProcessAnnexSummary.AsFoundResult);
            Assert.True(certificate.ProcessAnnexSummary.ErrorOfIndicationNaExists);

            var unknown = NewCertificate();
            Calibrate(unknown, IndicationResult.Pass);
            unknown.RequiredWeighingAccuracy = null;
            unknown.SaveSummaryInformation(Options.AsFound);
            Assert.Equal(IndicationResult.Na, unknown.ProcessAnnexSummary.AsFoundResult);
        }

        [Fact]
        public void A_minimum_weight_beyond_the_capacity_is_not_given_and_a_chosen_accuracy_gets_its_own_row()
        {
            var certificate = NewCertificate();
            certificate.RequiredWeighingAccuracy = 0.015;
            Calibrate(certificate, IndicationResult.Pass);

            certificate.SaveSummaryInformation(Options.AsFound);

            Assert.Null(MinimumWeight(certificate, 0.001, 10).AsFound);
            Assert.NotNull(MinimumWeight(certificate, 0.015, 2).AsFound);
            Assert.True(MinimumWeight(certificate, 0.015, 2).AsFound.Actual < MinimumWeight(certificate, 0.01, 2).AsFound.Actual);
        }

        [Fact]
        public void The_repeatability_load_is_half_the_capacity_rounded_up_to_ten_and_the_as_left_pass_keeps_the_as_found_tests()
        {
            var certificate = NewCertificate();
            certificate.CurrentOption = Options.AsFound;
            var calculations = NorreRo.Core.Proxy.Current.Get<NorreRo.Dkd.Calculations.IRepeatabilityCalculations>();

            var load = calculations.GetDefaultTestLoads(certificate).Single();
            Assert.Equal(20, load.Load.Value, 9);
            Assert.Equal(15, load.Min.Value, 9);
            Assert.True(load.IsEuramet);
            Assert.False(load.IsLocked);

            Calibrate(certificate, IndicationResult.Pass);
            certificate.CurrentOption = Options.AsLeft;
            var asLeft = calculations.GetDefaultTestLoads(certificate).Single();
            Assert.Equal(15, asLeft.Load.Value, 9);
            Assert.True(asLeft.IsLocked);
        }

        [Fact]
        public void The_error_of_indication_loads_spread_over_the_capacity_and_an_additional_point_takes_its_window()
        {
            var certificate = NewCertificate();
            certificate.CurrentOption = Options.AsFound;
            certificate.NumberOfErrorOfIndicationPoints = 5;
            certificate.AdditionalPoints.Clear();
            var calculations = NorreRo.Core.Proxy.Current.Get<NorreRo.Dkd.Calculations.IErrorOfIndicationCalculations>();

            var loads = calculations.GetDefaultTestLoads(certificate);
            Assert.Equal(6, loads.Count);
            Assert.Equal(0, loads[0].Load.Value, 9);
            Assert.Equal(30, loads[5].Load.Value, 9);
            // Point i of 5 lies within half an interval (3 kg) of i x 6 kg.
            Assert.All(Enumerable.Range(1, 5), i => Assert.InRange(loads[i].Load.Value, i * 6 - 3, i * 6 + 3));

            certificate.AdditionalPoints.Add(new ErrorOfIndicationPoint { Load = 7 });
            var withPoint = calculations.GetDefaultTestLoads(certificate);
            Assert.Equal(6, withPoint.Count);
            Assert.Equal(7, withPoint[1].Load.Value, 9);
            Assert.True(withPoint[1].IsLocked);
            certificate.AdditionalPoints.Clear();
        }

        [Fact]
        public void A_resumed_worksheet_becomes_a_certificate_and_its_as_found_weights_serve_both_passes()
        {
            var certificate = NewCertificate();
            certificate.IsWorksheet = certificate.StartedAsWorksheet = true;
            certificate.SelectedWeights = new List<WeightEquipment> { new WeightEquipment { Type = EquipmentType.AsFoundWeight } };

            ((DkdCertificate)certificate).Resume();

            Assert.True(certificate.IsResumedWorksheet);
            Assert.Equal(DkdCertificate.NormalDocumentTypeCode, certificate.DocumentTypeCode);
            Assert.Equal(EquipmentType.BothWeight, certificate.SelectedWeights.Single().Type);
        }
    }

    /// <summary> The Dkd tests share the program's container and its one certificate: they run alone. </summary>
    [CollectionDefinition("Dkd", DisableParallelization = true)]
    public class DkdCollection
    {
    }
}
