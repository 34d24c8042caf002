using System;
using System.IO;
using Castle.MicroKernel.Registration;
using NorreRo.Barcode.Model;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.UtilitiesService;
using PRIRONOR.Certificates.XrPv.XrPvModels;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;
using PRIRONOR.Certificates.XrSc.Models;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// A device's earlier certificate, completed, stored its specification; a new certificate of the device took other
    /// entries and is read back as a new process resumes it (marked resumed, its device loaded without overwriting). The
    /// stored specification fills a new certificate only: the resumed one keeps its own entries.
    /// </summary>
    [Collection("XR")]
    public class ResumeKeepsOwnEntriesTests
    {
        private static T Resumed<T>(long deviceId, Func<Device, T> start, Action<T, string> enter) where T : Certificate, ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
        {
            var device = ModuleHost.Device(15, 0.01m);
            device.Id = deviceId;
            var earlier = start(device);
            enter(earlier, "A. Earlier");
            earlier.SaveSpecification();
            var current = start(device);
            enter(current, "B. Current");
            var resumed = ModuleHost.Reloaded<T>(current);
            resumed.IsResumed = true;
            resumed.LoadDsmDevice(device, false);
            return resumed;
        }

        /// <summary> A new certificate of the device: a copy of the module's one (the container keeps one), its device loaded. </summary>
        private static Func<Device, T> New<T>(T module) where T : Certificate, ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData> => device =>
        {
            var certificate = ModuleHost.Reloaded<T>(module);
            certificate.LoadDsmDevice(device, true);
            return certificate;
        };

        [Fact]
        public void A_resumed_barcode_inspection_keeps_its_contact()
        {
            // The signed-in technician (the certificate counter), as the local utilities server gives them.
            if (!ModuleHost.Container.Kernel.HasComponent(typeof(IUtilitiesService)))
                ModuleHost.Container.Register(Component.For<IUtilitiesService>().Instance(new UtilitiesServiceStandIn(new DataFolder(Directory.CreateTempSubdirectory("barcode").FullName))));
            var module = ModuleHost.Certificate<BarcodeCertificate>(new NorreRo.Barcode.Installers.CertificateInstaller());
            module.StartCode = "BARCODE";

            var resumed = Resumed(81, New(module), (c, contact) => c.Customer.Contact = contact);

            Assert.Equal("B. Current", resumed.Customer.Contact);
        }

        [Fact]
        public void A_resumed_xray_inspection_keeps_its_contact_and_survey_meter()
        {
            var resumed = Resumed(82, device => XrScVscNavigationTests.Start<XrScCertificate>("XRSC", new NorreRo.XrSc.Installers.CertificateInstaller(), device),
                (c, entry) => c.Customer.ContactPerson = c.SpecificTestingProcedures.Manufacturer = entry);

            Assert.Equal("B. Current", resumed.Customer.ContactPerson);
            Assert.Equal("B. Current", resumed.SpecificTestingProcedures.Manufacturer);
        }

        [Fact]
        public void A_resumed_xray_verification_keeps_its_contact_and_its_one_sample()
        {
            var module = ModuleHost.Certificate<IXrPvCertificate>(new NorreRo.XrPv.Installers.CertificateInstaller());
            module.Code = module.StartCode = "XRPV";

            var resumed = Resumed(83, New((XrPvCertificate)module), (c, contact) =>
            {
                c.Customer.ContactPerson = contact;
                c.TestSamples.Clear();
                c.TestSamples.Add(new TestSample { Number = 1, Certification = contact });
            });

            Assert.Equal("B. Current", resumed.Customer.ContactPerson);
            Assert.Equal("B. Current", Assert.Single(resumed.TestSamples).Certification);
        }
    }
}
