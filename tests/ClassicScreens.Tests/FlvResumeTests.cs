using System;
using System.Linq;
using System.Reflection;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using NorreRo.Core.Common;
using NorreRo.FLV.Installers;
using NorreRo.FLV.Installers.Services;
using NorreRo.FLV.Installers.Services.PointsProviders;
using NorreRo.FLV.Installers.Services.ReadingRules;
using NorreRo.FLV.ViewModels;
using NorreRo.FLV.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// FLV's device type, other tests and error-of-indication screens on a resume: built as the navigation builds
    /// them, answered and saved, the certificate read back as a new process reads it (its device loaded again, with
    /// the device's stored specification), the screens restored as the navigation restores each logged screen, then
    /// saved again.
    /// </summary>
    [Collection("FLV")]
    public class FlvResumeTests : IDisposable
    {
        /// <summary> The technician's machine as far as the screens' constructors ask it (a folder for reports, no user; the program's own folder for the lookup files). </summary>
        internal sealed class Machine : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = invocation.Method.Name == "get_ApplicationRootPath" ? System.IO.Directory.GetCurrentDirectory()
                : invocation.Method.Name == nameof(IDsmUtilitiesWrapper.GetDsmUserName) ? null // no one signed in; a folder for every other text
                : invocation.Method.ReturnType == typeof(string) ? System.IO.Path.GetTempPath()
                : invocation.Method.ReturnType.IsValueType && invocation.Method.ReturnType != typeof(void) ? Activator.CreateInstance(invocation.Method.ReturnType) : null;
        }

        private readonly ILanguageInstance _language = LanguageInstance.Current;
        private readonly System.Collections.Generic.List<IDisposable> _screens = new System.Collections.Generic.List<IDisposable>();

        private T Screen<T>(IFLVCertificate certificate, string name)
        {
            var screen = (T)Activator.CreateInstance(typeof(T), certificate, name);
            _screens.Add((IDisposable)screen);
            return screen;
        }

        /// <summary> The screens built leave the process's translation event, and the process's language is as before. </summary>
        public void Dispose()
        {
            foreach (var screen in _screens)
                screen.Dispose();
            typeof(LanguageInstance).GetProperty(nameof(LanguageInstance.Current)).SetValue(null, _language);
        }

        [Fact]
        public void A_resumed_inspection_shows_and_keeps_its_device_type_other_tests_and_error_of_indication_readings()
        {
            _ = XrScResumeTests.Wpf.Value;
            var container = ModuleHost.Container;
            container.Register(Component.For<IDsmUtilitiesWrapper>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDsmUtilitiesWrapper>(new Machine())).IsDefault());
            typeof(LanguageInstance).GetProperty(nameof(LanguageInstance.Current)).SetValue(null, new WpfNames.English());
            container.Install(new CertificateInstaller(), new DeduplicationRulesInstaller(), new RulePointsProvidersInstaller(),
                new PointsProvidersInstallers(), new ReadingsRulesInstaller(), new ReadingsRulesAppliersInstaller(), new ServicesInstaller());
            var module = container.Resolve<IFLVCertificate>();
            module.Code = module.StartCode = "FLV";
            module.LoadDsmDevice(ModuleHost.Device(15, 0.01m), true);
            // Copies of the module's certificate (the container's one is shared by the FLV tests) for a scale whose last
            // finished certificate stored its specification (a weighbridge, indicator OLD).
            var scale = ModuleHost.Device(15, 0.01m);
            scale.Id = 71;
            var finished = ModuleHost.Reloaded<FLVCertificate>(module);
            finished.LoadDsmDevice(scale, true);
            (finished.Device.DeviceType, finished.Device.ModelOfIndicator) = (DeviceType.Weighbridge, "OLD");
            finished.SaveSpecification();
            var first = ModuleHost.Reloaded<FLVCertificate>(module);
            first.LoadDsmDevice(scale, true);
            Assert.Equal("OLD", first.Device.ModelOfIndicator);
            first.CertificateId = "TECH-001-FLV";
            var deviceType = Screen<DeviceTypeViewModel>(first, "DeviceType");
            var other = Screen<OtherTestsViewModel>(first, "OtherTests");
            var errors = Screen<ErrorOfIndicationViewModel>(first, "ErrorOfIndication");
            deviceType.InitializeViewModel();
            other.InitializeViewModel();
            errors.InitializeViewModel();
            deviceType.DeviceType = deviceType.DeviceTypes.Single(x => x.Value == DeviceType.Static);
            deviceType.ModelOfIndicator = "IND-5";
            deviceType.SerialNumberOfIndicator = "SN-I";
            other.StabilityOfEquilibrium = other.PassFailNAOptions.Single(x => x.Value == OptionalPassFail.Fail);
            var test = (ErrorOfIndicationTestViewModel)errors.GetTests().Single();
            test.Method = test.MethodOptions.Single(x => x.Value == FlvTestMethod.Scheet);
            test.IncreasingReadings[1].Indication = 5.01;
            foreach (var screen in new NorreRo.Core.ViewModels.MiraCalBaseViewModel[] { deviceType, other, errors })
                XrScResumeTests.Save(screen);

            var resumed = ModuleHost.Reloaded<FLVCertificate>(first);
            resumed.IsResumed = true;
            resumed.LoadDsmDevice(scale, false);
            deviceType = Screen<DeviceTypeViewModel>(resumed, "DeviceType");
            other = Screen<OtherTestsViewModel>(resumed, "OtherTests");
            errors = Screen<ErrorOfIndicationViewModel>(resumed, "ErrorOfIndication");
            foreach (var screen in new NorreRo.Core.ViewModels.MiraCalBaseViewModel[] { deviceType, other, errors })
                screen.Restore(Options.None);
            test = (ErrorOfIndicationTestViewModel)errors.GetTests().Single();

            Assert.Equal(DeviceType.Static, deviceType.DeviceType?.Value);
            Assert.Equal("SN-I", deviceType.SerialNumberOfIndicator);
            Assert.Equal(OptionalPassFail.Fail, other.StabilityOfEquilibrium?.Value);
            Assert.Equal(5.01, test.IncreasingReadings[1].Indication);
            foreach (var screen in new NorreRo.Core.ViewModels.MiraCalBaseViewModel[] { deviceType, other, errors })
                XrScResumeTests.Save(screen);
            Assert.Equal(DeviceType.Static, resumed.Device.DeviceType);
            Assert.Equal("IND-5", resumed.Device.ModelOfIndicator);
            Assert.Equal(OptionalPassFail.Fail, resumed.OtherTests.StabilityOfEquilibrium);
            Assert.Contains(resumed.Failures, f => f.Message == "StabilityOfEquilibrium");
            Assert.Equal(5.01, resumed.ErrorOfIndication.Tests[0].IncreasingReadings[1].Indication.ActualValue);
        }

        /// <summary> A copy of a new certificate (the container's one is shared by the FLV tests), with the machine and the English names the screens' constructors ask for. </summary>
        private static IFLVCertificate NewCertificate()
        {
            _ = XrScResumeTests.Wpf.Value;
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IDsmUtilitiesWrapper)))
                ModuleHost.Container.Register(Component.For<IDsmUtilitiesWrapper>().Named(nameof(FlvResumeTests)).Instance(new ProxyGenerator()
                    .CreateInterfaceProxyWithoutTarget<IDsmUtilitiesWrapper>(new Machine())));
            typeof(LanguageInstance).GetProperty(nameof(LanguageInstance.Current)).SetValue(null, new WpfNames.English());
            return ModuleHost.Reloaded<FLVCertificate>(FlvWeighingTestsTests.NewCertificate());
        }

        /// <summary> A peripheral row left without its conformity answer is saved as the non-conform default. </summary>
        [Fact]
        public void A_peripheral_saved_without_a_conformity_answer_is_kept_as_non_conform()
        {
            var certificate = NewCertificate();
            var peripherals = Screen<PeripheralsViewModel>(certificate, "Peripherals");
            peripherals.InitializeViewModel();
            peripherals.NumberOfPeripherals = 1;

            XrScResumeTests.Save(peripherals);

            Assert.Equal(YesNo.Yes, certificate.Peripherals.Single().Conform);
            Assert.Contains(certificate.Failures, f => f.Message == "MarkedNonConform");
        }

        /// <summary> An imported certificate's stored stability answer is shown by the other tests screen, so its save keeps it. </summary>
        [Fact]
        public void An_imported_stability_failure_is_kept_through_the_other_tests_screen()
        {
            var certificate = NewCertificate();
            certificate.ImportedFromOtherCert = true;
            certificate.OtherTests.StabilityOfEquilibrium = OptionalPassFail.Fail;
            certificate.OtherTests.TareAccuracies = new System.Collections.Generic.List<TareAccuracy>();
            var other = Screen<OtherTestsViewModel>(certificate, "OtherTests");
            other.InitializeViewModel();

            XrScResumeTests.Save(other);

            Assert.Equal(OptionalPassFail.Fail, certificate.OtherTests.StabilityOfEquilibrium);
        }
    }
}
