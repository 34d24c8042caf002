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
    [Collection("XR")]
    public class XrPvCertificateTests
    {
        /// <summary> The module installed once (its installer registers its components). </summary>
        private static readonly System.Lazy<IXrPvCertificate> Module = new System.Lazy<IXrPvCertificate>(() => ModuleHost.Certificate<IXrPvCertificate>(new CertificateInstaller()));

        [Fact]
        public void A_verification_with_its_safety_checklist_is_saved_and_read_back()
        {
            var certificate = Module.Value;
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

        /// <summary> The pre-test screen (its view models need WPF: asked as it asks) takes the beams of the device's model from the shipped rows. </summary>
        [Fact]
        public void A_device_of_a_listed_model_gets_its_number_of_beams()
        {
            // The lookups' root is the program's folder (the CLV tests' set-up registers it).
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var certificate = Module.Value;
            certificate.Code = certificate.StartCode = "XRPV";
            var device = ModuleHost.Device(15, 0.01m);
            device.ModelName = "Dual beam";
            certificate.LoadDsmDevice(device, true);
            var beams = Proxy.Current.Factory.CreateProxy<IModelBeamsProcess>();

            Assert.Equal(2, beams.Call(x => x.GetNumberOfBeams(certificate.Device.Model)));
            Assert.Null(beams.Call(x => x.GetNumberOfBeams("M7")));
        }
    }
}
