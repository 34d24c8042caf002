using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using NorreRo.Core.ViewModels;
using NorreRo.Core.ViewModels.CertificateSettings;
using NorreRo.Core.ViewModels.TemperatureCalibrationKit;
using Xunit;

namespace Startup.Tests
{
    /// <summary>
    /// The settings verb's screen as 046's view map shows it. WPF does not run here, so the screen's
    /// bindings are followed by name from the settings view model, as WPF would follow them.
    /// </summary>
    public class SettingsWalkTests
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly string Core = Path.Combine(Root(new DirectoryInfo(AppContext.BaseDirectory)), "046_NorreRoCore");

        internal static string Root(DirectoryInfo dir) => File.Exists(Path.Combine(dir.FullName, "NorreRo.slnx")) ? dir.FullName : Root(dir.Parent);

        /// <summary> The view the map gives a view model: the template whose DataType names it. </summary>
        internal static XDocument ViewOf(Type viewModel)
        {
            var template = XDocument.Load(Path.Combine(Core, "ViewMap.xaml")).Root.Elements()
                .Single(t => ((string)t.Attribute("DataType")).EndsWith(":" + viewModel.Name + "}"));
            var name = template.Elements().Single().Name.LocalName;
            return XDocument.Load(Directory.GetFiles(Path.Combine(Core, "src", "Views"), name + ".xaml", SearchOption.AllDirectories).Single());
        }

        private static IEnumerable<(string Attribute, string Path)> Bindings(XContainer view) =>
            view.Descendants().Attributes().Select(a => (a.Name.LocalName, Match: Regex.Match(a.Value, @"^\{Binding (\w+(\.\w+)*)"))).Where(a => a.Match.Success)
                .Select(a => (a.LocalName, a.Match.Groups[1].Value));

        internal static Type Follow(Type type, string path) =>
            path.Split('.').Aggregate(type, (t, name) => t?.GetProperty(name)?.PropertyType);

        /// <summary>
        /// A technician opens the settings to set a counter (Dkd's DK, FLV's sticker counters): the screen
        /// lists the counter settings, and each one's view takes its value into the entry the settings save writes.
        /// </summary>
        [Fact]
        public void The_settings_screen_lists_each_counter_setting_with_its_value_to_edit()
        {
            var listed = Bindings(ViewOf(typeof(SettingsViewModel))).Where(b => b.Attribute == "ItemsSource")
                .Select(b => Follow(typeof(SettingsViewModel), b.Path)?.GetInterface("IEnumerable`1")?.GetGenericArguments()[0]);
            Assert.Contains(listed, t => t != null && t.IsAssignableFrom(typeof(SpecificCertificateCounterSettingViewModel)));

            var counter = ViewOf(typeof(SpecificCertificateCounterSettingViewModel));
            Assert.Contains(counter.Descendants(), e => e.Name.LocalName == "TextBox" && (string)e.Attribute("Text") == "{Binding Value}");
            Assert.True(typeof(SpecificCertificateCounterSettingViewModel).GetProperty("Value").CanWrite);
        }

        /// <summary>
        /// A technician sets up the titrators' certification cases (which their equipment screen offers): the screen shows
        /// the cases, each one's number to edit and default mark, adds and deletes cases, and names each titrator item's
        /// case, as the settings save writes them.
        /// </summary>
        [Fact]
        public void The_settings_screen_shows_the_certification_cases_to_edit_add_and_delete()
        {
            var shown = Bindings(ViewOf(typeof(SettingsViewModel))).Where(b => b.Attribute == "Content").Select(b => Follow(typeof(SettingsViewModel), b.Path));
            Assert.Contains(typeof(CertificationCaseViewModel), shown);

            var cases = Bindings(ViewOf(typeof(CertificationCaseViewModel))).ToList();
            Assert.Contains(("ItemsSource", "CertificationCaseList"), cases);
            Assert.Contains(("Command", "AddCertificationCaseCommand"), cases);
            Assert.Contains(("Command", "DataContext.DeleteCertificationCaseCommand"), cases);
            foreach (var (_, path) in cases.Where(b => b.Attribute is "Text" or "IsChecked"))
                Assert.True(typeof(CertificationCaseItemViewModel).GetProperty(path).CanWrite);
            Assert.Equal(2, cases.Count(b => b.Attribute is "Text" or "IsChecked"));

            // The equipment list names each titrator item's case, to be typed in.
            var titrator = ViewOf(typeof(EquipmentViewModel)).Descendants().Single(t => t.Name.LocalName == "DataTemplate"
                && ((string)t.Attribute("DataType"))?.EndsWith(":" + nameof(BaseTitratorEquipmentViewModel) + "}") == true);
            Assert.Contains(titrator.Descendants(), e => e.Name.LocalName == "TextBox" && (string)e.Attribute("Text") == "{Binding SelectedCertificationCase}");
            Assert.True(typeof(BaseTitratorEquipmentViewModel).GetProperty(nameof(BaseTitratorEquipmentViewModel.SelectedCertificationCase)).CanWrite);
        }

