using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NorreRo.CommonUi.Screens.AdditionalEquipment.ViewModel;
using Xunit;

namespace Startup.Tests
{
    /// <summary>
    /// The test equipment screen as 043's equipment map shows it (the titrator modules' screens derive from its view
    /// model). WPF does not run here, so the view's bindings are followed by name from the view model, as WPF would.
    /// </summary>
    public class EquipmentWalkTests
    {
        private static readonly string Screen = Path.Combine(SettingsWalkTests.Root(new DirectoryInfo(AppContext.BaseDirectory)),
            "043_NorreRoCommonUi", "src", "Screens", "AdditionalEquipment");

        /// <summary>
        /// A technician ticks Store For Next Certificate: the box is the one control for it, so ticking it also sends the
        /// command that saves the set with the flag; the view the map gives carries the header template the view demands.
        /// </summary>
        [Fact]
        public void Ticking_store_for_next_certificate_sends_the_command_that_saves_it()
        {
            var view = XDocument.Load(Path.Combine(Screen, "EquipmentViewMap.xaml")).Root.Elements()
                .Single(t => ((string)t.Attribute("DataType")).EndsWith(":" + nameof(TestEquipmentViewModel) + "}")).Elements().Single();
            Assert.Contains(view.Elements(), e => e.Name.LocalName == "DataTemplate");

            var box = Assert.Single(XDocument.Load(Path.Combine(Screen, "View", view.Name.LocalName + ".xaml")).Descendants(),
                e => e.Attributes().Any(a => a.Value.Contains("StoreForNextCertificate")));
            string PathOf(string attribute) => ((string)box.Attribute(attribute))?[9..^1];
            Assert.Equal("CheckBox", box.Name.LocalName);
            Assert.Equal(typeof(bool), SettingsWalkTests.Follow(typeof(TestEquipmentViewModel), PathOf("IsChecked")));
            Assert.NotNull(PathOf("Command"));
            Assert.NotNull(SettingsWalkTests.Follow(typeof(TestEquipmentViewModel), PathOf("Command")));
        }
    }
}
