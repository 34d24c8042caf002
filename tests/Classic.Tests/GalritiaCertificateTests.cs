using System;
using System.Linq;
using NorreRo.Core;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.GALRITIA.Models;
using Xunit;

namespace Classic.Tests
{
    public class GalritiaCertificateTests
    {
        /// <summary>
        /// The inspection report as its certificates.xml item starts it: the device's customer,
        /// condition and recommendation entries made, the customer kept as the
        /// device's specification, and the report read back after a save and reload.
        /// </summary>
        [Fact]
        public void Galritia_report_keeps_its_entries_and_stores_the_customer_as_the_device_specification()
        {
            var item = ClassicHost.Item("PHIR");
            Assert.Equal(new[] { "CustomerSystemDefinition", "ConditionReport", "ServiceRecommendations" }, item.Screens.Items.Select(s => s.Name));
            var certificate = ClassicHost.Certificate<GALRITIACertificate>(item);
            certificate.RegisterStartCode("PHIR", false);
            // The registry device as the device factory maps it (its map sits in a profile with the
            // screens' maps, which need WPF).
            certificate.Device = ClassicHost.Bootstrap.Resolve<GALRITIADevice>();
            // A device the data folder holds no specification for yet.
            certificate.Device.StoredDevice = new Device { Id = (int)(DateTime.UtcNow.Ticks % 1000000000) };
            certificate.Device.SerialNumber = "TX-1";
            certificate.Customer = ClassicHost.Bootstrap.Resolve<GALRITIACustomer>();
            certificate.Customer.Name = "Plant";
            certificate.LoadSpecification();
            Assert.False(certificate.Specification.ShouldUse);

            certificate.ConditionReportEntries = new[] { new ConditionReportEntry { EntryKey = "Cable", ReportType = ConditionReportType.Sensor } };
            certificate.ServiceRecommendations = new[] { new ServiceRecommendationEntry { RecommendationKey = "ReplaceSensor", IsSet = true } };
            certificate.Customer.Title = "Lead";
            certificate.Customer.Contact = "Ann";
            certificate.SaveSpecification();

            var reloaded = ClassicHost.Reloaded<GALRITIACertificate>(certificate);
            Assert.Equal(ConditionReportType.Sensor, reloaded.ConditionReportEntries.Single().ReportType);
            Assert.False(reloaded.ConditionReportEntries.Single().IsConditionGood);
            Assert.True(reloaded.ServiceRecommendations.Single().IsSet);
            Assert.Equal("Lead", reloaded.Customer.Title);

            certificate.LoadSpecification();
            Assert.True(certificate.Specification.ShouldUse);
            Assert.Equal("Ann", certificate.Specification.CustomerData.CustomerContactName);
            Assert.Equal("Lead", certificate.Specification.CustomerData.CustomerTitle);
        }
    }
}
