using System;
using System.Linq;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.PSCR.Factories.Implementations;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.CalibrationData;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.SystemDefinitionData;
using Xunit;

namespace Classic.Tests
{
    public class PscrCertificateTests
    {
        /// <summary>
        /// The module installer's registrations of the certificate, its models and factories: the
        /// installer itself also scans its own assembly for mapping profiles, and the assembly's views
        /// need WPF, which does not load here.
        /// </summary>
        private sealed class PscrModelInstaller : IWindsorInstaller
        {
            public void Install(IWindsorContainer container, IConfigurationStore store) => container.Register(
                Component.For<IPSCRCertificate, PSCRCertificate>().ImplementedBy<PSCRCertificate>().LifestyleSingleton(),
                Component.For<IPSCRCustomer, PSCRCustomer>().ImplementedBy<PSCRCustomer>().LifestyleTransient(),
                Component.For<IPSCRDevice, PSCRDevice>().ImplementedBy<PSCRDevice>().LifestyleTransient(),
                Component.For<ICertificateDataFactory>().AsFactory().LifestyleSingleton(),
                Component.For<IPSCRCustomerFactory>().ImplementedBy<PSCRCustomerFactory>().LifestyleSingleton(),
                Component.For<IPSCRDeviceFactory>().ImplementedBy<PSCRDeviceFactory>().LifestyleSingleton(),
                Component.For<IPSCRSpecificationDataFactory>().ImplementedBy<PSCRSpecificationDataFactory>().LifestyleSingleton(),
                Classes.FromAssemblyContaining<PSCRCertificate>().BasedOn<AutoMapper.Profile>().WithServiceBase().LifestyleSingleton());
        }

        /// <summary>
        /// The site criteria report of its certificates.xml item: an analyser's system
        /// definition and calibration results entered, the final screen's option set, the system
        /// definition kept as the device's specification, and the report resumed after a save and reload.
        /// </summary>
        [Fact]
        public void Pscr_report_keeps_its_calibration_results_and_stores_the_system_definition_as_the_device_specification()
        {
            var item = ClassicHost.Item("PSCR");
            Assert.Equal(new[] { "Customer", "SiteQualification", "TasksCompleted", "CalibrationData", "Final" }, item.Screens.Items.Select(s => s.Name));
            Assert.Equal(typeof(PSCRCertificate).FullName, item.CertificateClass);
            var certificate = ClassicHost.Certificate<PSCRCertificate>(new PscrModelInstaller());
            certificate.RegisterStartCode("PSCR", false);
            var data = ClassicHost.Bootstrap.Resolve<ICertificateDataFactory>();
            certificate.Device = ClassicHost.Bootstrap.Resolve<PSCRDevice>();
            certificate.Device.StoredDevice = new Device { Id = (int)(DateTime.UtcNow.Ticks % 1000000000) + 1 };
            certificate.Device.Model = "2300NA";
            certificate.Customer = ClassicHost.Bootstrap.Resolve<PSCRCustomer>();
            certificate.LoadSpecification();
            Assert.Null(certificate.SystemDefinitionData);

            var definition = data.CreateSystemDefinitionFor_2300NA();
            definition.AnalyzerLocation = "Boiler room";
            certificate.SystemDefinitionData = definition;
            var calibration = new CalibrationData_2300NA { AutoSlopeValue = new DecimalNumberDisplay(0.98m, "0.00"), AutoSlopeToleranceResult = IndicationResult.Fail };
            certificate.CalibrationData = calibration;
            certificate.CurrentOption = Options.Option1;
            certificate.OptionsPerformed = UniqueOption.Option1;
            certificate.SaveSpecification();

            var reloaded = ClassicHost.Reloaded<PSCRCertificate>(certificate);
            Assert.Equal(IndicationResult.Fail, ((CalibrationData_2300NA)reloaded.CalibrationData).AutoSlopeToleranceResult);
            Assert.Equal(0.98m, ((CalibrationData_2300NA)reloaded.CalibrationData).AutoSlopeValue.ActualValue);
            Assert.Equal(new[] { Options.Option1 }, reloaded.GetCurrentMappedOptions());

            certificate.SystemDefinitionData = null;
            certificate.LoadSpecification();
            Assert.Equal("Boiler room", ((SystemDefinitionData_2300NA)certificate.SystemDefinitionData).AnalyzerLocation);
        }
    }
}
