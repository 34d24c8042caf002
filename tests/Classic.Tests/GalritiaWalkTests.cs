using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using Castle.MicroKernel.Registration;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.GALRITIA.ViewModels.ConditionReport;
using NorreRo.GALRITIA.ViewModels.CustomerSystemDef;
using NorreRo.GALRITIA.ViewModels.ServiceRecommendations;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.GALRITIA.Models;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Classic.Tests
{
    public class GalritiaWalkTests
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary> A screen as its screen factory builds it (its constructor needs WPF), its rows those of the entry keys. </summary>
        private static T Screen<T>(GALRITIACertificate certificate) where T : MiraCalBaseViewModel
        {
            var screen = ClassicScreen.Of<T>(certificate);
            typeof(BaseValidatingViewModel).GetField("localMessages", Members).SetValue(screen, new ObservableCollection<NorreRo.Core.Models.Message>());
            screen.Language = new ClassicScreens.Tests.WpfNames.English();
            return screen;
        }

        private static void Save(MiraCalBaseViewModel screen) => screen.GetType().GetMethod("Save", Members, Type.EmptyTypes).Invoke(screen, null);

        private static T[] Rows<T>(string[] keys, string key) => keys.Select(k =>
        {
            var row = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            typeof(T).GetField($"<{key}>k__BackingField", Members).SetValue(row, k);
            return row;
        }).ToArray();

        private static GALRITIACertificate NewReport(CertificateItem item, Device device)
        {
            _ = ClassicScreens.Tests.WpfNames.Given.Value;
            var certificate = ClassicHost.Certificate<GALRITIACertificate>(item);
            ClassicHost.Bootstrap.WindsorContainer.Register(Component.For<ITranslationManager>().Instance(new ClassicScreens.Tests.WpfNames.English()));
            certificate.Code = "PHIR";
            certificate.RegisterStartCode("PHIR", false);
            certificate.LoadDsmDevice(device, true);
            certificate.CertificateSettings = item.Settings;
            return certificate;
        }

        private static CustomerSystemDefVM CustomerScreen(GALRITIACertificate certificate)
        {
            var screen = Screen<CustomerSystemDefVM>(certificate).With("_mapper", ClassicHost.Bootstrap.Resolve<PRIRONOR.TypeMapping.ITypeMapper>());
            screen.InitializeViewModel();
            return screen;
        }

        /// <summary>
        /// A new technician's first inspection report of a new transmitter, walked from its certificates.xml item as
        /// CertificateNavigation starts it: the customer screen shows the registry's contact and phone (the device has
        /// no saved specification yet), its part number and tag id given and its e-mail left empty, the condition report
        /// answered (one sensor part bad), one recommendation made, the report date kept, saved and closed; the queue
        /// files it as Completed with its answers, and the device's next report (a new process) offers the contact saved.
        /// </summary>
        [Fact]
        public void A_new_transmitters_report_keeps_the_registry_contact_and_completes_with_its_answers()
        {
            var item = ClassicHost.Item("PHIR");
            var device = new Device
            {
                Id = (int)(DateTime.UtcNow.Ticks % 1000000000) + 13, ModelName = "M800", ModelType = "Transmitter", Manufacturer = "OEM", SerialNumber = "TX-9",
                Customer = new Customer { Id = 5, Name = "Plant", Contact = "Ann", Phone = "555-0101" },
            };
            var certificate = NewReport(item, device);
            certificate.CertificateId = "TECH-013-PHIR";
            var customer = CustomerScreen(certificate);
            Assert.Equal(("Ann", "555-0101"), (customer.CustomerContactName, customer.CustomerPhone));
            (customer.PartNumber, customer.TagId, customer.CustomerTitle) = ("P-1", "T-1", "Lead");
            Assert.Empty(ClassicScreen.Failures(new CustomerSystemDefVMValidation(), customer));
            Save(customer);

            var report = Screen<ConditionReportVM>(certificate)
                .With("SensorReport", Rows<ConditionReportEntryVM>(GALRITIAEntryKeys.SensorConditionKeys, "EntryKey"))
                .With("TransmitterReport", Rows<ConditionReportEntryVM>(GALRITIAEntryKeys.TransmitterConditionKeys, "EntryKey"));
            report.InitializeViewModel();
            foreach (var entry in report.SensorReport.Concat(report.TransmitterReport))
                entry.Condition = entry != report.SensorReport[2];
            Save(report);

            var navigation = (CertificateNavigation)RuntimeHelpers.GetUninitializedObject(typeof(CertificateNavigation));
            typeof(CertificateNavigation).GetField("_certificate", Members).SetValue(navigation, certificate);
            var final = Screen<ServiceRecommendationsVM>(certificate)
                .With("Recommendations", Rows<RecommendationEntryVM>(GALRITIAEntryKeys.ServiceRecommendationKeys, "RecommendationKey"))
                .With("_reportDate", (DateTime?)DateTime.Today).With("Navigation", navigation)
                .With("_reportStorageLocationPath", System.IO.Directory.CreateTempSubdirectory("phir").FullName)
                .With("OnMovingNext", (MiraCalBaseViewModel.VoidDelegate)(() => { }));
            final.InitializeViewModel();
            final.Recommendations[1].OptionIsSet = true;
            final.SaveAndClose(null);

            var queued = ((ServiceDocumentQueue[])typeof(ArmServiceStandIn).GetMethod("Queue", Members).Invoke(ClassicHost.Bootstrap.Resolve<IArmService>(), null))
                .Single(q => q.DocumentId == certificate.CertificateId);
            Assert.Equal("Completed", queued.Status);
            var document = new XmlDocument();
            document.Load(queued.FilePath);
            var filed = (GALRITIACertificate)ClassicHost.Bootstrap.Resolve<ICertificateFactory>().Deserialize(document, typeof(GALRITIACertificate));
            Assert.Equal(("Ann", "T-1", DateTime.Today), (filed.Customer.Contact, filed.Customer.TagId, filed.ReportDate.Value));
            Assert.Equal("InternalPlumbing", filed.ConditionReportEntries.Single(x => !x.IsConditionGood).EntryKey);
            Assert.Equal("BasicPreventativeMaintenance", filed.ServiceRecommendations.Single(x => x.IsSet).RecommendationKey);

            var next = NewReport(item, device);
            next.CertificateId = "TECH-014-PHIR";
            customer = CustomerScreen(next);
            Assert.Equal(("Ann", "Lead", "555-0101"), (customer.CustomerContactName, customer.CustomerTitle, customer.CustomerPhone));
        }
    }
}
