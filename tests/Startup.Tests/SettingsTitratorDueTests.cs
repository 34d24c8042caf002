using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Startup.Tests
{
    /// <summary>
    /// The settings screen's equipment list saved to the registry stand-in's equipment file. The settings view model and
    /// a titrator entry's own constructor need the WPF runtime (the one's base, the other's validation), so they are made
    /// without them; the entry's equipment fields are filled by its base's loading constructor, as the settings load does.
    /// </summary>
    [Collection("SettingsTitratorDue")]
    public class SettingsTitratorDueTests
    {
        /// <summary>
        /// A technician opens the settings holding the titrator balance BAL-93 (record 93, due 2026-07-03), types its
        /// new due date 2027-07-03 after its calibration and saves: the equipment file holds record 93 due 2027-07-03
        /// (the save wrote a new record with no due date).
        /// </summary>
        [Fact]
        public void A_titrator_balance_keeps_its_record_and_calibration_due_date_through_the_settings_save()
        {
            var arm = new ArmServiceStandIn(new DataFolder(Directory.CreateTempSubdirectory("settings").FullName));
            WindsorServiceLocator.Setup(new WindsorContainer().Register(Component.For<IArmService>().Instance(arm)));
            var settings = (SettingsViewModel)RuntimeHelpers.GetUninitializedObject(typeof(SettingsViewModel));
            settings.Translations = new TranslationDictionary();
            var list = new EquipmentViewModel(settings);
            var balance = (BalanceEquipmentViewModel)RuntimeHelpers.GetUninitializedObject(typeof(BalanceEquipmentViewModel));
            typeof(BaseEquipmentViewModel).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, new[] { typeof(EquipmentViewModel), typeof(Equipment) })
                .Invoke(balance, new object[] { list, new Equipment { Id = 93, EquipmentNumber = "BAL-93", CalibrationDueDate = new DateTime(2026, 7, 3),
                    EquipmentType = new EquipmentType { Id = 7, Name = "Balance" } } });
            list.Items.Add(balance);

            balance.CalibrationDue = new DateTime(2027, 7, 3);
            list.Save();

            var saved = Assert.Single(arm.GetAllEquipment());
            Assert.Equal(("BAL-93", 93L, (DateTime?)new DateTime(2027, 7, 3)), (saved.EquipmentNumber, saved.Id, saved.CalibrationDueDate));
        }
    }

    /// <summary> The test points the program's one service locator at its registry: it runs alone. </summary>
    [CollectionDefinition("SettingsTitratorDue", DisableParallelization = true)]
    public class SettingsTitratorDueCollection
    {
    }
}
