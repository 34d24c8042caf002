using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using Castle.MicroKernel.Registration;
using NorreRo.Barcode.Installers;
using NorreRo.Barcode.Model;
using NorreRo.Barcode.ViewModel;
using NorreRo.Barcode.ViewModel.BarcodeReaderDetails;
using NorreRo.Barcode.ViewModel.BarcodeSystemDetails;
using NorreRo.Barcode.ViewModel.EquipmentSelection;
using NorreRo.Barcode.ViewModel.Final;
using NorreRo.Barcode.ViewModel.ReadingMerging;
using NorreRo.Barcode.ViewModel.ServiceRecommendations;
using NorreRo.Barcode.ViewModel.SystemConditionReport;
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// Barcode as a new user runs it: CertificateNavigation (as its constructor leaves it; the constructor first hands the
    /// window the item's WPF view map) builds the item's screens with their own constructors and moves from one to the
    /// next, each screen saved as its Next saves it; the final screen's save and close files the certificate in the queue.
    /// </summary>
    public class BarcodeNavigationTests
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic;

        [Fact]
        public void A_new_barcode_inspection_runs_from_its_item_to_a_completed_queue_entry() =>
            Inspect(Start);

        /// <summary> A reader of a listed barcode type needs no custom type. </summary>
        [Fact]
        public void A_reader_of_a_listed_barcode_type_needs_no_custom_type()
        {
            _ = XrScResumeTests.Wpf.Value;
            var reader = BarcodeReaderViewModel.CreateEmptyBarcodeReader(null, 65);
            (reader.Manufacturer, reader.Model, reader.SerialNumber) = ("Acme", "C5", "R-1");
            reader.BarcodeType = reader.BarcodeTypesCollection.First();
            reader.Position = reader.PositionsCollection.First();
            reader.BarcodePositionsDictionary[BarcodePosition.Top] = true;

            reader.Validate();

            Assert.True(reader.IsValid, string.Join(", ", reader.Messages.Select(x => x.Key)));
        }

        /// <summary> A certificate as the navigation starts a new one, in a container of its own (a new process). </summary>
        internal static BarcodeCertificate Start()
        {
            var container = new Castle.Windsor.WindsorContainer();
            ModuleHost.Container.AddChildContainer(container);
            container.Install(new CertificateInstaller());
            return container.Resolve<BarcodeCertificate>();
        }

        /// <summary> An inspection of a tunnel (a registry device) walked to its completed queue entry. </summary>
        internal static void Inspect(Func<BarcodeCertificate> start, int deviceId = 11)
        {
            _ = XrScResumeTests.Wpf.Value;
            typeof(NorreRo.Core.Common.LanguageInstance).GetProperty("Current").SetValue(null, new WpfNames.English());
            // The signed-in technician (the certificate id and counter), as the local utilities server gives them.
            if (!ModuleHost.Container.Kernel.HasComponent("BarcodeUtilities"))
                ModuleHost.Container.Register(Component.For<PRIRONOR.Certificates.Common.UtilitiesService.IUtilitiesService>()
                    .Instance(new UtilitiesServiceStandIn(new DataFolder(Directory.CreateTempSubdirectory("barcode").FullName))).Named("BarcodeUtilities").IsDefault());
            var item = ModuleHost.Item("BARCODE");
            var certificate = start();
            // The technician's name the certificate id starts with (another test's machine answers every text with a folder).
            typeof(BarcodeCertificate).GetField("utilities", Members).SetValue(certificate,
                new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDsmUtilitiesWrapper>(new ModuleHost.Technician()));
            certificate.Name = item.Name;
            certificate.Code = item.Code;
            certificate.StartCode = "BARCODE";
            certificate.RegisterStartCode("BARCODE", false);
            certificate.LoadDsmDevice(new Device
            {
                Id = deviceId, SerialNumber = "BC-11", ModelName = "Tunnel", ModelType = "Vision",
                Customer = new Customer { Id = 3, LocationNumber = "L-3", Name = "Depot" },
            }, true);
            var navigation = Navigation(item, certificate);

            navigation.StartCertificate();

            var system = Current<BarcodeSystemDetailsViewModel>(navigation);
            Assert.Equal(new[] { "m/min", "m/s", "ft/min" }, system.SpeedUnitOfMeasureCollection);
            system.BeltSpeed = 30.5;
            system.SelectedBeltSpeedUnitOfMeasure = "m/min";
            system.CustomApplicationSoftware = "Sorter";
            system.CustomBarcodeSample = "Code 128";
            system.SelectedResolution = system.BarcodeResolutionsCollection.First();
            system.Location = "Hall 2";
            Next(navigation);

            var readerDetails = Current<BarcodeReaderDetailsViewModel>(navigation);
            // A tunnel's next inspection shows its stored readers.
            foreach (var (serial, position, reads) in new[] { ("R-1", Position.Top, BarcodePosition.Top), ("R-2", Position.Left, BarcodePosition.Front) }.Skip(readerDetails.Readers.Count))
            {
                readerDetails.AddReaderCommand.Execute(null);
                var reader = readerDetails.Readers.Last();
                (reader.Manufacturer, reader.Model, reader.SerialNumber) = ("Acme", "C5", serial);
                reader.BarcodeType = reader.BarcodeTypesCollection.First();
                reader.CustomBarcodeType = "Camera";
                reader.Position = reader.PositionsCollection.Single(x => x.Value == position);
                reader.BarcodePositionsDictionary[reads] = true;
                reader.Validate();
            }
            // The box list's collection view is WPF's (PresentationFramework), which does not load here: the screen is
            // entered, and a box entered by hand, as the equipment test does.
            Next(navigation, wpfView: true);
            var equipment = Current<TestEquipmentSelectionViewModel>(navigation);
            equipment.EquipmentItemViewModels = new ObservableCollection<EquipmentItemViewModel>();
            var box = EquipmentItemViewModel.CreateNewEquipmentItemViewModel(equipment);
            equipment.NewEquipmentItemViewModels = new ObservableCollection<EquipmentItemViewModel> { box };
            (box.NewHeight, box.NewWidth, box.NewLength) = (20, 30, 40);
            box.NewUnitOfMeasure = new EnumListItem<LengthUnit>(LengthUnit.CentyMeter, "cm");
            typeof(EquipmentItemViewModel).GetField("isSelected", Members).SetValue(box, true);
            Next(navigation);

            var conditions = Current<BarcodeInitializeTestContainerViewModel>(navigation).GetTests().Cast<SystemConditionViewModel>().ToList();
            Assert.Equal(new[] { "A", "B" }, conditions.Select(x => x.BarcodeNumber));
            foreach (var (condition, rating) in conditions.Zip(new[] { GoodAcceptablePoorNaOption.Good, GoodAcceptablePoorNaOption.Poor }))
            {
                condition.BarcodeReadersDevice = condition.BarcodeReadersCables = condition.BarcodeReadersWindowGlass = GoodAcceptablePoorNaOption.Good;
                condition.BarcodeReadersMirror = condition.BarcodeReadersSupportStructure = GoodAcceptablePoorNaOption.Na;
                condition.BarcodeReadersCameraLighting = rating;
                condition.IsFocusValid = true;
                condition.Validate();
            }

            // The reading merging test lists its readings in a WPF grouped view: its rows are built by its own code.
            Next(navigation, wpfView: true);
            var testProcedure = certificate.TestProcedures.ReadingMergingTestsInfo.ReadingMergingTests.Single();
            var tests = Current<BarcodeTestContainerViewModel>(navigation);
            var merging = (ReadingMergingViewModel)RuntimeHelpers.GetUninitializedObject(typeof(ReadingMergingViewModel));
            typeof(BaseTestViewModel<BarcodeCertificate>).GetField("_baseViewModel", Members).SetValue(merging, tests);
            typeof(BaseReadingBasedTestProcedureViewModel<BarcodePosition>).GetProperty(nameof(merging.TestProcedure)).SetValue(merging, testProcedure);
            merging.Readings = new ObservableCollection<BaseTestReadingItemViewModel>(
                ((IEnumerable<ReadingMergingReadingViewModel>)merging.GetType().GetMethod("InitializeReadings", Members).Invoke(merging, new object[] { testProcedure })).ToList());
            foreach (var reader in merging.Readings.Cast<ReadingMergingReadingViewModel>().SelectMany(x => x.ReadersInfo).Where(x => x.Available))
                reader.SelectedResult = reader.Position == Position.Left ? new EnumListItem<PassAdjustedFailNaOption>(PassAdjustedFailNaOption.PassAdjusted, "")
                    : new EnumListItem<PassAdjustedFailNaOption>(PassAdjustedFailNaOption.PassPass, "");
            var recommendations = ServiceRecommendationsViewModel.InitializeServiceRecommendationsViewModel(tests, certificate.TestProcedures.ServiceRecommendations);
            recommendations.BarcodeReader = recommendations.Cables = recommendations.Camera = GoodRepairReplaceNaOption.Good;
            recommendations.Lighting = GoodRepairReplaceNaOption.Repair;
            recommendations.IncreasePmVisitsFrequency = recommendations.PerformSoftwareUpdate = recommendations.PerformComprehensivePm = YesNoNaOption.No;
            recommendations.PerformSystemCalibration = recommendations.PerformBackup = YesNoNaOption.Yes;
            recommendations.IsFocusValid = true;
            tests.GetTests().Add(merging);
            tests.AddTest(recommendations);
            Next(navigation);

            var final = Current<FinalViewModel>(navigation);
            final.Remarks = "Lighting of reader B to be repaired";
            typeof(MiraCalBaseViewModel).GetProperty("Navigation", Members).SetValue(final, navigation);
            final.Validate();
            final.SaveAndClose(null);

            var arm = ModuleHost.Container.Resolve<IArmService>();
            var queued = Enumerable.Range(1, 50).Select(arm.GetServiceDocumentQueue).First(x => x?.DocumentId == certificate.CertificateId);
            Assert.Equal("Completed", queued.Status);
            var document = new XmlDocument();
            document.Load(queued.FilePath);
            var saved = (BarcodeCertificate)ModuleHost.Container.Resolve<ICertificateFactory>().Deserialize(document, typeof(BarcodeCertificate));
            Assert.True(saved.Complete);
            Assert.Equal((30.5, "m/min"), (saved.Device.BeltSpeed, saved.Device.BeltSpeedUnitOfMeasure));
            Assert.Equal(new[] { "R-1", "R-2" }, saved.Device.Readers.Select(x => x.SerialNumber));
            Assert.Equal(GoodAcceptablePoorNaOption.Poor, saved.TestProcedures.OveralSystemCondition.BarcodeReadersCameraLighting);
            Assert.Equal(PassAdjustedFailNaOption.PassAdjusted, saved.TestProcedures.OverallTestStatus);
            Assert.Equal(GoodRepairReplaceNaOption.Repair, saved.TestProcedures.ServiceRecommendations.LightingStatus);
        }

        /// <summary> The navigation the program builds for a certificate item and its certificate. </summary>
        internal static CertificateNavigation Navigation(CertificateItem item, object certificate)
        {
            var navigation = (CertificateNavigation)RuntimeHelpers.GetUninitializedObject(typeof(CertificateNavigation));
            Set(navigation, "_cert", item);
            Set(navigation, "_certificate", certificate);
            Set(navigation, "_screenEntities", new Dictionary<NorreRo.Core.Screen, MiraCalBaseViewModel>());
            Set(navigation, "_assemblies", new Dictionary<string, Assembly>());
            var screens = typeof(CertificateNavigation).GetProperty("Screens", Members);
            screens.SetValue(navigation, Activator.CreateInstance(screens.PropertyType));
            typeof(CertificateNavigation).GetProperty("UpdateCurrentContext", Members).SetValue(navigation, (Action<MiraCalBaseViewModel>)(_ => { }));
            return navigation;
        }

        internal static T Current<T>(CertificateNavigation navigation)
        {
            var node = typeof(CertificateNavigation).GetField("_currentScreen", Members).GetValue(navigation);
            var screen = node.GetType().GetProperty("Value").GetValue(node);
            return (T)screen.GetType().GetProperty("Entity").GetValue(screen);
        }

        /// <summary> The screen's Next after its focus is cleared (a WPF call): checked, saved, logged, the next screen entered. </summary>
        internal static void Next(CertificateNavigation navigation, bool wpfView = false)
        {
            var screen = Current<MiraCalBaseViewModel>(navigation);
            screen.NavigationDirection = NavigationDirection.Next;
            screen.ValuesChanged = (bool)screen.GetType().GetMethod("HaveChangesBeenMade", Members, Type.EmptyTypes).Invoke(screen, null);
            screen.Validate();
            Assert.True(screen.IsValid, screen.GetType().Name + ": " + string.Join(", ", screen.Messages.Select(x => x.Key)));
            XrScResumeTests.Save(screen);
            navigation.SaveCurrentScreen(screen.ScreenValue);
            if (wpfView)
                Assert.Throws<FileNotFoundException>(navigation.MoveNext);
            else
                navigation.MoveNext();
        }

        internal static void Set(CertificateNavigation navigation, string field, object value) =>
            typeof(CertificateNavigation).GetField(field, Members).SetValue(navigation, value);
    }
}
