using System.Linq;
using System.Runtime.CompilerServices;
using NorreRo.Core.ViewModels;
using NorreRo.Dimensioning.Installers;
using NorreRo.Dimensioning.Process.Implementation;
using NorreRo.Dimensioning.ViewModel.SystemDetails;
using NorreRo.Dimensioning.ViewModel.SystemDetails.SelectionPopup;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.DIM.Models;
using Xunit;
using static ClassicScreens.Tests.BarcodeNavigationTests;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// Walks of Dkd, Dimensioning and FLV as a new technician runs them from the program's start (CertificateNavigation
    /// over the shipped item), for what the other walks leave out.
    /// </summary>
    public class DimAdditionalDeviceTests
    {
        /// <summary>
        /// A new dimensioner's system details screen, as the navigation starts the DIM item: the registry's scale
        /// indicator added from the device popup (its asset number A-77, no approval number), the screen left with Next,
        /// the certificate read back as a resume reads it and the screen restored and left again: the device keeps its
        /// asset number (it was shown and kept as the approval number, and filed without either).
        /// </summary>
        [Fact]
        public void A_dimensioner_s_additional_registry_device_keeps_its_asset_number_through_the_system_details_screen()
        {
            _ = XrScResumeTests.Wpf.Value;
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            typeof(NorreRo.Core.Common.LanguageInstance).GetProperty("Current").SetValue(null, new WpfNames.English());
            ModuleHost.Container.Install(new CertificateInstaller());
            var certificate = new DimensioningCertificate(ModuleHost.Container.Resolve<IArmService>(), ModuleHost.Container.Resolve<ITechnicianInfo>());
            certificate.Code = certificate.StartCode = "DIM";
            var device = DimensioningCertificateTests.Dimensioner();
            (device.Id, device.SerialNumber) = (91, "DIM-91");
            certificate.LoadDsmDevice(device, true);
            var navigation = Navigation(ModuleHost.Item("DIM"), certificate);
            navigation.StartCertificate();
            var system = Current<SystemDetailsViewModel>(navigation);
            // As the popup's choice is added (its device row made into the system's device).
            system.AdditionalDevices.Add(AdditionalDeviceViewModel.CreateTechnicianDashboardDevice(system,
                AdditionalDevice.CreateNewDevice(77, "SC-77", "Acme", "IND-5", "A-77", AdditionalDeviceType.ScaleIndicator)));
            Next(navigation);
            Assert.Equal("A-77", certificate.Device.AdditionalDevices.Single().AssetNumber);

            var resumed = ModuleHost.Reloaded<DimensioningCertificate>(certificate, typeof(DimensioningCertificateFactory));
            resumed.IsResumed = true;
            resumed.LoadDsmDevice(device, false);
            var screen = XrScResumeTests.Screen<SystemDetailsViewModel, DimensioningCertificate>(resumed);
            screen.Restore(resumed.Screens.First().Option);
            XrScResumeTests.Save(screen);
            Assert.Equal(("A-77", 77L), (resumed.Device.AdditionalDevices.Single().AssetNumber, resumed.Device.AdditionalDevices.Single().DeviceId));
        }

        /// <summary>
        /// A dimensioner listed on the device popup (the popup's WPF sizing left out; its own texts hold its type column's
        /// header) shows the configuration the registry holds for it and its type as the popup's type translations give it,
        /// and the type filter finds it.
        /// </summary>
        [Fact]
        public void A_dimensioner_listed_on_the_device_popup_shows_its_configuration_and_translated_type()
        {
            var popup = (DeviceSelectionPopupViewModel)RuntimeHelpers.GetUninitializedObject(typeof(DeviceSelectionPopupViewModel));
            popup.Translations = new PRIRONOR.Certificates.Common.Utils.TranslationDictionary { ["InstrumentType"] = "Type" };
            typeof(DeviceSelectionPopupViewModel).GetProperty(nameof(popup.TypeTranslations))
                .SetValue(popup, new PRIRONOR.Certificates.Common.Utils.TranslationDictionary { ["Static"] = "Statisch" });
            var device = DimensioningCertificateTests.Dimensioner();
            var listed = DeviceViewModel.CreateDimensionerDeviceViewModel(popup, device,
                DimensioningConfiguration.CreateConfiguration(device.DimensioningConfiguration));

            Assert.Equal(("Static", "cm", "Statisch"), (listed.InstrumentType, listed.UnitOfMeasure, listed.InstrumentTypeTranslation));
            Assert.True(listed.MatchesFilter(new DeviceFilterViewModel { InstrumentType = "Stat" }));
        }
    }
}
