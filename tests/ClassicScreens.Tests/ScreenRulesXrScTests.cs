using System.Resources;
using System.Text;
using NorreRo.XrSc.Installers;
using NorreRo.XrSc.ViewModels;
using PRIRONOR.Certificates.XrSc.Models;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// The vehicle scale and X-ray screens gated by their rules (ALROLIA's and VSC's needed no mend): XrSc's final
    /// screen of a new inspection needs a local regulation, so its view gives it an entry.
    /// </summary>
    [Collection("XR")]
    public class ScreenRulesXrScTests
    {
        [Fact]
        public void A_new_xray_inspection_closes_once_its_local_regulation_is_entered_on_its_final_screen()
        {
            _ = XrScResumeTests.Wpf.Value;
            // A new certificate (its installer registers one per container, as a process runs one) on a new device.
            var container = new Castle.Windsor.WindsorContainer();
            ModuleHost.Container.AddChildContainer(container);
            var certificate = container.Install(new CertificateInstaller()).Resolve<IXrScCertificate>();
            certificate.Code = certificate.StartCode = "XRSC";
            var device = ModuleHost.Device(15, 0.01m);
            device.Id = 72;
            certificate.LoadDsmDevice(device, true);
            var final = XrScResumeTests.Screen<FinalViewModel, IXrScCertificate>(certificate);
            final.IsEditingEnabled = true;
            final.InitializeViewModel();
            Assert.False(final.CanSaveAndClose(null));

            using var resources = new ResourceReader(typeof(FinalViewModel).Assembly.GetManifestResourceStream("NorreRo.XrSc.ViewModels.g.resources"));
            resources.GetResourceData("viewmap.baml", out _, out var view);
            Assert.Contains(nameof(FinalViewModel.LocalRegulation), Encoding.Latin1.GetString(view));
            final.LocalRegulation = "21 CFR 1020.40";
            Assert.True(final.CanSaveAndClose(null));
        }
    }
}
