using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Dimensioning.Installers;
using NorreRo.Dimensioning.Process.Implementation;
using Customer = PRIRONOR.Certificates.Common.ArmService.Customer;
using Device = PRIRONOR.Certificates.Common.ArmService.Device;
using DeviceDimensioningConfiguration = PRIRONOR.Certificates.Common.ArmService.DeviceDimensioningConfiguration;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models;
using Xunit;


namespace ClassicScreens.Tests
{
    /// <summary>
    /// Dimensioning: the certificate its installer registers takes the technician's form number
    /// and required tests, configures the accuracy tests chosen for a static dimensioner, and is
    /// read back by the module's own certificate factory.
    /// </summary>
    public class DimensioningCertificateTests
    {
        internal static Device Dimensioner() => new Device
        {
            Id = 9, SerialNumber = "DIM-9", ModelName = "CS", ModelType = "Dimensioner", SystemName = "Line 2",
            Customer = new Customer { Id = 4, LocationNumber = "L-4", Name = "Depot" },
            DimensioningConfiguration = new DeviceDimensioningConfiguration
            {
                Type = "Static", UnitOfMeasure = "cm",
                Readability = Dimension.CreateDimension(0.5, 0.5, 0.5), Tolerance = Dimension.CreateDimension(1, 1, 1),
                MinObjectSize = Dimension.CreateDimension(5, 5, 5), MaxObjectSize = Dimension.CreateDimension(100, 100, 100),
            },
        };

        internal static List<DimensioningBoxEquipment> Boxes()
        {
            var box = Dimension.CreateDimension(20, 30, 40);
            return new List<DimensioningBoxEquipment>
            {
                new DimensioningBoxEquipment(1, new PRIRONOR.Certificates.Common.ArmService.EquipmentType { Id = (long)EquipmentType.DimensioningTestBox },
                    "BOX-1", "C-1", null, null, 0, true, PRIRONOR.Certificates.Common.Utils.LengthUnit.CentyMeter, null, box, box),
            };
        }

        [Fact]
        public void A_configured_static_dimensioner_certificate_is_saved_and_read_back_with_its_accuracy_tests()
        {
            var certificate = ModuleHost.Certificate<DimensioningCertificate>(new CertificateInstaller());
            certificate.Code = certificate.StartCode = "DIM";
            certificate.LoadDsmDevice(Dimensioner(), true);
            Assert.Equal("DIM-F1", certificate.FormNumber);
            Assert.True(certificate.TestConfiguration.DimensionalAccuracyRequired);

            certificate.Equipment = Boxes();
            certificate.TestConfiguration.DimensionalAccuracyTestCount = 2;
            certificate.TestConfiguration.ConfigurationFinished = true;
            certificate.ResetTests();
            Assert.Equal(2, certificate.TestProcedures.DimensionalAccuracyTests.Count);
            Assert.NotNull(certificate.TestProcedures.SystemCondition);

            var reloaded = ModuleHost.Reloaded<DimensioningCertificate>(certificate, typeof(DimensioningCertificateFactory));

            Assert.NotSame(certificate, reloaded);
            Assert.Equal("DIM-F1", reloaded.FormNumber);
            Assert.Equal("Line 2", reloaded.Device.SystemName);
            Assert.True(reloaded.Device.Configuration.IsStaticDimensioner);
            Assert.Equal(new[] { 1, 2 }, reloaded.TestProcedures.DimensionalAccuracyTests.Select(t => t.ProcedureOrderNumber));
            Assert.Equal("BOX-1", reloaded.TestProcedures.DimensionalAccuracyTests[0].SelectedEquipment.EquipmentNumber);
            Assert.Equal(certificate.TestProcedures.OverallTestStatus, reloaded.TestProcedures.OverallTestStatus);
            // The final screen reports the fields the models mark for the report.
            Assert.Contains(NorreRo.Core.Common.DataCollector.FindAllElementsWithAttribute<NorreRo.Core.Reporting.CollectDataAttribute,
                NorreRo.Core.Reporting.ReportingItemDefinition>(reloaded), e => e.ReportField.Code == "SystemConditionTestPerformed");
        }

        [Fact]
        public void The_DIM_item_names_the_module_its_certificate_and_screens_the_navigation_builds()
        {
            var item = ModuleHost.Item("DIM");
            var screens = System.Reflection.Assembly.Load(item.CertificateAssembly);

            ModuleHost.Container.Install(new CertificateInstaller());
            Assert.IsType<DimensioningCertificate>(ModuleHost.Container.Resolve(
                System.Reflection.Assembly.Load(item.CertificateClassAssembly).GetType(item.CertificateClass)));
            Assert.All(item.Screens.Items, screen => Assert.NotNull(screens.GetType(screen.ViewModel)?.GetConstructors().SingleOrDefault(c =>
                c.GetParameters().FirstOrDefault()?.ParameterType == typeof(DimensioningCertificate) && c.GetParameters().Skip(1).FirstOrDefault()?.ParameterType == typeof(string))));
            Assert.Equal(new[] { "AsFound", "AsLeft" }, item.Screens.Items.Where(x => x.Options != null).Select(x => x.Options));
        }

        [Fact]
        public void A_procedure_is_as_bad_as_its_worst_point_and_an_as_left_reading_replaces_the_as_found_one()
        {
            var certificate = ModuleHost.Certificate<DimensioningCertificate>(new CertificateInstaller());
            certificate.Code = certificate.StartCode = "DIM";
            certificate.LoadDsmDevice(Dimensioner(), true);
            certificate.Equipment = Boxes();
            certificate.TestConfiguration.DimensionalAccuracyTestCount = 1;
            certificate.TestConfiguration.ConfigurationFinished = true;
            certificate.ResetTests();
            var test = certificate.TestProcedures.DimensionalAccuracyTests.Single();
            void Measured(PRIRONOR.Certificates.DIM.Models.Test.BaseTestReading reading, IndicationResult height)
            {
                var dimensions = (PRIRONOR.Certificates.DIM.Models.Test.DimensionReading)reading;
                dimensions.Width.Status = dimensions.Length.Status = IndicationResult.Pass;
                dimensions.Height.Status = height;
            }

            Assert.Equal(IndicationResult.Collected, test.TestProcedureStatus);
            test.TestPoints.ForEach(p => Measured(p.AsFoundReading, IndicationResult.Pass));
            Assert.Equal(IndicationResult.Pass, test.TestProcedureStatus);
            Measured(test.TestPoints[0].AsFoundReading, IndicationResult.Fail);
            Assert.Equal(IndicationResult.Fail, test.TestProcedureStatus);

            var adjusted = new PRIRONOR.Certificates.DIM.Models.Test.TestPoint<LocationOption>(test.TestPoints[0]);
            Measured(adjusted.AsLeftReading, IndicationResult.Pass);
            test.TestPoints[0].Update(adjusted, false);
            test.TestPoints.Skip(1).ToList().ForEach(p => { Measured(p.AsLeftReading, IndicationResult.Pass); p.AsLeftTestPerformed = true; });
            Assert.Equal(IndicationResult.Pass, test.TestProcedureStatus);
        }

        [Fact]
        public void The_dimensioning_factory_refuses_another_certificate_type()
        {
            var factory = new DimensioningCertificateFactory();
            Assert.Throws<InvalidOperationException>(() => factory.Deserialize(new System.Xml.XmlDocument(), typeof(PRIRONOR.Certificates.FLV.Models.FLVCertificate)));
        }
    }
}
