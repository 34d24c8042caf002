using System.Linq;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using NorreRo.AlroLia.ViewModels;
using NorreRo.AlroLia.ViewModels.Tests;
using NorreRo.Core.Common;
using NorreRo.FLV.Installers;
using NorreRo.FLV.Installers.Services;
using NorreRo.FLV.Installers.Services.PointsProviders;
using NorreRo.FLV.Installers.Services.ReadingRules;
using PRIRONOR.Certificates.ALROLIA.Models;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using Xunit;
using Flv = NorreRo.FLV.ViewModels;
using FlvModels = PRIRONOR.Certificates.FLV.Models;
using Vsc = NorreRo.Vsc.ViewModels;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// The classic test screens whose rows carry rules of their own: a new certificate from its item, the screen entered
    /// right (every field verified, as the view tells it), then a row's load put beyond the capacity (or ALROLIA's substitution
    /// load makeup described in over 40 characters) keeps Next disabled.
    /// </summary>
    [Collection("XR")]
    public class RowRulesSweepTests
    {
        [Fact]
        public void An_alrolia_weighing_performance_point_beyond_the_capacity_or_a_long_load_makeup_keeps_Next_disabled()
        {
            var certificate = XrScVscNavigationTests.Start<AlroLiaCertificate>("ALROLIA", new NorreRo.AlroLia.Installers.CertificateInstaller(), NewDevice(11));
            // As the method screen stores them.
            certificate.VehicleScaleCertificateType = VehicleScaleCertificateTypes.Reverification;
            certificate.VehicleScaleApplicableOimlToleranceType = VehicleScaleApplicableOIMLToleranceTypes.InService;
            var performance = Entered<WeighingPerformanceViewModel, IOVscCertificate>("ALROLIA", certificate);
            var test = (WeighingPerformanceTestViewModel)performance.GetTests().Single();
            foreach (var (reading, i) in test.IncreasingReadings.Select((x, i) => (x, i)))
                reading.Reading = reading.TestLoad = 10000 * (i + 1);
            foreach (var (reading, i) in test.DecreasingReadings.Select((x, i) => (x, i)))
                reading.Reading = reading.TestLoad = 10000 * (test.DecreasingReadings.Count - i);
            test.IsFocusValid = true;
            Assert.True(performance.IsValid);
            test.IncreasingReadings.Last().TestLoad = 70000; // beyond 60 t and its 5 % allowance
            Assert.False(performance.IsValid);
            test.IncreasingReadings.Last().TestLoad = 50000;
            Assert.True(performance.IsValid);
            test.UseSubstitutionMethod = true;
            test.SubstitutionMethod = test.SubstitutionOptions.First();
            test.SUBLoadsValue = 1;
            Assert.True(performance.IsValid);
            // The substitution method's load makeup, its description beyond 40 characters.
            test.SubstitutionLoads[0].SubMakeupLoadDesc = new string('x', 41);
            Assert.False(performance.IsValid);
        }

        [Fact]
        public void A_vehicle_scale_error_of_indication_point_beyond_the_capacity_keeps_Next_disabled()
        {
            var certificate = XrScVscNavigationTests.Start<PRIRONOR.Certificates.VSC.Models.VsCertificate>("VSC", new NorreRo.Vsc.Installers.CertificateInstaller(), NewDevice(12));
            certificate.VehicleScaleCertificateType = PRIRONOR.Certificates.VSC.Models.VehicleScaleCertificateTypes.Maintenance;
            certificate.VehicleScaleApplicableToleranceType = PRIRONOR.Certificates.VSC.Models.VehicleScaleApplicableToleranceTypes.InService;
            var screen = Entered<Vsc.ErrorOfIndicationViewModel, PRIRONOR.Certificates.VSC.Models.IVsCertificate>("VSC", certificate);
            var test = (Vsc.Tests.ErrorOfIndicationTestViewModel)screen.GetTests().Single();
            foreach (var point in test.IncreasingReadings)
                point.Reading = point.TestLoad = 10000 * point.TestPoint;
            test.IsFocusValid = true;
            Assert.True(screen.IsValid);
            test.IncreasingReadings.Last().TestLoad = 70000;
            Assert.False(screen.IsValid);
        }

        /// <summary> A new 60 t scale (d = 20 kg): no specification stored from an earlier certificate of it. </summary>
        private static PRIRONOR.Certificates.Common.ArmService.Device NewDevice(int id)
        {
            var device = ModuleHost.Device(60000, 20);
            device.Id = id;
            return device;
        }

        /// <summary> The item's test selection saved as it stands, then the test screen entered. </summary>
        private static T Entered<T, TCertificate>(string code, TCertificate certificate) where T : NorreRo.Core.ViewModels.MiraCalBaseViewModel<TCertificate>
            where TCertificate : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
        {
            var selection = XrScVscNavigationTests.Screen(ModuleHost.Item(code), "TestSelection", certificate, System.IO.Directory.CreateTempSubdirectory("queue-reports").FullName);
            selection.InitializeViewModel();
            XrScResumeTests.Save(selection);
            var screen = XrScResumeTests.Screen<T, TCertificate>(certificate);
            screen.InitializeViewModel();
            return screen;
        }
    }

    /// <summary>
    /// FLV's error of indication screen on a multi-interval scale (6 kg at 2 g, 15 kg at 5 g): every load read right and
    /// every field verified, its tare simulator test not yet performed (the row's rule: a passed result required) keeps
    /// Next disabled; performed and passed, Next is enabled.
    /// </summary>
    [Collection("FLV")]
    public class FlvRowRulesSweepTests
    {
        [Fact]
        public void A_tare_simulator_test_not_performed_keeps_Next_disabled()
        {
            _ = XrScResumeTests.Wpf.Value;
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IDsmUtilitiesWrapper)))
                ModuleHost.Container.Register(Component.For<IDsmUtilitiesWrapper>().Named(nameof(FlvRowRulesSweepTests))
                    .Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDsmUtilitiesWrapper>(new ScreenGateTests.Machine())));
            ModuleHost.Container.Install(new CertificateInstaller(), new DeduplicationRulesInstaller(),
                new RulePointsProvidersInstaller(), new PointsProvidersInstallers(),
                new ReadingsRulesInstaller(), new ReadingsRulesAppliersInstaller(),
                new ServicesInstaller());
            var device = ModuleHost.Device(6, 0.002m);
            device.Id = 13;
            var weighing = device.DeviceConfigurationWeighingData;
            (weighing.InstrumentType, weighing.Ranges, weighing.Capacity2, weighing.D2, weighing.E2) = ("MI", 2, 15, 0.005m, 0.005m);
            // A copy of the module's certificate (the container's one is shared by the FLV tests), both on the scale.
            var module = ModuleHost.Container.Resolve<FlvModels.IFLVCertificate>();
            module.Code = module.StartCode = "FLV";
            module.LoadDsmDevice(device, true);
            var certificate = ModuleHost.Reloaded<FlvModels.FLVCertificate>(module);
            certificate.LoadDsmDevice(device, true);
            certificate.InspectionData.InspectionType = FlvModels.TypeOfInspection.PeriodicInspection;
            var language = LanguageInstance.Current;
            typeof(LanguageInstance).GetProperty(nameof(LanguageInstance.Current)).SetValue(null, new WpfNames.English());
            using (var screen = new Flv.ErrorOfIndicationViewModel(certificate, "ErrorOfIndication"))
            {
                screen.InitializeViewModel();
                var test = (Flv.Tests.ErrorOfIndicationTestViewModel)screen.GetTests().Single();
                test.Method = test.MethodOptions.Single(x => x.Value == FlvModels.FlvTestMethod.Scheet);
                foreach (var point in test.IncreasingReadings.Concat(test.DecreasingReadings))
                    point.Indication = point.WeightApplied;
                test.IsFocusValid = true;
                Assert.True(test.Passed);
                Assert.False(screen.CanMoveNext(null));
                test.TareSimulator.TestResult = true;
                Assert.True(screen.CanMoveNext(null));
            }
            typeof(LanguageInstance).GetProperty(nameof(LanguageInstance.Current)).SetValue(null, language);
        }
    }
}
