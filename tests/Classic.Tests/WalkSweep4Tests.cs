using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using NorreRo.Titrator.ViewModels.EquipmentSelection;
using NorreRo.Titrator.ViewModels.StrokeOfBurette;
using NorreRo.Titrator.ViewModels.Tests;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Classic.Tests
{
    public class WalkSweep4Tests
    {
        private static object Call(object vm, string method, params object[] args) =>
            vm.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, args.Select(a => a.GetType()).ToArray()).Invoke(vm, args);

        /// <summary> The equipment screen as its constructor builds it (the registry's cases, the default one chosen), entered. </summary>
        private static EquipmentSelectionViewModel Equipment(TitratorCertificate certificate, bool restored)
        {
            var equipment = ClassicScreen.Of<EquipmentSelectionViewModel>(certificate);
            equipment.Translations = new PRIRONOR.Certificates.Common.Utils.TranslationDictionary();
            equipment.Language = new ClassicScreens.Tests.WpfNames.English();
            var cases = ((IEnumerable<AvailableCertificationCaseViewModel>)Call(equipment, "GetStoredCertificationCases")).ToList();
            equipment.CertificationCases = new System.Collections.ObjectModel.ObservableCollection<AvailableCertificationCaseViewModel>(cases);
            equipment.With("_selectedCertificationCase", Call(equipment, "GetDefaultCertificationCaseViewModel", cases));
            equipment.SelectedCertificationCase.With("SelectionChanged", null);
            if (restored)
                equipment.Restore(Options.None);
            Call(equipment, "LoadRequiredEquipment");
            return equipment;
        }

        /// <summary> Next as the screen's SaveAndContinue runs it: its changes compared, then its save. </summary>
        private static void Next(EquipmentSelectionViewModel equipment)
        {
            Assert.Empty(ClassicScreen.Failures(new EquipmentSelectionViewModelValidator(), equipment));
            equipment.ValuesChanged = (bool)Call(equipment, "HaveChangesBeenMade");
            Call(equipment, "Save");
        }

        /// <summary>
        /// A new T5 through the equipment screen (the default case's balance and reference burette) and its built-in
        /// burette's strokes, read below and above nominal, then suspended; resumed in a new process, the navigation
        /// starts at its first screen, so the technician moves on through the restored equipment screen unchanged: the
        /// burette's procedure keeps its readings (the save rebuilt the procedures from the settings, emptied, while the
        /// restored stroke screen stayed logged over the procedure it had restored).
        /// </summary>
        [Fact]
        public void A_resumed_titrator_keeps_its_stroke_readings_when_moved_on_through_its_equipment_screen_unchanged()
        {
            var folder = DataFolder.FromSettings().Path;
            var registry = new ArmServiceStandIn();
            var burette = new Equipment { Id = 2, EquipmentType = new PRIRONOR.Certificates.Common.ArmService.EquipmentType { Name = "Reference Burette" }, EquipmentNumber = "RB-20",
                BuretteVolume = 20, CertificationCases = new[] { "CASE-1" }, IsPrimary = true };
            var balance = new Equipment { Id = 1, EquipmentType = new PRIRONOR.Certificates.Common.ArmService.EquipmentType { Name = "Balance" }, EquipmentNumber = "BAL-1", CertificationCases = new[] { "CASE-1" }, IsPrimary = true };
            registry.SaveCertificationCases(new[] { new CertificationCase { CaseNumber = "CASE-1", IsDefault = true } });
            registry.SaveEquipment(new[] { balance, burette });
            try
            {
                var certificate = TitratorRowRulesTests.NewT5();
                certificate.Code = certificate.StartCode = "TITR";
                Next(Equipment(certificate, false));
                var strokes = TitratorNavigationTests.Run<BuretteTestRunBaseViewModel>(certificate, 1);
                strokes.InitializeViewModel();
                var stroke = (BuretteTestViewModel)strokes.GetTests()[0];
                (double zero, double maximal)[] entered = { (0.02, 9.99), (0.0, 10.02), (0.01, 10.02) };
                for (var i = 0; i < stroke.Readings.Count; i++)
                    (stroke.Readings[i].Reading, stroke.Readings[i].MaximalValue) = entered[i];
                Call(strokes, "Save");

                var saved = certificate.Serialize();
                _ = ClassicHost.Certificate<TitratorCertificate>(ClassicHost.Item("TITR")); // a new process
                ClassicHost.Bootstrap.WindsorContainer.Register(Castle.MicroKernel.Registration.Component.For<PRIRONOR.Certificates.Common.Utils.ITranslationManager>().Instance(new ClassicScreens.Tests.WpfNames.English()));
                var resumed = (TitratorCertificate)ClassicHost.Bootstrap.Resolve<NorreRo.Core.Processes.ICertificateFactory>().Deserialize(saved, typeof(TitratorCertificate));
                resumed.IsResumed = true;
                resumed.LoadDsmDevice(new Device { Id = 9, ModelName = "T5", SerialNumber = "T-9", Customer = new Customer { Name = "Lab" } }, false);
                resumed.Resume();
                var restoredStrokes = TitratorNavigationTests.Run<BuretteTestRunBaseViewModel>(resumed, 1);
                restoredStrokes.Restore(Options.AsFound);
                Next(Equipment(resumed, true));
                Call(restoredStrokes, "Save");

                var procedure = resumed.TestProcedures.BuretteTestProcedures.Single();
                Assert.Equal(new double?[] { 0.02, 0.0, 0.01 }, procedure.TestPoints[0].Readings.Select(r => ((BuretteTestPointReading)r.AsFoundReading).ReadingValue.Actual));
                Assert.Equal(IndicationResult.Pass, procedure.ProcedureOverallResult);
            }
            finally
            {
                foreach (var file in new[] { "equipment.xml", "certificationCases.xml" })
                    File.Delete(Path.Combine(folder, file));
            }
        }
    }
}
