using System;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.PSCR.Factories.Implementations;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.Certificates.PSCR.Models.SystemDefinitionData;
using Xunit;

namespace Classic.Tests
{
    public class PscrResumeTests
    {
        /// <summary> The module installer's registrations of the certificate and its factories (its assembly's views need WPF). </summary>
        private sealed class Installer : IWindsorInstaller
        {
            public void Install(IWindsorContainer container, IConfigurationStore store) => container.Register(
                Component.For<IPSCRCertificate, PSCRCertificate>().ImplementedBy<PSCRCertificate>().LifestyleSingleton(),
                Component.For<PSCRDevice>().LifestyleTransient(), Component.For<PSCRCustomer>().LifestyleTransient(),
                Component.For<ICertificateDataFactory>().AsFactory(),
                Component.For<IPSCRSpecificationDataFactory>().ImplementedBy<PSCRSpecificationDataFactory>(),
                Classes.FromAssemblyContaining<PSCRCertificate>().BasedOn<AutoMapper.Profile>().WithServiceBase());
        }

        /// <summary>
        /// Resumed as a new process resumes it (read back, marked resumed, its device loaded without overwriting), the
        /// report keeps the system definition and the customer contact that its customer screen saved and shows on resume
        /// (not the contact an earlier report of the device stored in its specification).
        /// </summary>
        [Fact]
        public void A_resumed_report_keeps_its_saved_system_definition()
        {
            var certificate = ClassicHost.Certificate<PSCRCertificate>(new Installer());
            var device = new Device { Id = (int)(DateTime.UtcNow.Ticks % 1000000000) + 1 };
            certificate.RegisterStartCode("PSCR", false);
            certificate.Device = ClassicHost.Bootstrap.Resolve<PSCRDevice>();
            certificate.Device.Initialize(device);
            certificate.Device.Model = "2300NA";
            certificate.Customer = ClassicHost.Bootstrap.Resolve<PSCRCustomer>();
            certificate.LoadSpecification();
            certificate.Customer.CustomerContactName = "A. Earlier";
            certificate.SaveSpecification();
            certificate.Customer.CustomerContactName = "B. Current";
            var definition = ClassicHost.Bootstrap.Resolve<ICertificateDataFactory>().CreateSystemDefinitionFor_2300NA();
            definition.AnalyzerLocation = "Boiler room";
            certificate.SystemDefinitionData = definition;

            var resumed = ClassicHost.Reloaded<PSCRCertificate>(certificate);
            resumed.IsResumed = true;
            resumed.LoadDsmDevice(device, false);

            Assert.Equal("Boiler room", Assert.IsType<SystemDefinitionData_2300NA>(resumed.SystemDefinitionData).AnalyzerLocation);
            Assert.Equal("B. Current", resumed.Customer.CustomerContactName);
        }
    }
}
