using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using NorreRo.Barcode.Model;
using NorreRo.Barcode.ViewModel.EquipmentSelection;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using Classic.Tests;
using Xunit;

namespace Models.Tests
{
    public class BarcodeResumeTests
    {
        /// <summary>
        /// A test box entered by hand on the equipment screen (height 20, width 30, length 40 cm) and
        /// saved as Next saves it is read back, as a resume reads the certificate, with its sizes
        /// where they were entered.
        /// </summary>
        [Fact]
        public void A_box_entered_by_hand_is_saved_and_read_back_with_its_sizes()
        {
            var item = ClassicHost.Item("BARCODE");
            var certificate = ClassicHost.Certificate<BarcodeCertificate>(item);
            certificate.Code = item.Code;
            certificate.RegisterStartCode("BARCODE", false);
            certificate.LoadDsmDevice(new Device
            {
                Id = 9, SerialNumber = "BC-9", ModelName = "BCR", ModelType = "Vision",
                Customer = new Customer { Id = 3, LocationNumber = "L-3", Name = "Depot" },
            }, true);
            // The screen as its factory hands it over (its constructor needs WPF), its lists as built.
            var screen = (TestEquipmentSelectionViewModel)RuntimeHelpers.GetUninitializedObject(typeof(TestEquipmentSelectionViewModel));
            typeof(MiraCalBaseViewModel<BarcodeCertificate>).GetProperty("CurrentCertificate").SetValue(screen, certificate);
            screen.EquipmentItemViewModels = new ObservableCollection<EquipmentItemViewModel>();
            var box = EquipmentItemViewModel.CreateNewEquipmentItemViewModel(screen);
            screen.NewEquipmentItemViewModels = new ObservableCollection<EquipmentItemViewModel> { box };
            box.NewHeight = 20;
            box.NewWidth = 30;
            box.NewLength = 40;
            box.NewUnitOfMeasure = new EnumListItem<LengthUnit>(LengthUnit.CentyMeter, "cm");
            typeof(EquipmentItemViewModel).GetField("isSelected", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(box, true);

            typeof(TestEquipmentSelectionViewModel).GetMethod("Save", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, null);

            var saved = ClassicHost.Reloaded<BarcodeCertificate>(certificate).Equipment.Single();
            Assert.True(saved.IsCustom);
            Assert.Equal(LengthUnit.CentyMeter, saved.UnitOfMeasure);
            Assert.Equal((20d, 30d, 40d), (saved.NominalDimension.Height, saved.NominalDimension.Width, saved.NominalDimension.Length));
        }
    }
}
