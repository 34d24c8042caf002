using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Castle.Windsor;
using NorreRo.CLV.Installers;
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

namespace ClassicScreens.Tests
{
    /// <summary>
    /// CLV walked as a new user walks it (see WalkSweep8Tests): a non-vehicle scale's device information left with Next
    /// (which turns its tests on), its eccentricity and repeatability read as found, suspended at its decision, resumed in
    /// a new process and its device information (the first logged screen, restored) left with Next unchanged: the
    /// certificate reaches its decision with its as-found tests and readings as stored.
    /// </summary>
    [Collection("CLV")]
    public class ClvResumeNonVehicleTests
    {
        /// <summary> The device information screen with the lists its WPF constructor builds. </summary>
        private static DeviceInformationViewModel DeviceInformation(Dictionary<Screen, MiraCalBaseViewModel> entities)
        {
            var screen = Entity<DeviceInformationViewModel>(entities);
            (screen.TypesOfInspection, screen.InstallTypes, screen.DeviceTypes, screen.DeviceSubTypes, screen.ProductTypeCodes) = (new(), new(), new(), new(), new());
            screen.Translations = new TranslationDictionary();
            return screen;
        }

        /// <summary> Next: the changes looked for as the screen's Next looks for them, then saved. </summary>
        private static void Next(MiraCalBaseViewModel screen)
        {
            screen.ValuesChanged = (bool)screen.GetType().GetMethod("HaveChangesBeenMade", XrScResumeTests.Members, System.Type.EmptyTypes).Invoke(screen, null);
            XrScResumeTests.Save(screen);
        }

        [Fact]
        public void A_non_vehicle_scale_resumed_at_its_decision_keeps_its_as_found_readings_past_its_device_information()
        {
            // A 6 kg computing scale (d = 2 g): the eccentricity at 2 kg and the repeatability at 4 kg, read 2 g off on both sides.
            var (item, certificate) = ClvVehicleWalkTests.Start(6, 0.002m, DeviceType.ComputingScales_2, TypeOfInspection.InitialField_A2, "TECH-032-CLV");
            var (navigation, entities) = Navigation(item, certificate);
            var screens = item.Screens.Items.ToList();
            int deviceAt = screens.FindIndex(x => x.Name == "DeviceInformation"), decisionAt = screens.FindIndex(x => x.Name == "Decision");
            var device = DeviceInformation(entities);
            device.InitializeViewModel();
            device.DeviceType = device.DeviceTypes.Single(x => x.Value == DeviceType.ComputingScales_2);
            Next(device);
            var eccentricity = Entity<EccentricityViewModel>(entities);
            eccentricity.Translations = new TranslationDictionary();
            eccentricity.InitializeViewModel();
            var spots = (EccentricityNonVehicleViewModel)eccentricity.GetTests().Single();
            spots.TestLoad = 2;
            double[] read = spots.Readings.Select((x, i) => new[] { 2.002, 1.998, 2 }[i % 3]).ToArray();
            for (var i = 0; i < read.Length; i++)
                spots.Readings[i].Reading = read[i];
            Next(eccentricity);
            // The option the navigation logs the screen under.
            var logged = eccentricity.StoredOption;
            var repeatability = Entity<RepeatabilityViewModel>(entities);
            repeatability.Translations = new TranslationDictionary();
            repeatability.InitializeViewModel();
            var points = (RepeatabilityTestViewModel)repeatability.GetTests().Single();
            points.TestLoad = 4;
            double[] repeated = { 4.002, 3.998, 4 };
            for (var i = 0; i < repeated.Length; i++)
                points.Readings[i].Reading = repeated[i];
            Next(repeatability);
            Assert.Equal("Decision", Walk(navigation, deviceAt + 1, decisionAt + 1).Last().Name);
            Assert.True(Entity<DecisionViewModel>(entities).CanSuspendCert);
            Decide(entities, DecisionViewModel.DecisionOption.Suspend);

            // A new process: CLV installed in a container of its own, the file the queue names read back and resumed, its
            // screens built again; the device information restored and left with Next as it was.
            var container = new WindsorContainer();
            ModuleHost.Container.AddChildContainer(container);
            container.Install(new CertificateInstaller());
            var document = new XmlDocument();
            document.Load(Queued(certificate.CertificateId).FilePath);
            var resumed = (CLVCertificate)container.Resolve<ICertificateFactory>().Deserialize(document, typeof(CLVCertificate));
            resumed.LoadDsmDevice(ModuleHost.Device(6, 0.002m), false);
            resumed.Resume();
            (navigation, entities) = Navigation(ModuleHost.Item("CLV"), resumed);
            device = DeviceInformation(entities);
            device.Restore(Options.None);
            Next(device);
            // The eccentricity restored as the resume restores it (by the definition its logged option names), left with Next.
            Assert.Contains(screens, x => x.Name == "Eccentricity" && x.GetOptions().Contains(logged.Value));
            eccentricity = Entity<EccentricityViewModel>(entities);
            eccentricity.Translations = new TranslationDictionary();
            eccentricity.Restore(logged.Value);
            Assert.Equal(read, ((EccentricityNonVehicleViewModel)eccentricity.GetTests().Single()).Readings.Select(x => x.Reading));
            Next(eccentricity);

            var shown = Walk(navigation, deviceAt + 1, decisionAt + 1).Select(x => x.Name).ToList();
            Assert.Equal(("Decision", true, true), (shown.Last(), shown.Contains("Eccentricity"), shown.Contains("Repeatability")));
            var test = resumed.Eccentricity.Tests.Single();
            Assert.Equal(2, test.TestLoad);
            Assert.Equal(read, test.Readings.Select(x => (double)x.AsFound.Reading));
            Assert.Equal(repeated, resumed.Repeatability.Test.TestPoints.Select(x => (double)x.AsFound.Reading));
        }
    }
}
