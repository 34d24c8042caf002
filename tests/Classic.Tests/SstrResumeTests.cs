using System;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models.Factories;
using Xunit;

namespace Classic.Tests
{
    public class SstrResumeTests
    {
        /// <summary>
        /// Resumed as a new process resumes it (read back, marked resumed, its device loaded without overwriting), the
        /// certificate keeps the system definition that its customer screen saved and shows on resume.
        /// </summary>
        [Fact]
        public void A_resumed_certificate_keeps_its_saved_system_definition()
        {
            var certificate = ClassicHost.Certificate<SSTRCertificate>(ClassicHost.Item("SSTR"));
            var device = new Device { Id = (int)(DateTime.UtcNow.Ticks % 1000000000) + 2 };
            certificate.RegisterStartCode("SSTR", false);
            certificate.Device = ClassicHost.Bootstrap.Resolve<SSTRDevice>();
            certificate.Device.Initialize(device);
            certificate.Device.Model = "4000TOC";
            certificate.LoadSpecification();
            var definition = ClassicHost.Bootstrap.Resolve<ICertificateDataFactory>().CreateSystemDefinitionFor4000TOC();
            definition.TOCSensorSerialNo = "S-1234";
            certificate.SystemDefinitionData = definition;

            var resumed = ClassicHost.Reloaded<SSTRCertificate>(certificate);
            resumed.IsResumed = true;
            resumed.LoadDsmDevice(device, false);

            Assert.Equal("S-1234", Assert.IsType<SystemDefinition4000TOC>(resumed.SystemDefinitionData).TOCSensorSerialNo);
        }
    }
}
