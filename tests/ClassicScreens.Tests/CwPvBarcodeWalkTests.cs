using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using Castle.MicroKernel.Registration;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.CwPv.Models;
using NorreRo.CwPv.ViewModels;
using NorreRo.CwPv.ViewModels.Tests;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Devices;
using Xunit;
using EquipmentViewModel = NorreRo.CwPv.ViewModels.EquipmentViewModel;
using Specification = NorreRo.Core.Processes.Implementations.Specification;
using ToleranceDivision = NorreRo.Core.Processes.Implementations.ToleranceDivision;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// CwPv as a new user runs it: from its certificates.xml item through CertificateNavigation (built as the Barcode job
    /// test builds it), readings off nominal below and above, inside and outside the tolerance, suspended, resumed from
    /// the queued file and finished.
    /// </summary>
    [Collection("XR")]
    public class CwPvBarcodeWalkTests
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary> A new verification of the device, its screens built and the first one entered. </summary>
        private static CertificateNavigation Start(CertificateItem item, ICwPvCertificate certificate, Device device)
        {
            (certificate.Name, certificate.Code, certificate.StartCode) = (item.Name, item.Code, "CWPV");
            certificate.LoadDsmDevice(device, true);
            var navigation = BarcodeNavigationTests.Navigation(item, certificate);
            navigation.StartCertificate();
            return navigation;
        }

        internal static T Test<T>(CertificateNavigation navigation) =>
            (T)(object)BarcodeNavigationTests.Current<BaseTestRunViewModel<ICwPvCertificate>>(navigation).GetTests().Single();

        /// <summary> Each entry verified (what the screen's focus control does), then Next. </summary>
        internal static void Next(CertificateNavigation navigation, object focused = null)
        {
            focused ??= BarcodeNavigationTests.Current<MiraCalBaseViewModel>(navigation);
            focused.GetType().GetProperty("IsFocusValid")?.SetValue(focused, true);
            BarcodeNavigationTests.Next(navigation);
        }

        /// <summary> The host with the device service, and the technician's weight set in the registry (no calibration due date). </summary>
        internal static IArmService Host()
        {
            _ = XrScResumeTests.Wpf.Value;
            typeof(NorreRo.Core.Common.LanguageInstance).GetProperty("Current").SetValue(null, new WpfNames.English());
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IDeviceService)))
                ModuleHost.Container.Register(Component.For<IDeviceService>().Instance(new PRIRONOR.TD.Contracts.Clients.Devices.Impl.DeviceServiceClient(
                    new System.ServiceModel.Channels.CustomBinding(), new System.ServiceModel.EndpointAddress("http://localhost/devices"),
                    new DataFolder(System.IO.Directory.CreateTempSubdirectory("cwpv").FullName))));
            var arm = ModuleHost.Container.Resolve<IArmService>();
            ((ArmServiceStandIn)arm).SaveEquipment(new[] { new Equipment
            {
                Id = 5, EquipmentNumber = "W-5", EquipmentType = new PRIRONOR.Certificates.Common.ArmService.EquipmentType { Id = 1, Name = "Weight Set" },
                Details = "<Details><EquipmentAttribute Name=\"WeightSetType\" Value=\"OIML\" /><EquipmentAttribute Name=\"Class\" Value=\"F1\" />"
                    + "<WeightDetail Nominal=\"1000\" NominalUom=\"g\" Order=\"1\" /><WeightDetail Nominal=\"500\" NominalUom=\"g\" Order=\"2\" /></Details>",
            } });
            return arm;
        }

        /// <summary> A new verification (OIML, one tolerance) with the registry's weight set and every check passed, on to its linearity test. </summary>
        internal static CertificateNavigation ToLinearity(CertificateItem item, ICwPvCertificate certificate, Device device)
        {
            var navigation = Start(item, certificate, device);
            var options = BarcodeNavigationTests.Current<OptionsViewModel>(navigation);
            options.SelectedSpecificationSource = Specification.OIML;
            options.SelectedToleranceDivision = ToleranceDivision.SingleWithoutClassification;
            Next(navigation);
            BarcodeNavigationTests.Current<EquipmentViewModel>(navigation).AvailableWeights.Single().UseWeight = true;
            Next(navigation);
            foreach (var checks in new MiraCalBaseViewModel[] { BarcodeNavigationTests.Current<SystemCheckViewModel>(navigation), null })
            {
                var screen = checks ?? BarcodeNavigationTests.Current<FunctionTestsViewModel>(navigation);
                foreach (var answer in screen.GetType().GetProperties().Where(x => x.PropertyType == typeof(SystemCheck) && x.CanWrite))
                    answer.SetValue(screen, SystemCheck.Passed);
                if (screen is FunctionTestsViewModel functions)
                    functions.OtherEquipment = EmptyConfirmationCheck.No;
                Next(navigation);
            }
            return navigation;
        }

        [Fact]
        public void A_verification_judges_readings_off_nominal_both_ways_and_is_resumed_and_finished_under_its_own_number()
        {
            var arm = Host();
            // A checkweigher of 3 kg, d = e = 1 g, class XIII(1).
            var device = ModuleHost.Device(3, 0.001m);
            device.DeviceConfigurationWeighingData.Class = "XIII(1)";
            var item = ModuleHost.Item("CWPV");
            var certificate = ModuleHost.Certificate<CwPvCertificate>(new NorreRo.CwPv.Installers.CertificateInstaller());
            var navigation = ToLinearity(item, certificate, device);

            // OIML class III by n = load / e: up to 500 e 0.5 e, to 2000 e 1 e, above 1.5 e.
            var linearity = Test<LinearityTestViewModel>(navigation);
            foreach (var (row, load, reading) in linearity.Readings.Zip(new[] { (0.2, 0.1996), (0.5, 0.5006), (1, 1.0009), (2, 1.9985), (3, 3.0015) }, (r, x) => (r, x.Item1, x.Item2)))
                (row.TestLoad, row.Reading) = (load, reading);
            Assert.Equal(new double?[] { 0.0005, 0.0005, 0.001, 0.001, 0.0015 }, linearity.Readings.Select(x => x.Tolerance));
            Assert.Equal(new[] { IndicationResult.Pass, IndicationResult.Fail, IndicationResult.Pass, IndicationResult.Fail, IndicationResult.Warn },
                linearity.Readings.Select(x => x.DeviationResult));
            Next(navigation, linearity);
            var corner = Test<CornerLoadTestViewModel>(navigation);
            corner.TestLoad = 1;
            foreach (var (row, reading) in corner.Readings.Zip(new[] { 0.9995, 1.0005, 1.0011, 0.9989, 1 }))
                row.Reading = reading;
            Assert.Equal(0.001, corner.Tolerance);
            Assert.Equal(new[] { IndicationResult.Pass, IndicationResult.Pass, IndicationResult.Fail, IndicationResult.Fail, IndicationResult.Pass },
                corner.Readings.Select(x => x.DeviationResult));
            Next(navigation, corner);
            // 500 g packages: mean error (R 51, 500 e) 0.5 e = 0.5 g; standard deviation (R 51 XIII(1)) 0.16 % = 0.8 g.
            var dynamic = Test<DynamicWeightTestViewModel>(navigation);
            dynamic.NumberOfReadings = 2;
            foreach (var (row, mean, deviation) in dynamic.Readings.Zip(new[] { (0.4994, 0.0007), (0.5004, 0.0009) }, (r, x) => (r, x.Item1, x.Item2)))
            {
                (row.NominalWeight, row.MeanValue, row.Deviation) = (0.5, mean, deviation);
                (row.Product, row.ProductNumber, row.Speed, row.NumberOfWeighings) = ("Flour", "P-1", 60, 20);
            }
            Assert.Equal(new double?[] { 0.0005, 0.0005 }, dynamic.Readings.Select(x => x.MeanValueTolerance));
            Assert.Equal(new double?[] { 0.0008, 0.0008 }, dynamic.Readings.Select(x => x.Tolerance));
            Assert.Equal(new[] { (IndicationResult.Failed, IndicationResult.Pass), (IndicationResult.Pass, IndicationResult.Failed) },
                dynamic.Readings.Select(x => (x.MeanValueResult, x.DeviationResult)));
            Next(navigation, dynamic);
            var final = BarcodeNavigationTests.Current<FinalViewModel>(navigation);
            typeof(MiraCalBaseViewModel).GetProperty("Navigation", Members).SetValue(final, navigation);
            final.SuspendCertificate();
            var number = certificate.CertificateId;
            var queued = Enumerable.Range(1, 60).Select(arm.GetServiceDocumentQueue).Last(x => x?.DocumentId == number);
            Assert.Equal("Suspended", queued.Status);

            // Another verification started (a new process) before this one is resumed gets a number of its own.
            var other = new CwPvCertificate();
            Start(item, other, device);
            Assert.NotEqual(number, other.CertificateId);

            var document = new XmlDocument();
            document.Load(queued.FilePath);
            var resumed = (CwPvCertificate)ModuleHost.Container.Resolve<ICertificateFactory>().Deserialize(document, typeof(CwPvCertificate));
            resumed.IsResumed = true;
            resumed.InitializeData(true);
            resumed.RegisterStartCode("CWPV", true);
            resumed.LoadDsmDevice(device, false);
            navigation = BarcodeNavigationTests.Navigation(item, resumed);
            navigation.ResumeCertificate();
            while (BarcodeNavigationTests.Current<MiraCalBaseViewModel>(navigation) is not FinalViewModel)
                Next(navigation, (object)(BarcodeNavigationTests.Current<MiraCalBaseViewModel>(navigation) as BaseTestRunViewModel<ICwPvCertificate>)?.GetTests().Single());
            final = BarcodeNavigationTests.Current<FinalViewModel>(navigation);
            typeof(MiraCalBaseViewModel).GetProperty("Navigation", Members).SetValue(final, navigation);
            final.SaveAndClose(null);

            Assert.Equal(number, resumed.CertificateId);
            queued = Enumerable.Range(1, 60).Select(arm.GetServiceDocumentQueue).Last(x => x?.DocumentId == number);
            Assert.Equal("Completed", queued.Status);
            document.Load(queued.FilePath);
            var saved = (CwPvCertificate)ModuleHost.Container.Resolve<ICertificateFactory>().Deserialize(document, typeof(CwPvCertificate));
            Assert.Equal(new[] { 0.1996, 0.5006, 1.0009, 1.9985, 3.0015 }, saved.Linearity.Tests.Single().Readings.Select(x => (double)x.Value.Actual));
            Assert.Equal(IndicationResult.Fail, saved.Linearity.Tests.Single().Result);
            Assert.Equal(1.0011, saved.CornerLoad.Tests.Single().Readings[2].Value.Actual);
            Assert.Equal(new[] { 0.4994, 0.5004 }, saved.DynamicWeight.Tests.Single().Readings.Select(x => (double)x.MeanValue.Actual));
            Assert.Equal(IndicationResult.Failed, saved.DynamicWeight.Tests.Single().Result);
        }
    }
}
