/*
 * Sets a TitratorDevice's feature flags, board lists and detail objects from the General titrator
 * settings for its model, always passing no subtype. Each flag is a separate settings lookup, so a
 * setting name missing from the lookup file makes the whole initialization throw. The board and
 * dosing-unit collections are replaced on every call.
 */
namespace NorreRo.Titrator.Processes.Implementation
{
    using NorreRo.Titrator.LookupFiles;
    using PRIRONOR.Certificates.Titrator.Models;
    using System.Collections.Generic;
    using System.Linq;

    public class TitratorDeviceInitializer : ITitratorDeviceInitializer
    {
        public void InitializeDeviceDetails(TitratorDevice device)
        {
            // The main interchangeable boards count as enabled when the setting allows this model
            // and the model's entry either lists no boards or lists Burette or BothTest. The board
            // names are the enum names as text.
            var mainBoardEnabled = TitratorSettings.IsSettingEnabled(TitratorSettingName.InterchangeableBoardDetails, device.Model, SettingType.General, 
                new List<string> { InterchangeableBoardType.Burette.ToString(), InterchangeableBoardType.BothTest.ToString() }, null);
            var dosingCannisterEnabled = TitratorSettings.IsSettingEnabled(TitratorSettingName.InterchangeableBoardDetails, device.Model, SettingType.General,
                new List<string> { InterchangeableBoardType.Cannister.ToString() }, null);
            // Here null binds to the subType parameter of the general overload. These flags
            // therefore ignore boards and match only ANY entries or model entries with no specific
            // subtype.
            device.DosingUnitEnabled = TitratorSettings.IsSettingEnabled(TitratorSettingName.DosingUnitDetails, device.Model, null, SettingType.General);
            device.BuretteTestEnabled = TitratorSettings.IsSettingEnabled(TitratorSettingName.BuretteTestEnabled, device.Model, null, SettingType.General);
            device.IsMeasuredValueTestEnabled = TitratorSettings.IsSettingEnabled(TitratorSettingName.IsMeasuredValueTestEnabled, device.Model, null, SettingType.General);
            device.IsBuretteTypeComboVisible = TitratorSettings.IsSettingEnabled(TitratorSettingName.IsBuretteTypeComboVisible, device.Model, null, SettingType.General);
            device.IsSpecifiedVolumeEnabled = TitratorSettings.IsSettingEnabled(TitratorSettingName.SpecifiedVolumeDetails, device.Model, null, SettingType.General);
            device.IsSerialNoOnGlassEnabled = TitratorSettings.IsSettingEnabled(TitratorSettingName.SerialNoOnGlassDetails, device.Model, null, SettingType.General);
            device.IsTitratorEquipmentEnabled = TitratorSettings.IsSettingEnabled(TitratorSettingName.TitratorEquipmentDetails, device.Model, null, SettingType.General);
            device.IsMeasuredOvenTemperatureTestEnabled = TitratorSettings.IsSettingEnabled(TitratorSettingName.IsMeasuredOvenTemperatureTestEnabled, device.Model, null, SettingType.General);
            device.IsTemperatureStabilityTestEnabled = TitratorSettings.IsSettingEnabled(TitratorSettingName.IsTemperatureStabilityTestEnabled, device.Model, null, SettingType.General);
            device.IntegratedBoardDetails = new List<IntegratedBoardDetail>();
            // Each branch repeats the call from its condition, so with unchanged settings every
            // board added here is built with true. Boards whose setting is off are left out rather
            // than added as disabled.
            if (TitratorSettings.IsSettingEnabled(TitratorSettingName.MainIntegratedBoardRequirement, device.Model, null, SettingType.General))
                device.IntegratedBoardDetails.Add(new IntegratedBoardDetail(IntegratedBoardType.Main, TitratorSettings.IsSettingEnabled(TitratorSettingName.MainIntegratedBoardRequirement, device.Model, null, SettingType.General)));
            if (TitratorSettings.IsSettingEnabled(TitratorSettingName.DriveIntegratedBoardRequirement, device.Model, null, SettingType.General))
                device.IntegratedBoardDetails.Add(new IntegratedBoardDetail(IntegratedBoardType.Drive, TitratorSettings.IsSettingEnabled(TitratorSettingName.DriveIntegratedBoardRequirement, device.Model, null, SettingType.General)));
            if (TitratorSettings.IsSettingEnabled(TitratorSettingName.SensorIntegratedBoardRequirement, device.Model, null, SettingType.General))
                device.IntegratedBoardDetails.Add(new IntegratedBoardDetail(IntegratedBoardType.Sensor, TitratorSettings.IsSettingEnabled(TitratorSettingName.SensorIntegratedBoardRequirement, device.Model, null, SettingType.General)));
            // Positions 1 to 3 share the main-board result, while position 4 uses the cannister
            // result.
            device.InterchangeableBoardDetails = new List<InterchangeableBoardDetail>
                                                 {
                                                     new InterchangeableBoardDetail(1, mainBoardEnabled),
                                                     new InterchangeableBoardDetail(2, mainBoardEnabled),
                                                     new InterchangeableBoardDetail(3, mainBoardEnabled),
                                                     new InterchangeableBoardDetail(4, dosingCannisterEnabled)
                                                 };
            // The device's interchangeable boards count as enabled if either the main or the
            // cannister check passed.
            device.InterchangeableBoardEnabled = device.InterchangeableBoardDetails.Any(x => x.Enabled);

            // When equipment details are off, TitratorDetail keeps whatever value it already had.
            if (device.IsTitratorEquipmentEnabled)
                device.TitratorDetail = new TitratorDetail();

            // Dosing units always start empty, whatever DosingUnitEnabled says.
            device.DosingUnits = new List<DosingUnit>();
        }
    }
}
