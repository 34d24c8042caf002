using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using Castle.MicroKernel.Registration;
using ClassicScreens.Tests;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.Titrator.ViewModels.Conductivity;
using NorreRo.Titrator.ViewModels.Device;
using NorreRo.Titrator.ViewModels.EquipmentSelection;
using NorreRo.Titrator.ViewModels.Final;
using NorreRo.Titrator.ViewModels.MeasuredValue;
using NorreRo.Titrator.ViewModels.Tests;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Titrator.Models;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;
using static Classic.Tests.PccM800Tests;
using static Classic.Tests.TitratorBoardOvenTests;

namespace Classic.Tests
{
    public class TitratorEquipmentResumeTests
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// As CertificateNavigation's constructor starts the item's certificate, new or read back from its queued file, and
        /// registers it; the process's navigation as the constructor leaves it (it first hands the window the WPF view map).
        /// </summary>
        private static (TitratorCertificate, CertificateNavigation) Start(Device device, XmlDocument saved = null)
        {
            var item = ClassicHost.Item("TITR");
            var certificate = ClassicHost.Certificate<TitratorCertificate>(item);
            ClassicHost.Bootstrap.WindsorContainer.Register(Component.For<ITranslationManager>().Instance(new WpfNames.English()));
            if (saved != null)
                certificate = (TitratorCertificate)ClassicHost.Bootstrap.Resolve<ICertificateFactory>().Deserialize(saved, typeof(TitratorCertificate));
            certificate.IsResumed = saved != null;
            certificate.InitializeData(saved != null);
            if (saved == null)
                (certificate.Name, certificate.Code, certificate.StartCode) = (item.Name, item.Code, "TITR");
            certificate.RegisterStartCode("TITR", saved != null);
            certificate.LoadDsmDevice(device, saved == null);
            certificate.RestoredFrom = saved;
            certificate.CertificateSettings = item.Settings;
            ClassicHost.Bootstrap.TryRegisterWithInterfaces(certificate);
            CertificateNavigation.Current ??= (CertificateNavigation)RuntimeHelpers.GetUninitializedObject(typeof(CertificateNavigation));
            var navigation = (CertificateNavigation)CertificateNavigation.Current;
            void Set(string field, object value) => typeof(CertificateNavigation).GetField(field, Members).SetValue(navigation, value);
            Set("_cert", item);
            Set("_certificate", certificate);
            Set("_screenEntities", new Dictionary<NorreRo.Core.Screen, MiraCalBaseViewModel>());
            Set("_assemblies", new Dictionary<string, Assembly>());
            Set("_currentScreen", null);
            var screens = typeof(CertificateNavigation).GetProperty("Screens", Members | BindingFlags.Public);
            screens.SetValue(navigation, Activator.CreateInstance(screens.PropertyType));
            typeof(CertificateNavigation).GetProperty("UpdateCurrentContext", Members).SetValue(navigation, (Action<MiraCalBaseViewModel>)(_ => { }));
            return (certificate, navigation);
        }

        private static ServiceDocumentQueue Queued(TitratorCertificate certificate) =>
            DataFolder.FromSettings().ReadList<ServiceDocumentQueue>("queue.xml", "ServiceDocumentQueues").Single(q => q.DocumentId == certificate.CertificateId);

        /// <summary> The certificate's file as the queue names it. </summary>
        private static XmlDocument Filed(TitratorCertificate certificate)
        {
            var file = new XmlDocument();
            file.Load(Queued(certificate).FilePath);
            return file;
        }

