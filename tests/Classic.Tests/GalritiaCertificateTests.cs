using System;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.GALRITIA.LookupFiles;
using NorreRo.GALRITIA.ViewModels.ConditionReport;
using NorreRo.GALRITIA.ViewModels.CustomerSystemDef;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.GALRITIA.Models;
using Xunit;

namespace Classic.Tests
{
    public class GalritiaCertificateTests
    {
        /// <summary>
        /// The inspection report as its certificates.xml item starts it: its first screen's rules accept
        /// the item's model types and the manufacturer through the shipped settings and refuse another
        /// model type, the device's customer, an unanswered condition entry refused and an answered one
        /// reported as the screen reports it, a recommendation made, the customer kept as the
        /// device's specification, and the report read back after a save and reload.
        /// </summary>
        [Fact]
        public void Galritia_report_accepts_its_device_judges_its_entries_keeps_them_and_stores_the_customer_as_the_device_specification()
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
            certificate.Device.Manufacturer = "OEM";
            var first = ClassicScreen.Of<CustomerSystemDefVM>(certificate);
            foreach (var modelType in item.AccectableModelTypes)
            {
                certificate.Device.ModelType = modelType;
                Assert.DoesNotContain("RuleValid_ModelType", ClassicScreen.Failures(new CustomerSystemDefVMValidation(), first));
            }
            Assert.True(LookupFilesDeserilizer<GALRITIASettings>.Instance.ManufacturerCorrect(certificate.Device.Manufacturer));
            certificate.Device.ModelType = "Analyzer";
            Assert.Contains("RuleValid_ModelType", ClassicScreen.Failures(new CustomerSystemDefVMValidation(), first));
            certificate.Customer = ClassicHost.Bootstrap.Resolve<GALRITIACustomer>();
            certificate.Customer.Name = "Plant";
            certificate.LoadSpecification();
            Assert.False(certificate.Specification.ShouldUse);

            var entry = ClassicScreen.Of<ConditionReportEntryVM>(certificate);
            Assert.Single(ClassicScreen.Failures(new ConditionReportEntryVMValidation(), entry));
            entry.Condition = false;
            Assert.Empty(ClassicScreen.Failures(new ConditionReportEntryVMValidation(), entry));
            certificate.ConditionReportEntries = new[] { entry.GetReportEntry(ConditionReportType.Sensor) };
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
