using System.Linq;
using System.Reflection;
using System.Xml;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.VSC.Models;
using Xunit;
using Vsc = NorreRo.Vsc.ViewModels;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// Classic certificates walked as a new user walks them, through CertificateNavigation (built as the Barcode job
    /// test builds it): each screen answered and Next, suspended on the final screen, resumed from the queued file in a
    /// new navigation, walked again and finished.
    /// </summary>
    [Collection("XR")]
    public class WalkSweep5Tests
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic;

        private static T Current<T>(CertificateNavigation navigation) => BarcodeNavigationTests.Current<T>(navigation);

        private static T Test<T>(CertificateNavigation navigation) =>
            (T)(object)Current<BaseTestRunViewModel<IVsCertificate>>(navigation).GetTests().Single();

        /// <summary> Each entry of the screen and its tests verified (what the screens' focus control does), then Next. </summary>
        internal static void Next(CertificateNavigation navigation)
        {
            var screen = Current<MiraCalBaseViewModel>(navigation);
            foreach (var entry in new object[] { screen }.Concat((screen as BaseTestRunViewModel<IVsCertificate>)?.GetTests() ?? Enumerable.Empty<object>()))
                entry.GetType().GetProperty("IsFocusValid")?.SetValue(entry, true);
            BarcodeNavigationTests.Next(navigation);
        }

        private static ServiceDocumentQueue Queued(IArmService arm, string number) =>
            Enumerable.Range(1, 300).Select(arm.GetServiceDocumentQueue).Last(x => x?.DocumentId == number);

        private static VsCertificate Read(ServiceDocumentQueue queued)
        {
            var document = new XmlDocument();
            document.Load(queued.FilePath);
            return (VsCertificate)ModuleHost.Container.Resolve<ICertificateFactory>().Deserialize(document, typeof(VsCertificate));
        }

        /// <summary>
        /// A 60 t vehicle scale (d = 20 kg) calibrated as found: eccentricity at 20 t read 20 kg below, on and above the
        /// load, error of indication at 15, 30 and 45 t read 20 kg low, 40 kg high (on its 2 e) and 80 kg high (past
        /// its 3 e), the decreasing points left unread, repeatability at 30 t read 20 kg either side, suspended on the final screen, resumed and filed. Resumed, the eccentricity screen is restored
        /// on its as-found pass (the test selection's option, which the final screen resets), so the certificate is
        /// filed as the as-found test it was, as when it is finished without a resume; the repeatability screen (logged
        /// without an option, as its initialization resets the certificate's) is restored with its readings.
        /// </summary>
        [Fact]
        public void A_resumed_vehicle_scale_calibration_is_filed_as_its_as_found_test()
        {
            _ = XrScResumeTests.Wpf.Value;
            typeof(NorreRo.Core.Common.LanguageInstance).GetProperty("Current").SetValue(null, new WpfNames.English());
            var item = ModuleHost.Item("VSC");
            var device = ModuleHost.Device(60000, 20);
            device.Id = 91;
            var certificate = XrScVscNavigationTests.Start<VsCertificate>("VSC", new NorreRo.Vsc.Installers.CertificateInstaller(), device);
            var navigation = BarcodeNavigationTests.Navigation(item, certificate);
            navigation.StartCertificate();
            var method = Current<Vsc.MethodViewModel>(navigation);
            method.CertificateType = method.CertificateTypes.Single(x => x.Value == VehicleScaleCertificateTypes.Maintenance);
            method.ApplicableToleranceType = method.ApplicableToleranceTypes.Single(x => x.Value == VehicleScaleApplicableToleranceTypes.InService);
            Next(navigation);
            var scale = Current<Vsc.DeviceViewModel>(navigation);
            (scale.LoadCellManufacturer, scale.LoadCellModel, scale.CustomLoadCellType) = ("Acme", "LC-9", "Shear");
            (scale.IndicatorSerialNumber, scale.IndicatorManufacturer, scale.IndicatorModel) = ("I-1", "Acme", "IND");
            Next(navigation);
            var details = Current<Vsc.DeviceDetailsViewModel>(navigation);
            (details.PlatformSize, details.CustomDeckMaterial, details.CustomApproachMaterial) = ("3x18", "Steel", "Concrete");
            details.PlatformUnitOfMeasure = details.PlatformUnitOfMeasures.First();
            details.FoundationType = details.FoundationTypes.First();
            details.Sealed = details.YesNoOptions.First();
            details.TrucksPerDay = details.TrucksPerDayOptions.First();
            details.AgeOfScale = details.AgeOfScaleOptions.First();
            (details.Rain, details.ApproximateTemperature) = (true, -4);
            details.ApproximateTemperatureUnitOfMeasure = details.TemperatureUnitOfMeasures.First();
            Next(navigation);
            var selection = Current<Vsc.TestSelectionViewModel>(navigation);
            (selection.PerformEccentricity, selection.PerformErrorOfIndication, selection.NumberOfErrorOfIndicationTestPoints) = (true, true, 3);
            (selection.PerformRepeatability, selection.NumberOfRepeatabilityTestPoints) = (true, 3);
            Next(navigation);
            var eccentricity = Test<Vsc.Tests.EccentricityTestViewModel>(navigation);
            eccentricity.TestLoad = 20000;
            foreach (var (position, i) in eccentricity.Readings.Select((x, i) => (x, i)))
                foreach (var reading in new[] { position.NearReading, position.MidReading, position.FarReading }.Where(x => x != null))
                    reading.Reading = 20000 + (i % 3 - 1) * 20;
            Next(navigation);
            var points = Test<Vsc.Tests.ErrorOfIndicationTestViewModel>(navigation).IncreasingReadings;
            foreach (var (point, error) in points.Zip(new[] { -20, 40, 80 }))
                (point.TestLoad, point.Reading) = (15000 * point.TestPoint, 15000 * point.TestPoint + error);
            Assert.Equal(new[] { IndicationResult.Pass, IndicationResult.Warn, IndicationResult.Fail }, points.Select(x => x.Result));
            Next(navigation);
            var repeatability = Test<Vsc.Tests.RepeatabilityTestViewModel>(navigation);
            repeatability.TestLoad = 30000;
            foreach (var (reading, error) in repeatability.Readings.Zip(new[] { -20, 0, 20 }))
                reading.Reading = 30000 + error;
            Next(navigation);
            var final = Current<Vsc.FinalViewModel>(navigation);
            typeof(MiraCalBaseViewModel).GetProperty("Navigation", Members).SetValue(final, navigation);
            final.SuspendCertificate();
            var arm = ModuleHost.Container.Resolve<IArmService>();
            var number = certificate.CertificateId;
            Assert.Equal("Suspended", Queued(arm, number).Status);

            var resumed = Read(Queued(arm, number));
            resumed.IsResumed = true;
            resumed.InitializeData(true);
            resumed.RegisterStartCode("VSC", true);
            resumed.LoadDsmDevice(device, false);
            navigation = BarcodeNavigationTests.Navigation(item, resumed);
            navigation.ResumeCertificate();
            while (Current<MiraCalBaseViewModel>(navigation) is not Vsc.FinalViewModel)
                Next(navigation);
            final = Current<Vsc.FinalViewModel>(navigation);
            final.Sealed = final.YesNoOptions.First();
            final.CustomerContact = "J. Doe";
            typeof(MiraCalBaseViewModel).GetProperty("Navigation", Members).SetValue(final, navigation);
            final.Validate();
            final.SaveAndClose(null);

            var filed = Read(Queued(arm, number));
            Assert.True(filed.Complete);
            Assert.Equal(UniqueOption.Test, filed.OptionsPerformed);
            Assert.Equal(new[] { 14980d, 30040, 45080 }, filed.ErrorOfIndication.Test.TestPoints.Take(3).Select(x => x.AsFound.Reading.ActualValue));
            Assert.Equal(new[] { 29980d, 30000, 30020 }, filed.Repeatability.Test.TestPoints.Select(x => x.Reading.ActualValue));
            Assert.False(filed.AllTestsPassed);
        }
    }
}