        /// <summary>
        /// A technician keeps the equipment list: each entry is marked primary, moves up or down among its type and is deleted, and a weight
        /// set shows its weights' conventional mass values and uncertainties to edit, each weight's delete, and fills
        /// the empty conventional mass values with the nominals (the list showed the equipment numbers only).
        /// </summary>
        [Fact]
        public void The_equipment_list_offers_each_entrys_order_and_delete_and_a_weight_sets_weights_to_edit()
        {
            var templates = ViewOf(typeof(EquipmentViewModel)).Descendants().Where(t => t.Name.LocalName == "DataTemplate").ToList();
            var entry = Bindings(templates.Single(t => (string)t.Attribute(Xaml + "Key") == "Entry")).ToList();
            foreach (var command in new[] { "MoveUpCommand", "MoveDownCommand", "DeleteCommand" })
                Assert.Contains(("Command", command), entry);
            Assert.Contains(("IsChecked", nameof(BaseEquipmentViewModel.IsPrimary)), entry);
            Assert.All(templates.Where(t => t.Attribute("DataType") != null), t => Assert.Contains(t.Descendants(), e => (string)e.Attribute("ContentTemplate") == "{StaticResource Entry}"));

            var set = templates.Single(t => ((string)t.Attribute("DataType"))?.EndsWith(":" + nameof(WeightSetViewModel) + "}") == true);
            Assert.Contains(("Command", nameof(WeightSetViewModel.FillEmptyCMVWithNominalComand)), Bindings(set));
            Assert.Contains(("ItemsSource", nameof(WeightSetViewModel.Details)), Bindings(set));
            var weight = Bindings(set.Descendants().Single(t => t.Name.LocalName == "DataTemplate")).ToList();
            Assert.Contains(("Command", nameof(WeightSetDetailViewModel.DeleteCommand)), weight);
            foreach (var path in new[] { nameof(WeightSetDetailViewModel.SelectedConventional), nameof(WeightSetDetailViewModel.SelectedUncertainty) })
            {
                Assert.Contains(("Text", path), weight);
                Assert.True(typeof(WeightSetDetailViewModel).GetProperty(path).CanWrite);
            }
        }

        /// <summary>
        /// A technician moves the second of three hygrometers to the top: the entries' Move Up and Move Down follow
        /// their new places (the commands were asked once, so the moved entry kept Move Up and the one it passed stayed
        /// without it). The entries are built without their constructors, whose base needs the WPF runtime.
        /// </summary>
        [Fact]
        public void Moving_an_entry_up_asks_the_move_commands_of_its_type_again()
        {
            var list = new EquipmentViewModel((SettingsViewModel)RuntimeHelpers.GetUninitializedObject(typeof(SettingsViewModel)));
            foreach (var number in new[] { "H-1", "H-2", "H-3" })
            {
                var entry = (OtherEquipmentViewModel)RuntimeHelpers.GetUninitializedObject(typeof(OtherEquipmentViewModel));
                typeof(BaseEquipmentViewModel).GetField("<ParentViewModel>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(entry, list);
                entry.EquipmentNumber = number;
                list.Items.Add(entry);
            }
            var (first, second) = (list.Items[0], list.Items[1]);
            var asked = new List<string>();
            first.MoveUpCommand.CanExecuteChanged += (_, _) => asked.Add("H-1 up " + first.MoveUpCommand.CanExecute(null));
            second.MoveUpCommand.CanExecuteChanged += (_, _) => asked.Add("H-2 up " + second.MoveUpCommand.CanExecute(null));

            second.MoveUpCommand.Execute(null);

            Assert.Equal(new[] { "H-2", "H-1", "H-3" }, list.Items.Select(x => x.EquipmentNumber));
            Assert.Equal(new[] { "H-1 up True", "H-2 up False" }, asked.OrderBy(x => x));
        }

        /// <summary>
        /// A technician on a fresh data folder adds a weight set, a weight to a set and a thermometer's nominal (only the
        /// footer's import added entries): the equipment list offers each add, bound to its command. The commands' popups
        /// and the entries they add need the WPF runtime and are not run here.
        /// </summary>
        [Fact]
        public void The_equipment_list_adds_a_weight_set_a_weight_and_a_thermometer_nominal()
        {
            var view = ViewOf(typeof(EquipmentViewModel));
            var templates = view.Descendants().Where(t => t.Name.LocalName == "DataTemplate").ToList();
            foreach (var (type, command) in new[] { (typeof(WeightSetViewModel), "AddWeightCommand"), (typeof(TemperatureCalibrationKitViewModel), "AddThermometerNominalCommand") })
            {
                Assert.Contains(("Command", command), Bindings(templates.Single(t => ((string)t.Attribute("DataType"))?.EndsWith(":" + type.Name + "}") == true)));
                Assert.NotNull(Follow(type, command));
            }
            Assert.Contains(("Command", "AddWeightSetCommand"), Bindings(view));
            Assert.NotNull(Follow(typeof(EquipmentViewModel), "AddWeightSetCommand"));
        }
    }
}
