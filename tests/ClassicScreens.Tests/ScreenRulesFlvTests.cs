using System.Linq;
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
    /// FLV's results screen gated by its rules: a periodic inspection that failed a test still moves on to its
    /// red sticker once a valid sticker number is in, the non-conformity told as a warning.
    /// </summary>
    [Collection("FLV")]
    public class ScreenRulesFlvTests
    {
        [Fact]
        public void A_non_conforming_periodic_inspection_moves_on_to_its_red_sticker()
        {
            _ = XrScResumeTests.Wpf.Value;
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IDsmUtilitiesWrapper)))
                ModuleHost.Container.Register(Component.For<IDsmUtilitiesWrapper>().Named(nameof(ScreenRulesFlvTests)).Instance(new ProxyGenerator()
                    .CreateInterfaceProxyWithoutTarget<IDsmUtilitiesWrapper>(new ScreenGateTests.Machine())));
            var module = ModuleHost.Certificate<IFLVCertificate>(new CertificateInstaller());
            module.Code = module.StartCode = "FLV";
            module.LoadDsmDevice(ModuleHost.Device(15, 0.01m), true);
            var certificate = ModuleHost.Reloaded<FLVCertificate>(module);
            certificate.InspectionData.InspectionType = TypeOfInspection.PeriodicInspection;
            var language = LanguageInstance.Current;
            typeof(LanguageInstance).GetProperty(nameof(LanguageInstance.Current)).SetValue(null, new WpfNames.English());
            using (var other = new OtherTestsViewModel(certificate, "OtherTests"))
            using (var results = new ResultsViewModel(certificate, "Results"))
            {
                other.InitializeViewModel();
                other.StabilityOfEquilibrium = other.PassFailNAOptions.Single(x => x.Value == OptionalPassFail.Fail);
                XrScResumeTests.Save(other);
                results.InitializeViewModel();
                results.RaiseOnEntering();
                results.IsFocusValid = true;
                Assert.False(results.IsValid); // no sticker number yet

                var b = StickerSerialNumberValidationUtils.CalculateExpectedB(TypeOfInspection.PeriodicInspection, false, results.StickerSize?.Value);
                results.StickerSerialNumber = Enumerable.Range(100000, 900000).Select(x => x.ToString())
                    .First(x => StickerSerialNumberValidationUtils.CalculateB(x, TypeOfInspection.PeriodicInspection, false) == b);
                Assert.Equal((false, true, true, true), (results.IsConform, results.AnySticker, results.IsValid, results.HasWarnings));
            }
            typeof(LanguageInstance).GetProperty(nameof(LanguageInstance.Current)).SetValue(null, language);
        }
    }
}
