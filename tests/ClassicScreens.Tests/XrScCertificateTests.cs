using System.Collections.Generic;
using NorreRo.XrSc.Installers;
using PRIRONOR.Certificates.XrSc.Models;
using PRIRONOR.Certificates.XrSc.Models.RadiationMeasurements;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// X-ray inspection: the certificate its installer registers, the cabinet checks and radiation
    /// readings entered, kept through a save and reload by the certificate factory.
    /// </summary>
    public class XrScCertificateTests
    {
        [Fact]
        public void An_inspection_with_its_cabinet_checks_and_readings_is_saved_and_read_back()
        {
            var certificate = ModuleHost.Certificate<IXrScCertificate>(new CertificateInstaller());
            Assert.Same(certificate, ModuleHost.Container.Resolve<XrScCertificate>());
            certificate.Code = certificate.StartCode = "XRSC";
            certificate.LoadDsmDevice(ModuleHost.Device(15, 0.01m), true);
            certificate.SpecificTestingProcedures.Manufacturer = "Acme";
            certificate.SpecificTestingProcedures.ExposureRate = 0.4;
            certificate.SpecificTestingProcedures.OverallCabinetCondition = SatisfactoryOptions.Unsatisfactory;
            certificate.SpecificTestingProcedures.CurtainCondition = CurtainConditionOptions.NA;
            certificate.RadiationMeasurements.SelectedDiagram = "AdvanChek";
            certificate.RadiationMeasurements.Measurements = new List<RadiationMeasurement>
            {
                new RadiationMeasurement { Position = "Top", Reading = 0.2 }, new RadiationMeasurement { Position = "Front" },
            };

            var reloaded = ModuleHost.Reloaded<XrScCertificate>(certificate);

            Assert.NotSame(certificate, reloaded);
            Assert.Equal("SN-7", reloaded.Device.SerialNumber);
            Assert.Equal("Acme", reloaded.SpecificTestingProcedures.Manufacturer);
            Assert.Equal(SatisfactoryOptions.Unsatisfactory, reloaded.SpecificTestingProcedures.OverallCabinetCondition);
            Assert.Equal(CurtainConditionOptions.Na, reloaded.SpecificTestingProcedures.CurtainCondition);
            Assert.Equal("AdvanChek", reloaded.RadiationMeasurements.SelectedDiagram);
            Assert.Equal(new double?[] { 0.2, null }, reloaded.RadiationMeasurements.Measurements.ConvertAll(m => m.Reading));
        }
    }
}
