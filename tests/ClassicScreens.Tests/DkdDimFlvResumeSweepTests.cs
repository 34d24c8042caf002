using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Castle.Windsor;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Installers;
using NorreRo.Dkd.Models;
using NorreRo.Dkd.ViewModels;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;
using EquipmentViewModel = NorreRo.Dkd.ViewModels.EquipmentViewModel;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// Resume sweep of Dkd, Dimensioning and FLV: a certificate resumed in a new process and walked on through its
    /// screens unchanged keeps what it stored.
    /// </summary>
    [Collection("Dkd")]
    public class DkdDimFlvResumeSweepTests
    {
        /// <summary> A registry thermometer (its calibration points at 50, 100 and 150 °C, read off by the given amount). </summary>
        private static Equipment Thermometer(long id, string number, bool primary, double off) => new Equipment
        {
            Id = id, EquipmentNumber = number, IsPrimary = primary, EquipmentType = new EquipmentType { Id = 2, Name = "Thermometer" },
            Details = "<Details>" + string.Concat(new[] { 50, 100, 150 }.Select((x, i) =>
                $"<ThermometerDetail Order=\"{i + 1}\" Nominal=\"{x}\" Conventional=\"{x + off}\" ConventionalSpecified=\"true\" />")) + "</Details>",
        };

        /// <summary> The equipment screen as its constructor leaves it. </summary>
        private static EquipmentViewModel Equipment(IDkdCertificate certificate)
        {
            var screen = DkdResumeTests.Screen<EquipmentViewModel>(certificate);
            (screen.AvailableWeights, screen.AvailableThermometers) = (new(), new());
            return screen;
        }

        /// <summary>
        /// A dryer's worksheet (DKW) whose equipment screen was left with the registry's second thermometer chosen (the
        /// primary one, ticked by default, unticked), resumed in a new process and walked on through its equipment screen
        /// unchanged: the certificate keeps the thermometer it was prepared with (the restored screen kept the primary
        /// one ticked too, and its save files the first ticked).
        /// </summary>
        [Fact]
        public void A_resumed_worksheet_keeps_its_thermometer_past_its_equipment_screen()
        {
            _ = XrScResumeTests.Wpf.Value;
            Thermometers();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Thermometers()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var registry = (ArmServiceStandIn)ModuleHost.Container.Resolve<IArmService>();
            var before = registry.GetAllEquipment();
            registry.SaveEquipment(before.Concat(new[] { Thermometer(901, "T-901", true, 0.3), Thermometer(902, "T-902", false, -0.2) }).ToArray());
            try
            {
                var certificate = DkdCertificateTests.NewCertificate();
                certificate.IsWorksheet = certificate.StartedAsWorksheet = true;
                (certificate.CertificateId, certificate.DocumentTypeCode) = ("TECH-065-DKW", DkdCertificate.WorksheetDocumentTypeCode);
                certificate.Device.IsDryer = true;
                certificate.CurrentOption = Options.AsFound;
                var equipment = Equipment(certificate);
                equipment.InitializeViewModel();
                Assert.True(equipment.AvailableThermometers.Single(x => x.EquipmentNumber == "T-901").UseThermometer);
                foreach (var thermometer in equipment.AvailableThermometers)
                    thermometer.UseThermometer = thermometer.EquipmentNumber == "T-902";
                XrScResumeTests.Save(equipment);
                Assert.Equal("T-902", certificate.SelectedThermometer.EquipmentNumber);

                // A new process: Dkd installed in a container of its own, the worksheet read back and resumed, its
                // equipment screen restored as the navigation restores it and left with Next unchanged.
                var container = new WindsorContainer();
                ModuleHost.Container.AddChildContainer(container);
                container.Install(new CertificateInstaller());
                var resumed = (DkdCertificate)container.Resolve<ICertificateFactory>().Deserialize(certificate.Serialize(), typeof(DkdCertificate));
                resumed.IsResumed = true;
                resumed.LoadDsmDevice(ModuleHost.Device(30, 0.001m), false);
                resumed.Resume();
                Assert.True(resumed.IsResumedWorksheet);
                equipment = Equipment(resumed);
                equipment.Restore(Options.AsFound);
                equipment.ValuesChanged = (bool)typeof(EquipmentViewModel).GetMethod("HaveChangesBeenMade", XrScResumeTests.Members, System.Type.EmptyTypes).Invoke(equipment, null);
                XrScResumeTests.Save(equipment);

                Assert.Equal(new[] { "T-902" }, equipment.AvailableThermometers.Where(x => x.UseThermometer).Select(x => x.EquipmentNumber));
                Assert.Equal(("T-902", 99.8), (resumed.SelectedThermometer.EquipmentNumber, (double)resumed.SelectedThermometer.Details[1].Conventional));
            }
            finally
            {
                registry.SaveEquipment(before);
            }
        }
    }
}