        /// <summary>
        /// A new T9 through its item's screens, built by their own constructors: the device screen (a conductivity board in
        /// slot 1), the equipment screen with the second, not the default, certification case chosen with its balance,
        /// reference burette (certified 20.006 mL) and conductivity kit, the board's standards read 1010 and 9950 Ohm;
        /// suspended on the burette screen and resumed in a new container: the equipment screen shows that case and its
        /// three items chosen; moved on unchanged, the measured value read below and above the reference and the final
        /// screen saved and closed, the filed certificate names that case's balance, burette and kit.
        /// </summary>
        [Fact]
        public void A_resumed_T9_keeps_the_certification_case_it_was_measured_with()
        {
            _ = WpfNames.Given.Value;
            typeof(NorreRo.Core.Common.LanguageInstance).GetProperty("Current").SetValue(null, new WpfNames.English());
            var folder = DataFolder.FromSettings().Path;
            var registry = new ArmServiceStandIn();
            registry.SaveCertificationCases(new[] { new CertificationCase { CaseNumber = "CASE-1", IsDefault = true }, new CertificationCase { CaseNumber = "CASE-2" } });
            var second = new[] { Item(11, "Balance", "BAL-2"), Item(12, "Reference Burette", "RB-20-2",
                "<ReferenceBuretteDetails><ReferenceBuretteEquipmentDetail Order=\"1\" VolumePercentage=\"1\" CertifiedVolume=\"20.006\" UnitOfMeasure=\"mL\" /></ReferenceBuretteDetails>"),
                Item(13, "Tx Conductivity Calibration Kit", "KIT-2", Kit.Details) };
            foreach (var equipment in second)
                equipment.CertificationCases = new[] { "CASE-2" };
            registry.SaveEquipment(new[] { Item(1, "Balance", "BAL-1"), Item(2, "Reference Burette", "RB-20") }.Concat(second).ToArray());
            try
            {
                var device = new Device { Id = 417, ModelName = "T9", SerialNumber = "T9-0417", Customer = new Customer { Name = "Lab" } };
                var (certificate, navigation) = Start(device);
                navigation.StartCertificate();
                var screen = Current<DeviceViewModel>(navigation);
                (screen.WorkOrderNumber, screen.InstrumentFirmwareVersion, screen.SpecifiedVolume) = ("WO-7", "2.1", 20);
                (screen.TitratorDetail.TitratorType, screen.TitratorDetail.FirmwareVersion, screen.TitratorDetail.SerialNumber, screen.TitratorDetail.BuretteDrive) = ("T9", "2.1", "T9-0417", "DV1020");
                foreach (var board in screen.IntegratedBoardDetails)
                    (board.ChipId, board.FirmwareVersion) = ("C-" + board.SelectedType, "2.1");
                var slot = screen.InterchangeableBoardDetails[0];
                (slot.SelectedType, slot.ChipId, slot.FirmwareVersion) = (slot.AvailableTypes.Keys.First(), "C-1", "2.1");
                Next(navigation);
                var selection = Current<EquipmentSelectionViewModel>(navigation);
                selection.SelectedCertificationCase = selection.CertificationCases.Single(x => x.CertificationCase == "CASE-2");
                foreach (var row in selection.SelectedCertificationCase.AvailableEquipment)
                    row.Selected = true;
                Next(navigation);
                var conductivity = (ConductivitySensorInputTestViewModel)Current<BoardTestRunViewModel>(navigation).GetTests().Single();
                (conductivity.Readings[0].Reading, conductivity.Readings[1].Reading) = (1010, 9950);
                Next(navigation);
                Current<BuretteTestRunBaseViewModel>(navigation).SuspendCertificate();
                Assert.Equal("Suspended", Queued(certificate).Status);

                (certificate, navigation) = Start(device, Filed(certificate));
                navigation.ResumeCertificate();
                Next(navigation);
                var chosen = Current<EquipmentSelectionViewModel>(navigation).SelectedCertificationCase;
                Assert.Equal("CASE-2", chosen.CertificationCase);
                Assert.Equal(new[] { "BAL-2", "KIT-2", "RB-20-2" }, chosen.AvailableEquipment.Where(x => x.Selected).Select(x => x.SerialNumber).OrderBy(x => x));
                while (Current<MiraCalBaseViewModel>(navigation) is not MeasuredValueTestRunVM)
                    Next(navigation);
                var point = ((MeasuredValueTestVM)Current<MeasuredValueTestRunVM>(navigation).GetTests().Single()).TestPoints.Single();
                for (var i = 0; i < 3; i++)
                    (point.Readings[i].ReferenceValue, point.Readings[i].SeriesValue) = (new[] { 19.9712, 19.9734, 19.9690 }[i], new[] { 19.9650, 19.9790, 19.9702 }[i]);
                Next(navigation);
                Current<FinalViewModel>(navigation).SaveAndClose(null);
                Assert.Equal("Completed", Queued(certificate).Status);

                var filed = ((TitratorCertificate)ClassicHost.Bootstrap.Resolve<ICertificateFactory>().Deserialize(Filed(certificate), typeof(TitratorCertificate))).SelectedCertificationCaseEquipment;
                Assert.Equal("CASE-2", filed.CertificationCase.CaseNumber);
                Assert.Equal(new[] { "BAL-2", "KIT-2", "RB-20-2" }, filed.Equipments.Select(x => x.Equipment.EquipmentNumber).OrderBy(x => x));
            }
            finally
            {
                foreach (var file in new[] { "equipment.xml", "certificationCases.xml", "queue.xml", "specifications.xml" })
                    File.Delete(Path.Combine(folder, file));
            }
        }
    }
}
