using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using CommonServiceLocator;
using NorreRo.Core.ViewModels;
using NorreRo.Core.ViewModels.TemperatureCalibrationKit;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;
using ArmEquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;
using EquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;

namespace Startup.Tests
{
    /// <summary>
    /// The settings screen's equipment list saved through its own save path into the registry stand-in's equipment
    /// file, the records the next load reads. The entries are built without their constructors (their validation
    /// needs the WPF runtime), holding what the load gives them.
    /// The registry is reached through the common service locator, which the program's start tests also set, so this
    /// runs apart from them.
    /// </summary>
    [CollectionDefinition(nameof(SettingsRoundTripTests), DisableParallelization = true)]
    [Collection(nameof(SettingsRoundTripTests))]
    public class SettingsRoundTripTests
    {
        private const BindingFlags Instance = BindingFlags.Instance | BindingFlags.NonPublic;

        internal sealed class Registry : ServiceLocatorImplBase
        {
            public readonly ArmServiceStandIn Arm = new ArmServiceStandIn(new DataFolder(Directory.CreateTempSubdirectory("settings").FullName));
            protected override object DoGetInstance(Type serviceType, string key) => serviceType == typeof(IArmService) ? Arm : throw new ActivationException(serviceType.Name);
            protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => new[] { DoGetInstance(serviceType, null) };
        }

        private static Equipment Record(EquipmentType type, long id, string number, short sortOrder) => new Equipment
        {
            Id = id, EquipmentType = new ArmEquipmentType { Id = (long)type, Name = type.GetStringValue() }, EquipmentNumber = number,
            CertificateNumber = "C-" + number, SortOrder = sortOrder, IsPrimary = true, IsFavorite = true, EditingLocked = true, CalibrationLab = "Lab 4",
        };

        /// <summary> An entry as the list's load leaves it: its list, its record and the record's fields. </summary>
        private static T Loaded<T>(EquipmentViewModel list, Equipment record) where T : BaseEquipmentViewModel
        {
            var entry = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            typeof(BaseEquipmentViewModel).GetField("<ParentViewModel>k__BackingField", Instance).SetValue(entry, list);
            typeof(BaseEquipmentViewModel).GetField("<DataObject>k__BackingField", Instance).SetValue(entry, record);
            typeof(BaseEquipmentViewModel).GetField("<ServiceEquipmentType>k__BackingField", Instance).SetValue(entry, record.EquipmentType);
            typeof(BaseEquipmentViewModel).GetField("<EditingAllowed>k__BackingField", Instance).SetValue(entry, !record.EditingLocked);
            (entry.EquipmentNumber, entry.CertificateNumber, entry.IsPrimary, entry.CalibrationLab) = (record.EquipmentNumber, record.CertificateNumber, record.IsPrimary, record.CalibrationLab);
            list.Items.Add(entry);
            return entry;
        }

        private static TemperatureCalibrationKitViewModel Thermometer(EquipmentViewModel list, Equipment record)
        {
            var entry = Loaded<TemperatureCalibrationKitViewModel>(list, record);
            typeof(TemperatureCalibrationKitViewModel).GetField("_equipment", Instance).SetValue(entry, new ThermometerEquipment(record));
            entry.Details = new ObservableCollection<TemperatureCalibrationKitDetail> { TemperatureCalibrationKitDetail.InitializeDefaultDetail(entry, 100) };
            entry.SortOrder = record.SortOrder;
            return entry;
        }

        /// <summary>
        /// A technician moves the second of two reference thermometers (kept in the registry's order) to the top and saves:
        /// the next load, which sorts by the records' sort order, shows them as moved (the save wrote each entry's loaded
        /// sort order, and its place only into a field the record does not have, so the move was lost). A dimensioning test
        /// box saved beside them keeps its record's id, primary, favourite and lock marks and lab (its save made a new record
        /// of the box's own fields: id 0, so its number opened editable and the Dimensioning and Barcode equipment screens'
        /// favourites, kept by id, missed it).
        /// </summary>
        [Fact]
        public void A_saved_equipment_list_is_read_back_in_its_order_with_each_records_fields()
        {
            var registry = new Registry();
            ServiceLocator.SetLocatorProvider(() => registry);
            var settings = (SettingsViewModel)RuntimeHelpers.GetUninitializedObject(typeof(SettingsViewModel));
            settings.Translations = new TranslationDictionary();
            var list = new EquipmentViewModel(settings);
            Thermometer(list, Record(EquipmentType.TemperatureCalibrationKit, 1, "T-1", 1));
            var second = Thermometer(list, Record(EquipmentType.TemperatureCalibrationKit, 2, "T-2", 2));
            var box = Loaded<DimensioningTestBoxViewModel>(list, Record(EquipmentType.DimensioningTestBox, 3, "BOX-3", 3));
            (box.UnitOfMeasure, box.NominalDimension, box.ActualDimension) = ("mm", new DimensionViewModel(box, true), new DimensionViewModel(box, false));

            second.MoveUpCommand.Execute(null);
            list.Save();

            var read = registry.Arm.GetAllEquipment().OrderBy(x => x.SortOrder ?? 0).ToList();
            Assert.Equal(new[] { "T-2", "T-1", "BOX-3" }, read.Select(x => x.EquipmentNumber));
            var boxRead = read.Single(x => x.EquipmentNumber == "BOX-3");
            Assert.Equal((3L, true, true, true, "Lab 4"), (boxRead.Id, boxRead.IsPrimary, boxRead.IsFavorite, boxRead.EditingLocked, boxRead.CalibrationLab));
        }
    }
}
