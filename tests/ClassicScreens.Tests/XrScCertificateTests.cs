using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorreRo.Core;
using NorreRo.XrSc.Processes;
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
    [Collection("XR")]
    public class XrScCertificateTests
    {
        /// <summary> The module installed once (its installer registers its components). </summary>
        private static readonly System.Lazy<IXrScCertificate> Module = new System.Lazy<IXrScCertificate>(() => ModuleHost.Certificate<IXrScCertificate>(new CertificateInstaller()));

        [Fact]
        public void An_inspection_with_its_cabinet_checks_and_readings_is_saved_and_read_back()
        {
            var certificate = Module.Value;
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

        /// <summary>
        /// The radiation measurements screen (its view models need WPF: asked as it asks) takes the diagram of the
        /// device's model from the shipped rows, and the diagram its number of readings and its image.
        /// </summary>
        [Fact]
        public void A_device_of_a_listed_model_gets_its_diagram_its_readings_and_its_image()
        {
            // The lookups' root is the program's folder (the CLV tests' set-up registers it).
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var certificate = Module.Value;
            certificate.Code = certificate.StartCode = "XRSC";
            var device = ModuleHost.Device(15, 0.01m);
            device.ModelName = "Six-sided cabinet";
            certificate.LoadDsmDevice(device, true);
            var diagrams = Proxy.Current.Get<IModelDiagramsProcess>();

            Assert.Equal(new[] { "Cabinet", "AdvanChek" }, diagrams.GetDiagrams());
            var diagram = diagrams.GetDiagram(certificate.Device.Model);
            Assert.Equal("AdvanChek", diagram);
            var details = diagrams.GetDiagramDetails(diagram);
            Assert.Equal(6, details.Item2);
            Assert.True(File.Exists(details.Item1.Single()));
            Assert.Equal(8, diagrams.GetDiagramDetails(diagrams.GetDiagram("Tunnel cabinet")).Item2);
            Assert.Null(diagrams.GetDiagram("M7"));
        }
    }

    /// <summary> The X-ray modules install into the shared container on their own, away from the others' installers. </summary>
    [CollectionDefinition("XR", DisableParallelization = true)]
    public class XrCollection
    {
    }
}
