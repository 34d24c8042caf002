/*
 * Looks up entries of the deserialized settings list and turns them into the values callers need.
 * Every lookup starts at GetEnabledSetting, which reads the shared Instance inherited from the
 * base deserializer. An entry matches only when its name, type and enabled flag all match. The
 * typed helpers then pick a model-type entry by case-insensitive name. For system parts,
 * calibration tests and options they also narrow by maintenance type, and they fall back to false,
 * null or an empty sequence when nothing matches.
 */
using NorreRo.Core.Common;
using PRIRONOR.Certificates.PPM.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace NorreRo.PPM.LookupFiles
{
    public class PPMSettings : LookupFilesDeserilizer<PPMSettings>
    {
        /// <summary>
        /// Returns the first entry that matches on name, type and Enabled. A disabled entry counts
        /// as missing, so the KeyNotFoundException also covers settings switched off in the file.
        /// </summary>
        public static Setting GetEnabledSetting(SettingName settingName, SettingType settingType)
        {
            var setting = Instance.Settings.FirstOrDefault(x => x.Name == settingName && x.SettingType == settingType && x.Enabled);
            if(setting == null)
            {
                throw new KeyNotFoundException($"Setting with key '{settingName}' was not found");
            }
            return setting;
        }
        public static T GetEnabledSetting<T>(SettingName settingName, SettingType settingType)
            where T: Setting
        {
            // OfType<T> filters before the match, so an entry with the right name and type that
            // was deserialized as another subclass is skipped and ends in the same
            // KeyNotFoundException.
            var setting = Instance.Settings.OfType<T>().FirstOrDefault(x => x.Name == settingName && x.SettingType == settingType && x.Enabled);
            if (setting == null)
            {
                throw new KeyNotFoundException($"Setting with key '{settingName}' was not found");
            }
            return setting;
        }
        /// <summary>
        /// Each Setting element becomes the subclass its xsi:type names, as registered through
        /// XmlInclude on Setting.
        /// </summary>
        [XmlArrayItem("Setting")]
        public List<Setting> Settings { get; set; }

        public static bool IsModelTypeEnabled(string modelType)
        {
            var setting = GetEnabledSetting<ValidationSetting>(SettingName.Validation, SettingType.General);

            if (setting == null)
            {
                throw new InvalidCastException($"Setting with key '{SettingName.Validation}' is not found or in incorrect type");
            }

            // The == true turns a missing AllowedDefinition or ModelTypes list into false, so a
            // model type is enabled only when it is listed, compared ignoring case.
            return setting.AllowedDefinition?.ModelTypes?.Any(mt => string.Equals(mt, modelType, StringComparison.InvariantCultureIgnoreCase)) == true;
        }

        public static bool IsManufacturerEnabled(string manufacturer)
        {
            var setting = GetEnabledSetting<ValidationSetting>(SettingName.Validation, SettingType.General);

            if (setting == null)
            {
                throw new InvalidCastException($"Setting with key '{SettingName.Validation}' is not found or in incorrect type");
            }

            return setting.AllowedDefinition?.Manufacturers?.Any(mt => string.Equals(mt, manufacturer, StringComparison.InvariantCultureIgnoreCase)) == true;
        }

        public static FormatSetting GetFormatting(SettingName settingName, SettingType settingType)
        {
            var setting = GetEnabledSetting<FormatSetting>(settingName, settingType);

            if (setting == null)
            {
                throw new InvalidCastException($"Setting with key '{settingName}' is not found or in incorrect type");
            }
            return setting;
        }

        public static GenericSettingValues GetGenericSetting(SettingName settingName, SettingType settingType, string modelType)
        {
            var setting = GetEnabledSetting<GenericSetting>(settingName, settingType);

            // Takes the first model type whose name matches ignoring case; with no match the
            // method returns null rather than throwing.
            var modelTypeSetting = setting?.ModelTypes.FirstOrDefault(model => string.Equals(model.Name, modelType, StringComparison.InvariantCultureIgnoreCase));

            return modelTypeSetting?.Values;
        }

        public static IEnumerable<SystemPart> GetSystemParts(SettingName settingName, SettingType settingType, string modelName, MaintenanceType? maintenanceType = null)
        {
            var setting = GetEnabledSetting<SystemPartSetting>(settingName, settingType);

            if (setting == null)
            {
                throw new InvalidCastException($"Setting with key '{settingName}' is not found or in incorrect type");
            }

            // An unknown model name, or a model with no Parts, yields an empty sequence.
            var parts = setting.ModelTypes.FirstOrDefault(m => string.Equals(m.Name, modelName, StringComparison.InvariantCultureIgnoreCase))?.Parts
                ?? Enumerable.Empty<SystemPart>();

            if (maintenanceType == null)
            {
                // Without a maintenance type, only unrestricted parts are returned: those with no
                // MaintenanceTypes element, no Value list, or an empty list.
                return parts.Where(x => x.MaintenanceTypes?.Values == null || x.MaintenanceTypes.Values.Count == 0);
            }

            // Enum ToString gives the member name, which is then compared ignoring case with each
            // Value string.
            var maintenanceTypeStr = maintenanceType.ToString();

            // The != false keeps parts where Any is true, and also parts where the chain is null
            // because no list exists. An empty list gives false and drops the part. Example: parts
            // A [Annual], B with no MaintenanceTypes and C [Repair] return A and B for Annual, and
            // only B for null.
            return parts.Where(m => m.MaintenanceTypes?.Values?.Any(x => string.Equals(x, maintenanceTypeStr, StringComparison.InvariantCultureIgnoreCase)) != false);
        }

        public static IEnumerable<CalibrationModelType> GetCalibrationTests(SettingName settingName, SettingType settingType, string modelName, MaintenanceType? maintenanceType)
        {
            var setting = GetEnabledSetting<CalibrationInfoSetting>(settingName, settingType);

            if (setting == null)
            {
                throw new InvalidCastException($"Setting with key '{settingName}' is not found or in incorrect type");
            }

            // Keeps every matching entry, and the query runs lazily when enumerated. A null
            // maintenance type is compared as the empty string, so it matches maintenanceType=""
            // but not a missing attribute, which holds null.
            return setting.ModelTypes.Where(m => string.Equals(m.Name, modelName, StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(m.MaintenanceType, maintenanceType?.ToString() ?? string.Empty, StringComparison.InvariantCultureIgnoreCase))
                    ?? Enumerable.Empty<CalibrationModelType>();
        }

        public static IEnumerable<ModelOption> GetOptions(SettingName settingName, SettingType settingType, string modelName, MaintenanceType? maintenanceType)
        {
            var setting = GetEnabledSetting<OptionSetting>(settingName, settingType);

            if (setting == null)
            {
                throw new InvalidCastException($"Setting with key '{settingName}' is not found or in incorrect type");
            }

            // Only the first entry matching both model name and maintenance type is used; later
            // duplicates are ignored. A null maintenance type follows the same empty-string rule
            // as GetCalibrationTests.
            var options = setting.ModelTypes.FirstOrDefault(m => string.Equals(m.Name, modelName, StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(m.MaintenanceType, maintenanceType?.ToString() ?? string.Empty, StringComparison.InvariantCultureIgnoreCase))?
                .Options;

            return options ?? Enumerable.Empty<ModelOption>();
        }
    }
}
