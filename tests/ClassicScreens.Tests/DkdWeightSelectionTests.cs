using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using NorreRo.Dkd.Models;
using NorreRo.Dkd.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using Xunit;
using FlvEquipmentViewModel = NorreRo.FLV.ViewModels.EquipmentViewModel;
using FlvWeightSetViewModel = NorreRo.FLV.ViewModels.WeightSetViewModel;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// A Dkd test screen's suggested weights for a typed test load, walked as the navigation shows the screens: a
    /// registry set of 2 kg + 500 g + 20 g (nominals and conventional masses in grams, as the registry holds them) and a
    /// 2.5 kg load on a kilogram balance suggest the 2 kg and 500 g pieces, and the reference mass is 2.5 kg; entering
    /// the screen again after another set is chosen suggests that set's pieces. The load was passed to 063's weight
    /// selection in kg, which reads grams, so no piece fitted a 2.5 g load.
    /// </summary>
    [Collection("Dkd")]
    public class DkdWeightSelectionTests
    {
        [Fact]
        public void A_typed_test_load_suggests_the_registry_weights_that_make_it_up()
        {
            _ = XrScResumeTests.Wpf.Value;
            Suggest();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Suggest()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var item = ModuleHost.Item("DK");
            var certificate = DkdCertificateTests.NewCertificate();
            (certificate.CertificateId, certificate.DocumentTypeCode) = ("TECH-012-DK", DkdCertificate.NormalDocumentTypeCode);
            certificate.SelectedWeights = Set("W-F1");
            var (navigation, entities) = DkdSingleCalibrationTests.Navigation(item, certificate);
            var device = (DeviceViewModel)entities[item.Screens.Items.Single(x => x.Name == "Device")];
            device.StartingTemperature = 20;
            XrScResumeTests.Save(device);
            var shown = ClvNavigationTests.Walk(navigation, System.Array.FindIndex(item.Screens.Items, x => x.Name == "Equipment") + 1, item.Screens.Items.Length);
            var screen = (RepeatabilityViewModel)entities[shown.First(x => x.Name == "Repeatability")];
            screen.InitializeViewModel();

            var test = (NorreRo.Dkd.ViewModels.Tests.RepeatabilityTestViewModel)screen.CurrentTest;
            test.TestLoad = 2.5;

            Assert.Equal(new[] { 2000d, 500d }, test.DefaultWeightsForTestLoad.WeightsSelectedForTest.Select(x => x.Nominal));
            Assert.Equal(2.5, test.Cmv, 9);

            // Another set chosen on the equipment screen: entering the test screen again suggests its pieces.
            certificate.SelectedWeights = Set("W-F2");
            test.RefreshWeights();
            Assert.Equal(new[] { ("W-F2", 2000d), ("W-F2", 500d) }, test.DefaultWeightsForTestLoad.WeightsSelectedForTest.Select(x => (x.EquipmentNumber, x.Nominal)));
        }

        internal static List<WeightEquipment> Set(string number) => new List<WeightEquipment> { new WeightEquipment
        {
            EquipmentNumber = number, Class = "F1", WeightSetType = "OIML", WeightSystem = "Metric", IsPrimary = true,
            Details = new[] { (2000, "kg"), (500, "g"), (20, "g") }.Select((x, i) => new WeightEquipment.Detail(x.Item1)
                { Order = i + 1, NominalUom = x.Item2, Conventional = x.Item1 }).ToList(),
        } };
    }

    /// <summary>
    /// FLV's equipment screen, as a technician ticks a registry set of
    /// 2 kg + 500 g + 20 g (in grams, as the registry holds them) for a 15 kg scale: 2.52 kg of weights are not enough
    /// for its capacity. The set's sum was read in kg, so 2520 "kg" covered the scale.
    /// </summary>
    [Collection("FLV")]
    public class FlvWeightSelectionTests
    {
        [Fact]
        public void Weights_short_of_the_capacity_are_not_enough()
        {
            _ = XrScResumeTests.Wpf.Value;
            var certificate = ModuleHost.Certificate<PRIRONOR.Certificates.FLV.Models.IFLVCertificate>(new NorreRo.FLV.Installers.CertificateInstaller());
            certificate.Code = certificate.StartCode = "FLV";
            certificate.LoadDsmDevice(ModuleHost.Device(15, 0.01m), true);
            // Its constructor and list need WPF: built as far as the ticked sets' check reads them.
            var screen = XrScResumeTests.Screen<FlvEquipmentViewModel, PRIRONOR.Certificates.FLV.Models.IFLVCertificate>(certificate);
            typeof(FlvEquipmentViewModel).GetField("<AvailableWeights>k__BackingField", XrScResumeTests.Members).SetValue(screen,
                new System.Collections.ObjectModel.ObservableCollection<FlvWeightSetViewModel> { new FlvWeightSetViewModel(DkdWeightSelectionTests.Set("W-F1").Single(), screen) { UseWeight = true } });

            Assert.False(screen.EnoughWeightSelected);
        }
    }
}
