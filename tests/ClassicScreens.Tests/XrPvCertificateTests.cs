using NorreRo.Core;
using NorreRo.XrPv.Installers;
using NorreRo.XrPv.Processes;
using PRIRONOR.Certificates.XrPv.XrPvEnums;
using PRIRONOR.Certificates.XrPv.XrPvModels;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// X-ray performance verification: the certificate and the module's processes its installer
    /// registers, the safety checklist entered, kept through a save and reload.
    /// </summary>
    public class XrPvCertificateTests
    {
        [Fact]
        public void A_verification_with_its_safety_checklist_is_saved_and_read_back()
        {
            var certificate = ModuleHost.Certificate<IXrPvCertificate>(new CertificateInstaller());
            Assert.Same(certificate, ModuleHost.Container.Resolve<XrPvCertificate>());
            Assert.NotNull(Proxy.Current.Factory.CreateProxy<IModelBeamsProcess>());
            certificate.Code = certificate.StartCode = "XRPV";
            certificate.LoadDsmDevice(ModuleHost.Device(15, 0.01m), true);
            certificate.SystemSafetyChecklist.AcPowerInputTest = PassFailOptions.Pass;
            certificate.SystemSafetyChecklist.DcPowerInputTest = PassFailOptions.NotApplicable;

            var reloaded = ModuleHost.Reloaded<XrPvCertificate>(certificate);

            Assert.NotSame(certificate, reloaded);
            Assert.Equal(PassFailOptions.Pass, reloaded.SystemSafetyChecklist.AcPowerInputTest);
            Assert.Equal(PassFailOptions.Na, reloaded.SystemSafetyChecklist.DcPowerInputTest);
            Assert.Null(reloaded.SystemSafetyChecklist.SafetyInterlockTest);
        }
    }
}
