using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using CommonServiceLocator;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Processes.Impl;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Infrastructure.Equipment.Impl;
using PRIRONOR.Certificates.Shared.Infrastructure.WeightSets.Impl;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;
using ArmEquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;
using ClassicSelection = PRIRONOR.Certificates.Common.Calculations.Impl;

namespace Startup.Tests
{
    /// <summary>
    /// A new technician adds an F1 weight set in the settings, adds its 2 kg and 500 g weights (Add Weight), fills their
    /// empty conventional masses with the nominals and saves into the registry stand-in; then a certificate builds a
    /// 2.5 kg test load from the registry's sets: a classic one through 063's weight selection (CLV, Dkd, ALROLIA, CwPv
    /// read the set as 063's WeightEquipment), a module (EP, BTR) through 091's registry weight set provider. Both read a
    /// set's weights in grams, as every registry set does; the settings filed them in kg, so the load came to 2.5 g.
    /// The weights' validation needs the WPF runtime, so they are built as Add Weight builds them, without their
    /// constructors, and their conventional masses are set as the fill sets them. The registry is reached through the
    /// common service locator, so this runs in the settings round trip's collection.
    /// </summary>
    [Collection(nameof(SettingsRoundTripTests))]
    public class SettingsWeightsInCertificateTests
    {
        private const BindingFlags Instance = BindingFlags.Instance | BindingFlags.NonPublic;

        [Fact]
        public void A_weight_set_added_in_the_settings_makes_up_a_certificates_test_load()
        {
            var registry = new SettingsRoundTripTests.Registry();
            ServiceLocator.SetLocatorProvider(() => registry);
            var settings = (SettingsViewModel)RuntimeHelpers.GetUninitializedObject(typeof(SettingsViewModel));
            settings.Translations = new TranslationDictionary();
            var list = new EquipmentViewModel(settings);
            var set = (WeightSetViewModel)RuntimeHelpers.GetUninitializedObject(typeof(WeightSetViewModel));
            typeof(BaseEquipmentViewModel).GetField("<ParentViewModel>k__BackingField", Instance).SetValue(set, list);
            typeof(BaseEquipmentViewModel).GetField("<ServiceEquipmentType>k__BackingField", Instance).SetValue(set, new ArmEquipmentType { Id = 1, Name = "Weight Set" });
            typeof(BaseEquipmentViewModel).GetField("<EditingAllowed>k__BackingField", Instance).SetValue(set, true);
            typeof(WeightSetViewModel).GetField("_weightDetailsProcess", Instance).SetValue(set, new WeightDetailsProcess());
            set.AvailableNominals = new ObservableCollection<NominalDisplayViewModel>();
            (set.WeightSetType, set.WeightSystem, set.Class, set.EquipmentNumber) = ("OIML", "Metric", "F1", "WS-1");
            typeof(WeightSetViewModel).GetProperty(nameof(WeightSetViewModel.Details)).SetValue(set, new ObservableCollection<WeightSetDetailViewModel>(
                new[] { "2 kg", "500 g" }.Select(text => set.AvailableNominals.Single(n => n.Text == text)).Select(nominal =>
                {
                    var weight = (WeightSetDetailViewModel)RuntimeHelpers.GetUninitializedObject(typeof(WeightSetDetailViewModel));
                    typeof(WeightSetDetailViewModel).GetField("_nominal", Instance).SetValue(weight, nominal.NominalBaseValue.Value);
                    typeof(WeightSetDetailViewModel).GetField("_nominalUom", Instance).SetValue(weight, nominal.NominalUom);
                    typeof(WeightSetDetailViewModel).GetField("_conventional", Instance).SetValue(weight, nominal.NominalBaseValue);
                    return weight;
                })));
            set.RecalculateOrdersInGroups();
            list.Items.Add(set);
            list.Save();

            // A classic certificate's weight sets (type 1) and its 2.5 kg load, and 2500 g where the device weighs in grams.
            var sets = registry.Arm.GetAllEquipment().Where(x => x.EquipmentType.Id == 1 && !x.IsCustom).Select(x => new WeightEquipment(x)).ToList();
            var selection = new ClassicSelection.WeightSelection(new ClassicSelection.FastFillWholeBasketStrategy());
            var kg = selection.GetCmv(sets, 2.5, "kg", true);
            var g = selection.GetCmv(sets, 2500, "g", true);
            Assert.Equal((true, 2.5, true, 2500.0), (kg.IsValid, Math.Round(kg.Cmv, 9), g.IsValid, Math.Round(g.Cmv, 6)));

            // A module's registry weight sets, read as its installers compose the reader.
            var container = new WindsorContainer();
            container.Install(new WeightSetsInstaller());
            container.Register(Component.For<IWeightUnitConversion>().ImplementedBy<WeightUnitConversion>(),
                Component.For<IWeightDetailsProcess>().ImplementedBy<WeightDetailsProcess>(), Component.For<EquipmentToWeighsetMapper>());
            var offered = new EquipmentProvider<WeightSetEntity>(registry.Arm, container.Resolve<EquipmentToWeighsetMapper>())
                .GetEquipment(CancellationToken.None, PRIRONOR.Certificates.Common.Models.EquipmentType.WeightSet).Result.Single();
            Assert.Equal((2500m, 2500m), (offered.TotalNominalInGrams, offered.TotalCmvInGrams));
        }
    }
}
