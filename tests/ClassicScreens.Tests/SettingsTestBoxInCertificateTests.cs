using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using NorreRo.Dimensioning.Installers;
using NorreRo.Dimensioning.ViewModel.EquipmentSelection;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Test;
using Xunit;
using Dimension = PRIRONOR.Certificates.Common.ArmService.Dimension;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// A technician edits a dimensioning test box in the settings and saves it into the registry stand-in; a new Dimensioning
    /// certificate's equipment screen then offers it, and the certificate files it and reads it in the dimensioner's unit.
    /// The settings list is loaded and saved through its own code (its base's messages given, as the settings window gives
    /// them); the equipment screen is built without its constructor (its list view is WPF's), its rows as its load builds them.
    /// </summary>
    public class SettingsTestBoxInCertificateTests
    {
        /// <summary>
        /// The registry's box (300 × 200 × 100 mm nominal) is certified in the settings with its measured 300.2 × 200.4 ×
        /// 100.5 mm and saved. On a dimensioner reading in cm, the equipment screen offers it (a favourite, so ticked); the
        /// technician's filter then matches no box, so the screen lists its placeholder row, and Next files the box and
        /// keeps it a favourite by its id (the favourites were stored for every row, the placeholder's missing equipment
        /// too, so Next threw); the accuracy points start from the measured box in cm.
        /// </summary>
        private static Equipment Box(string number) => new Equipment { EquipmentType = new EquipmentType { Id = 20, Name = "Dimensioning Test Box" },
            EquipmentNumber = number, UnitOfMeasure = "mm", NominalDimension = new Dimension { Heigth = 100, Width = 200, Length = 300 } };

        [Fact]
        public void A_box_certified_in_the_settings_is_filed_by_the_dimensioner_and_read_in_its_unit()
        {
            _ = XrScResumeTests.Wpf.Value;
            var registry = ModuleHost.Container.Resolve<IArmService>();
            registry.SaveEquipment(new[] { new Equipment { Id = 7, EquipmentType = new EquipmentType { Id = 20, Name = "Dimensioning Test Box" },
                EquipmentNumber = "BOX-7", UnitOfMeasure = "mm", IsFavorite = true, NominalDimension = new Dimension { Heigth = 100, Width = 200, Length = 300 } },
                // Two boxes imported in the settings, filed without an id (the screen keys favourites by id: filed 0 both, Next threw).
                Box("BOX-8"), Box("BOX-9") });
            var settings = (SettingsViewModel)RuntimeHelpers.GetUninitializedObject(typeof(SettingsViewModel));
            settings.Translations = new TranslationDictionary();
            foreach (var field in new[] { "localMessages", "messages" })
                typeof(BaseValidatingViewModel).GetField(field, XrScResumeTests.Members).SetValue(settings, new ObservableCollection<Message>());
            var list = new EquipmentViewModel(settings);
            list.Initialize();
            var box = list.DimensioningBoxEquipment.Single(b => b.EquipmentNumber == "BOX-7");
            (box.IsCertified, box.CertificateNumber, box.ActualDimension.Height, box.ActualDimension.Width, box.ActualDimension.Length) = (true, "C-7", 100.5, 200.4, 300.2);
            list.Save();

            var certificate = ModuleHost.Certificate<DimensioningCertificate>(new CertificateInstaller());
            certificate.Code = certificate.StartCode = "DIM";
            certificate.LoadDsmDevice(DimensioningCertificateTests.Dimensioner(), true);
            certificate.TestConfiguration.DimensionalAccuracyTestCount = 1;
            certificate.TestConfiguration.ConfigurationFinished = true;
            var screen = XrScResumeTests.Screen<TestEquipmentSelectionViewModel, DimensioningCertificate>(certificate);
            screen.EquipmentItemViewModels = new ObservableCollection<EquipmentItemViewModel>((IEnumerable<EquipmentItemViewModel>)typeof(TestEquipmentSelectionViewModel)
                .GetMethod("InitializeEquipmentList", XrScResumeTests.Members).Invoke(screen, new object[] { certificate.Equipment }));
            (screen.Filter, screen.SaveForNextCertificate, screen.NavigationDirection) = (new EquipmentFilterViewModel(), true, NavigationDirection.Next);
            // As the filter's change handler lists its placeholder when no box matches.
            screen.EquipmentItemViewModels.Add(EquipmentItemViewModel.CreateMockUp());
            XrScResumeTests.Save(screen);

            Assert.Equal((7L, true), (certificate.Equipment.Single().Id.Value, registry.GetAllEquipment().Single(e => e.Id == 7).IsFavorite));
            var point = certificate.TestProcedures.DimensionalAccuracyTests.Single().TestPoints[0];
            var reading = (DimensionReading)point.AsFoundReading;
            double Read(ReadingStatus axis) => Math.Round(((Reading)axis).ReadingValue.Actual.Value, 6);
            Assert.Equal(("cm", 30.02, 20.04, 10.05), (point.UnitOfMeasure, Read(reading.Length), Read(reading.Width), Read(reading.Height)));
        }
    }
}
