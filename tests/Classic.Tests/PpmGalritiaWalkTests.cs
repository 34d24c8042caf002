using System;
using System.Linq;
using PRIRONOR.Certificates.Common.ArmService;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.GALRITIA.Models;
using PRIRONOR.Certificates.PPM.Models;
using Xunit;

namespace Classic.Tests
{
    public class PpmGalritiaWalkTests
    {
        /// <summary> The screen factory's task and system part rows, built as the screen factory hands them (their constructor needs the program's proxy). </summary>
        private sealed class Row : Castle.DynamicProxy.IInterceptor
        {
            private readonly object _certificate, _language;
            public Row(object certificate, object language) => (_certificate, _language) = (certificate, language);
            public void Intercept(Castle.DynamicProxy.IInvocation invocation)
            {
                var row = (NorreRo.Core.ViewModels.MiraCalBaseViewModel)typeof(ClassicScreen).GetMethod(nameof(ClassicScreen.Of))
                    .MakeGenericMethod(invocation.Method.ReturnType).Invoke(null, new[] { _certificate });
                row.Language = (PRIRONOR.Certificates.Common.Utils.ILanguageInstance)_language;
                invocation.ReturnValue = row;
            }
        }

        /// <summary>
        /// A new transmitter's first report completed (its customer stored as the device's specification), a second
        /// report given another contact and suspended, then resumed in a new process as CertificateNavigation resumes
        /// it: the resumed report keeps the contact it saved, not the one the first report stored.
        /// </summary>
        [Fact]
        public void A_resumed_galritia_report_keeps_its_own_customer_over_the_devices_stored_specification()
        {
            var item = ClassicHost.Item("PHIR");
            var device = new Device { Id = (int)(DateTime.UtcNow.Ticks % 1000000000) + 7 };
            GALRITIACertificate Report(string contact)
            {
                var certificate = ClassicHost.Certificate<GALRITIACertificate>(item);
                certificate.RegisterStartCode("PHIR", false);
                certificate.Device = ClassicHost.Bootstrap.Resolve<GALRITIADevice>();
                certificate.Device.StoredDevice = device;
                certificate.Customer = ClassicHost.Bootstrap.Resolve<GALRITIACustomer>();
                certificate.LoadSpecification();
                certificate.Customer.Contact = contact;
                return certificate;
            }
            Report("Ann").SaveSpecification();
            var suspended = Report("Bob").Serialize();

            _ = ClassicHost.Certificate<GALRITIACertificate>(item); // a new process
            var resumed = (GALRITIACertificate)ClassicHost.Bootstrap.Resolve<ICertificateFactory>().Deserialize(suspended, typeof(GALRITIACertificate));
            resumed.IsResumed = true;
            resumed.RegisterStartCode("PHIR", true);
            resumed.LoadDsmDevice(device, false);
            resumed.Resume();
            Assert.Equal("Bob", resumed.Customer.Contact);
        }

        /// <summary> The same for a new analyser's maintenance report: the resumed report keeps its own contact. </summary>
        [Fact]
        public void A_resumed_ppm_report_keeps_its_own_customer_over_the_devices_stored_specification()
        {
            var device = new Device { Id = (int)(DateTime.UtcNow.Ticks % 1000000000) + 9 };
            PPMCertificate Report(string contact)
            {
                var certificate = ClassicHost.Certificate<PPMCertificate>(new PpmTests.PpmInstaller());
                certificate.RegisterStartCode("PPM", false);
                certificate.Device = ClassicHost.Bootstrap.Resolve<PPMDevice>();
                certificate.Device.StoredDevice = device;
                certificate.Customer = ClassicHost.Bootstrap.Resolve<PPMCustomer>();
                certificate.LoadSpecification();
                certificate.Customer.CustomerContactName = contact;
                return certificate;
            }
            Report("Ann").SaveSpecification();
            var suspended = Report("Bob").Serialize();

            _ = ClassicHost.Certificate<PPMCertificate>(new PpmTests.PpmInstaller()); // a new process
            var resumed = (PPMCertificate)ClassicHost.Bootstrap.Resolve<ICertificateFactory>().Deserialize(suspended, typeof(PPMCertificate));
            resumed.IsResumed = true;
            resumed.RegisterStartCode("PPM", true);
            resumed.LoadDsmDevice(device, false);
            resumed.Resume();
            Assert.Equal("Bob", resumed.Customer.CustomerContactName);
        }

        /// <summary>
        /// A PPM report suspended at its customer screen (no system definition or tasks stored) and resumed: the system
        /// definition and tasks screens offer the parts and tasks the settings give its model and maintenance, as on a new report.
        /// </summary>
        [Fact]
        public void A_ppm_report_resumed_from_its_customer_screen_offers_its_system_parts_and_tasks()
        {
            _ = ClassicScreens.Tests.WpfNames.Given.Value;
            var certificate = ClassicHost.Certificate<PPMCertificate>(new PpmTests.PpmInstaller());
            var english = new ClassicScreens.Tests.WpfNames.English();
            ClassicHost.Bootstrap.WindsorContainer.Register(Castle.MicroKernel.Registration.Component.For<PRIRONOR.Certificates.Common.Utils.ITranslationManager>().Instance(english));
            certificate.Device = ClassicHost.Bootstrap.Resolve<PPMDevice>();
            certificate.Device.Model = "2300NA";
            certificate.Customer = ClassicHost.Bootstrap.Resolve<PPMCustomer>();
            certificate.Customer.MaintenanceType = MaintenanceType.Full;
            certificate.IsResumed = true;
            var screen = ClassicScreen.Of<NorreRo.PPM.ViewModels.TasksPerformed.TasksPerformedVM>(certificate)
                .With("_mapper", ClassicHost.Bootstrap.Resolve<PRIRONOR.TypeMapping.ITypeMapper>())
                .With("_screenChildFactory", new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<NorreRo.PPM.ViewModels.Factories.IScreenChildFactory>(new Row(certificate, english)));
            screen.Language = english;
            screen.InitializeViewModel();
            Assert.Equal("Inspection", screen.Tasks.Single().Name);

            var information = ClassicScreen.Of<NorreRo.PPM.ViewModels.SystemDefinition.SystemDefinitionInformationVM>(certificate)
                .With("_mapper", ClassicHost.Bootstrap.Resolve<PRIRONOR.TypeMapping.ITypeMapper>())
                .With("_screenChildFactory", new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<NorreRo.PPM.ViewModels.Factories.IScreenChildFactory>(new Row(certificate, english)));
            information.Language = english;
            information.InitializeViewModel();
            Assert.Single(information.SystemParts);
        }
    }
}
