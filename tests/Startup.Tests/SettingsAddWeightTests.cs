using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes.Impl;
using Xunit;

namespace Startup.Tests
{
    /// <summary>
    /// A technician adds a weight to an F1 set in the settings that holds a 20 g and a 2 kg weight.
    /// The popup listed the nominals 1000x off ("20,000 g", "2,000 kg"), named each entry by its type, and suggested and
    /// filed 5,000,000 kg: it lists them in their marking units, suggests the first one the set does not hold, and the
    /// pick files (AddWeight takes its NominalBaseValue) in grams, the unit the set's weights are kept in. WPF does not run
    /// here (the popup's base, and the weights' validation, which AddWeight runs), so the set and its weights are built
    /// without their constructors and the set's nominals are read before its weights, as its loading constructor does.
    /// </summary>
    public class SettingsAddWeightTests
    {
        private const BindingFlags Instance = BindingFlags.Instance | BindingFlags.NonPublic;

        [Fact]
        public void Add_weight_lists_the_nominals_in_their_marking_units_and_suggests_and_files_them_in_grams()
        {
            var combo = SettingsWalkTests.ViewOf(typeof(AddWeightPopupViewModel)).Descendants().Single(e => e.Name.LocalName == "ComboBox");
            Assert.Equal(("{Binding AvailableNominals}", "Text"), ((string)combo.Attribute("ItemsSource"), (string)combo.Attribute("DisplayMemberPath")));

            var set = (WeightSetViewModel)RuntimeHelpers.GetUninitializedObject(typeof(WeightSetViewModel));
            typeof(BaseEquipmentViewModel).GetField("<EditingAllowed>k__BackingField", Instance).SetValue(set, true);
            typeof(WeightSetViewModel).GetField("_weightDetailsProcess", Instance).SetValue(set, new WeightDetailsProcess());
            set.AvailableNominals = new ObservableCollection<NominalDisplayViewModel>();
            set.WeightSystem = WeightSystem.Metric.ToString();
            set.Class = "F1";
            typeof(WeightSetViewModel).GetProperty(nameof(WeightSetViewModel.Details)).SetValue(set, new ObservableCollection<WeightSetDetailViewModel>(new[] { 2000, 20.0 }.Select(g =>
            {
                var weight = (WeightSetDetailViewModel)RuntimeHelpers.GetUninitializedObject(typeof(WeightSetDetailViewModel));
                typeof(WeightSetDetailViewModel).GetField("_nominal", Instance).SetValue(weight, g);
                return weight;
            })));

            var texts = set.AvailableNominals.Select(n => n.Text).ToList();
            Assert.Equal(new[] { "2 kg", "20 g", "500 mg", "1 mg" }, texts.Where(t => t is "2 kg" or "20 g" or "500 mg" or "1 mg"));
            var suggested = set.GetNextNominal();
            Assert.Equal((5000000.0, 5000.0, "kg"), (suggested.NominalBaseValue.Value, suggested.NominalDisplayValue.Value, suggested.NominalUom));
            Assert.Equal(set.Details[0].Nominal, set.AvailableNominals[texts.IndexOf("2 kg")].NominalBaseValue);
            Assert.Equal(set.Details[1].Nominal, set.AvailableNominals[texts.IndexOf("20 g")].NominalBaseValue);
        }
    }
}
