using System;
using PRIRONOR.Certificates.Common.ArmService;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.GALRITIA.Models;
using PRIRONOR.Certificates.PPM.Models;
using Xunit;

namespace Classic.Tests
{
    public class PpmGalritiaWalkTests
    {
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
    }
}
