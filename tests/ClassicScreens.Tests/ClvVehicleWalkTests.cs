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
    /// CLV walked by the navigation over its shipped item as a new user walks it: a vehicle scale's test selection
    /// without eccentricity, its error of indication failed as found, the decision telling which test failed.
    /// </summary>
    [Collection("CLV")]
    public class ClvVehicleWalkTests
    {
        [Fact]
        public void A_vehicle_scale_without_eccentricity_failed_as_found_shows_its_decision()
        {
            _ = XrScResumeTests.Wpf.Value;
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var item = ModuleHost.Item("CLV");
            // Installed in a container of its own under the host's, so the certificate is a new one (its lifestyle is singleton).
            var container = new WindsorContainer();
            ModuleHost.Container.AddChildContainer(container);
            container.Install(new CertificateInstaller());
            var certificate = (ICLVCertificate)container.Resolve(typeof(DecisionViewModel).Assembly.GetType(item.CertificateClass));
            certificate.Code = certificate.StartCode = "CLV";
            certificate.LoadDsmDevice(ModuleHost.Device(60000, 20), true);
            certificate.Device.DeviceType = DeviceType.VehicleScales_9;
            certificate.Device.TypeOfInspection = TypeOfInspection.InitialField_A2;
            certificate.VehicleScaleCertificateType = VehicleScaleCertificateTypes.Canada;
            certificate.CertificateId = "TECH-008-CLV";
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
    }
}
