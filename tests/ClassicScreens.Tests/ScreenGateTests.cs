using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using NorreRo.Core.Common;
using NorreRo.FLV.Installers;
using NorreRo.FLV.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.FLV.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// A screen's Next as its validity gates it (the screens' rules stand-in): FLV's device use screen of a
    /// periodic inspection, built as the navigation builds it, its entries verified as the view marks them.
    /// </summary>
    [Collection("FLV")]
    public class ScreenGateTests
    {
        internal sealed class Machine : IInterceptor
        {
            public void Intercept(IInvocation invocation) => invocation.ReturnValue = invocation.Method.Name == nameof(IDsmUtilitiesWrapper.GetDsmUserName) ? null
                : invocation.Method.ReturnType == typeof(string) ? System.IO.Path.GetTempPath()
                : invocation.Method.ReturnType.IsValueType && invocation.Method.ReturnType != typeof(void) ? System.Activator.CreateInstance(invocation.Method.ReturnType) : null;
        }

        [Fact]
        public void An_untouched_required_entry_stops_Next_and_an_inspection_frequency_warning_does_not()
        {
            _ = XrScResumeTests.Wpf.Value;
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IDsmUtilitiesWrapper))) // a folder for reports, as the FLV resume test's machine
                ModuleHost.Container.Register(Component.For<IDsmUtilitiesWrapper>().Named(nameof(ScreenGateTests)).Instance(new ProxyGenerator()
                    .CreateInterfaceProxyWithoutTarget<IDsmUtilitiesWrapper>(new Machine())));
            var module = ModuleHost.Certificate<IFLVCertificate>(new CertificateInstaller());
            module.Code = module.StartCode = "FLV";
            module.LoadDsmDevice(ModuleHost.Device(15, 0.01m), true);
            var certificate = ModuleHost.Reloaded<FLVCertificate>(module);
            certificate.InspectionData.InspectionType = TypeOfInspection.PeriodicInspection;
            var language = LanguageInstance.Current;
            typeof(LanguageInstance).GetProperty(nameof(LanguageInstance.Current)).SetValue(null, new WpfNames.English());
            using (var screen = new DeviceUseViewModel(certificate, "DeviceUse"))
            {
                screen.InitializeViewModel();
                Assert.False(screen.IsValid); // as entered: no use ticked, no change made

                screen.IsFocusValid = true; // as the view marks its entries once each had focus

                screen.CommercialTransactions = true; // due every year: a warning
                Assert.Equal((true, true, 0, 1), (screen.IsValid, screen.HasWarnings, screen.ErrorsCount, screen.WarningsCount));

                screen.CommercialTransactions = false;
                screen.DirectSalesToPublic = true; // a small shop scale, due in two years: a warning
                Assert.Equal((true, true, 0, 1), (screen.IsValid, screen.HasWarnings, screen.ErrorsCount, screen.WarningsCount));
            }
            typeof(LanguageInstance).GetProperty(nameof(LanguageInstance.Current)).SetValue(null, language);
        }
    }
}
