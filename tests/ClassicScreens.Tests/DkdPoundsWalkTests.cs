using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Castle.Windsor;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Installers;
using NorreRo.Dkd.Models;
using NorreRo.Dkd.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.Utils;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// A Dkd calibration of a new 30 lb balance (d = 0.001 lb) with a registry set of F1 pieces (in grams, as the registry
    /// holds them), walked as the navigation shows its screens, read off the loads on both sides, suspended at its
    /// decision, resumed in a new container and completed by its final screen: the decision and final screens show the
    /// uncertainty at 1 % of the capacity in grams, the lower metric unit they ask for (NominalUom.xml held no row for
    /// lb, so both screens threw on entry for a device in pounds).
    /// </summary>
    [Collection("Dkd")]
    public class DkdPoundsWalkTests
    {
        [Fact]
        public void A_balance_in_pounds_shows_its_uncertainty_in_grams_at_its_decision_and_after_a_resume_at_its_final_screen()
        {
            _ = XrScResumeTests.Wpf.Value;
            Walk();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Walk()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var item = ModuleHost.Item("DK");
            var certificate = DkdCertificateTests.NewCertificate();
            var device = ModuleHost.Device(30, 0.001m);
            device.DeviceConfigurationWeighingData.UnitOfMeasure = "lb";
            certificate.LoadDsmDevice(device, true);
            certificate.SmallestNetWeight = 10;
            certificate.NumberOfErrorOfIndicationPoints = 3;
            certificate.AdditionalPoints.Clear();
            (certificate.CertificateId, certificate.DocumentTypeCode) = ("TECH-031-DK", DkdCertificate.NormalDocumentTypeCode);
            certificate.SelectedWeights = new List<WeightEquipment> { new WeightEquipment
            {
                EquipmentNumber = "W-F1", Class = "F1", WeightSetType = "OIML", WeightSystem = "Metric", IsPrimary = true,
                Details = new[] { 5000d, 5000, 2000, 2000, 1000, 500, 200, 200, 100, 50, 20, 20, 10, 5, 2, 2, 1 }
                    .Select((x, i) => new WeightEquipment.Detail(x) { Order = i + 1, NominalUom = x >= 1000 ? "kg" : "g", Conventional = x }).ToList(),
            } };
            var (navigation, entities) = DkdSingleCalibrationTests.Navigation(item, certificate);
            var index = System.Array.FindIndex(item.Screens.Items, x => x.Name == "Decision");
            var screen = (DeviceViewModel)entities[item.Screens.Items.Single(x => x.Name == "Device")];
            screen.StartingTemperature = 20;
            XrScResumeTests.Save(screen);
            foreach (var test in ClvNavigationTests.Walk(navigation, System.Array.FindIndex(item.Screens.Items, x => x.Name == "Equipment") + 1, index).Select(x => entities[x]))
            {
                test.InitializeViewModel();
                foreach (var (row, i) in DkdResumeTests.Rows((BaseTestRunViewModel<IDkdCertificate>)test).Select((x, i) => (x, i)))
                    row.Reading = (double)row.Reading + (i % 2 == 0 ? 0.002 : -0.001);
                XrScResumeTests.Save(test);
            }
            Assert.All(certificate.ErrorOfIndication.Tests.SelectMany(x => x.Readings).OfType<ProcessErrorOfIndicationReading>().SelectMany(x => x.Tolerances),
                x => Assert.Equal(IndicationResult.Pass, x.AsFoundResult));
            // The uncertainty at 1 % of the capacity (0.3 lb), in pounds, as the certificate's calculations give it.
            var inPounds = ModuleHost.Container.Resolve<NorreRo.Dkd.Calculations.IUncertaintyCalculations>().GetMeasurementUncertaintyAtFactor(certificate, Options.AsFound, 0.01);
            var decision = (DecisionViewModel)entities[item.Screens.Items[index]];
            decision.InitializeViewModel();
            decision.EnteringView();
            Assert.Equal(("g", inPounds / (double)WeightUnitConversion.Pound), (decision.WeighingUnitOfMeasure, decision.UncertaintyWeighingRange), Close);
            decision.SelectedOption = decision.Options.Single(x => x.Option == DecisionViewModel.DecisionOption.Suspend);
            UspAlroLiaNavigationTests.Decide(decision);

            // A new process: Dkd installed in a container of its own, the certificate read back, completed at its decision.
            var container = new WindsorContainer();
            ModuleHost.Container.AddChildContainer(container);
            container.Install(new CertificateInstaller());
            var resumed = (DkdCertificate)container.Resolve<ICertificateFactory>().Deserialize(certificate.Serialize(), typeof(DkdCertificate));
            resumed.IsResumed = true;
            resumed.LoadDsmDevice(device, false);
            resumed.Resume();
            (navigation, entities) = DkdSingleCalibrationTests.Navigation(item, resumed);
            decision = (DecisionViewModel)entities[item.Screens.Items[index]];
            decision.Restore(Options.AsFound);
            decision.EnteringView();
            decision.SelectedOption = decision.Options.Single(x => x.Option == DecisionViewModel.DecisionOption.Complete);
            UspAlroLiaNavigationTests.Decide(decision);
            var final = (FinalViewModel)entities[ClvNavigationTests.Walk(navigation, index + 1, item.Screens.Items.Length).Last()];
            (final.NextCalibrationYears, final.NextCalibrationMonths) = (new(), new());
            final.InitializeViewModel();
            final.EnteringView();
            XrScResumeTests.Save(final);

            Assert.True(resumed.Complete);
            Assert.Equal(("g", inPounds / (double)WeightUnitConversion.Pound), (final.WeighingUnitOfMeasure, final.UncertaintyWeighingRange), Close);
        }

        private static bool Close((string, double) x, (string, double) y) => x.Item1 == y.Item1 && System.Math.Abs(x.Item2 - y.Item2) < 1e-9;
    }
}
