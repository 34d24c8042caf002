using System;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.SSTR.Models;
using Xunit;

namespace Classic.Tests
{
    public class UspSstrWalkTests
    {
        private static SSTRCertificate Started(Device device, string contact)
        {
            var certificate = ClassicHost.Certificate<SSTRCertificate>(ClassicHost.Item("SSTR"));
            certificate.RegisterStartCode("SSTR", false);
            certificate.Device = ClassicHost.Bootstrap.Resolve<SSTRDevice>();
            certificate.Device.Initialize(device);
            certificate.Device.Model = "4000TOC";
            certificate.Customer = ClassicHost.Bootstrap.Resolve<SSTRCustomer>();
            certificate.LoadSpecification();
            certificate.Customer.CustomerContactName = contact;
            return certificate;
        }

        /// <summary>
        /// A device's earlier certificate completed (its customer contact stored in the device's specification), a new one
        /// suspended with another contact: resumed as a new process resumes it, it keeps the contact entered on it.
        /// </summary>
        [Fact]
        public void A_resumed_sstr_certificate_keeps_the_customer_contact_entered_on_it()
        {
            var device = new Device { Id = (int)(DateTime.UtcNow.Ticks % 1000000000) + 3 };
            Started(device, "A. Earlier").SaveSpecification();
            var suspended = Started(device, "B. Current");

            var resumed = ClassicHost.Reloaded<SSTRCertificate>(suspended);
            resumed.IsResumed = true;
            resumed.LoadDsmDevice(device, false);

            Assert.Equal("B. Current", resumed.Customer.CustomerContactName);
        }
    }
}
