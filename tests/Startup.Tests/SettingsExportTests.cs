using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using Castle.Facilities.TypedFactory;
using Castle.Windsor;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.ArmService;
using WeightEquipment = PRIRONOR.Certificates.Common.Models.WeightEquipment;
using PRIRONOR.Certificates.Common.Utils;
using Xunit;
using ModelEquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;

namespace Startup.Tests
{
    public class SettingsExportTests
    {
        /// <summary> An entry as the equipment list loads it (its constructor's base needs the WPF runtime). </summary>
        private static T Held<T>(EquipmentViewModel list, ModelEquipmentType type, string number) where T : BaseEquipmentViewModel
        {
            var entry = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            void Set(string property, object value) =>
                typeof(BaseEquipmentViewModel).GetField($"<{property}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(entry, value);
            Set(nameof(BaseEquipmentViewModel.ParentViewModel), list);
            Set(nameof(BaseEquipmentViewModel.ServiceEquipmentType), new EquipmentType { Id = (long)type, Name = type.GetStringValue() });
            Set(nameof(BaseEquipmentViewModel.EditingAllowed), true);
            entry.EquipmentNumber = number;
            list.Items.Add(entry);
            return entry;
        }

        /// <summary>
        /// A technician holding six entries, two of them weight sets, opens Export: the weight set list offers both sets
        /// (it offered none: it took only types that no held equipment has), and the file written from them, read as
        /// Import reads it, gives the two weight sets back.
        /// </summary>
        [Fact]
        public void The_export_offers_the_weight_sets_held_and_its_file_gives_them_back()
        {
            var held = new EquipmentViewModel((SettingsViewModel)RuntimeHelpers.GetUninitializedObject(typeof(SettingsViewModel)));
            foreach (var number in new[] { "WS-1", "WS-2" })
            {
                var set = Held<WeightSetViewModel>(held, ModelEquipmentType.WeightSet, number);
                (set.Class, set.WeightSystem, set.WeightSetType) = ("F1", "Metric", "OIML");
                typeof(WeightSetViewModel).GetProperty(nameof(WeightSetViewModel.Details)).SetValue(set, new ObservableCollection<WeightSetDetailViewModel>());
                Held<BalanceEquipmentViewModel>(held, ModelEquipmentType.Balance, "BAL-" + number);
                Held<DimensioningTestBoxViewModel>(held, ModelEquipmentType.DimensioningTestBox, "DIM-" + number);
            }

            var popup = RuntimeHelpers.GetUninitializedObject(typeof(EquipmentExportSelectionPopupViewModel));
            var offered = ((IEnumerable<BaseEquipmentViewModel>)popup.GetType().GetMethod("WeightSetsToExport", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(popup, new object[] { held.GetEquipmentToExport() })).ToList();
            Assert.Equal(new[] { "WS-1", "WS-2" }, offered.Select(x => x.EquipmentNumber));

            // Written as ExportSelection writes the ticked entries (its save dialog is WPF's), read as ImportEquipment reads it.
            var container = new WindsorContainer().AddFacility<TypedFactoryFacility>().Install(new PRIRONOR.Certificates.Common.Windsor.Installers.WindsorInstaller());
            var file = Path.Combine(Directory.CreateTempSubdirectory("settings-export").FullName, "export.xml");
            using (var serializer = container.Resolve<ISerializerFactory>().CreateSerializerFor<ImportExport>())
            using (var writer = XmlWriter.Create(file))
                serializer.Serialize(writer, new ImportExport { Equipment = offered.Select(x => new EquipmentImportExport(x.GetSaveableEntity())).ToList() });
            using (var serializer = container.Resolve<ISerializerFactory>().CreateSerializerFor<ImportExport>())
            using (var reader = File.OpenText(file))
            {
                var imported = serializer.Deserialize(reader).Equipment.Select(x => x.Equipment).ToList();
                Assert.All(imported, x => Assert.Equal((long)ModelEquipmentType.WeightSet, x.EquipmentType.Id));
                Assert.Equal(new[] { "WS-1 F1", "WS-2 F1" }, imported.Select(x => x.EquipmentNumber + " " + new WeightEquipment(x).Class));
            }
        }
    }
}
