/*
 * Looks up entries in the Settings list of the shared Instance and returns them typed, or answers
 * yes/no questions from them. Every public lookup goes through GetEnabledSetting, which matches
 * name, setting type and the enabled flag together, so a disabled entry is treated the same as a
 * missing one and raises KeyNotFoundException. The helpers then narrow the match to a derived
 * setting class and pull one piece out of it: the allowed model types or manufacturers, a material
 * list, a format setting or a readings setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Extensions;

namespace NorreRo.SSTR.LookupFiles
{
    public partial class SSTRSettings : LookupFilesDeserilizer<SSTRSettings>
    {
        /// <summary>
        /// Returns the first entry whose name, setting type and enabled flag all match, so if the
        /// list holds duplicates the later ones are never seen. Any mismatch, including Enabled
        /// being false, ends in KeyNotFoundException rather than a null return.
        /// </summary>
        public static Setting GetEnabledSetting(SettingName settingName, SettingType settingType)
        {
            var setting = Instance.Settings.FirstOrDefault(x => x.Name == settingName
                                                                && x.SettingType == settingType
                                                                && x.Enabled);
            if (setting == null)
            {
                throw new KeyNotFoundException(
                    string.Format("Setting with key '{0}' was not found", settingName));
            }
            return setting;
        }

        /// <summary>
        /// Matches the same way as the non-generic overload, but OfType&lt;T&gt; filters first. An
        /// enabled entry with the right name and type whose class is not T is skipped, and the call
        /// throws KeyNotFoundException.
        /// </summary>
        public static T GetEnabledSetting<T>(SettingName settingName, SettingType settingType) where T : Setting
        {
            var setting = Instance.Settings
                .OfType<T>()
                .FirstOrDefault(x => x.Name == settingName
                                && x.SettingType == settingType
                                && x.Enabled);
            if (setting == null)
            {
                throw new KeyNotFoundException(
                    string.Format("Setting with key '{0}' was not found", settingName));
            }
            return setting;
        }

        public static bool IsModelTypeEnabled(string modelType)
        {
            ValidationSetting validationSetting =
                GetEnabledSetting<ValidationSetting>(SettingName.Validation, SettingType.General);
            if (validationSetting == null)
            {
                throw new InvalidCastException(
                    string.Format("Setting with key '{0}' is not found or in incorrect type", SettingName.Validation));
            }
            // A missing AllowedDefinition or ModelTypes list yields null, and comparing null with
            // true gives false. The match ignores case under the invariant culture, so a list
            // holding "ABC" accepts "abc".
            return validationSetting?.AllowedDefinition?.ModelTypes?.Any(mt => string.Equals(mt, modelType, StringComparison.InvariantCultureIgnoreCase)) == true;
        }

        public static bool IsManufacturerEnabled(string manufacturer)
        {
            ValidationSetting validationSetting =
                GetEnabledSetting<ValidationSetting>(SettingName.Validation, SettingType.General);
            if (validationSetting == null)
            {
                throw new InvalidCastException(
                    string.Format("Setting with key '{0}' is not found or in incorrect type", SettingName.Validation));
            }
            // Applies the same rule as IsModelTypeEnabled to the Manufacturers list.
            return validationSetting?.AllowedDefinition?.Manufacturers?.Any(mt => string.Equals(mt, manufacturer, StringComparison.InvariantCultureIgnoreCase)) == true;
        }

        public static IEnumerable<string> GetMaterials(SettingName settingName, SettingType settingType)
        {
            MaterialSetting validationSetting =
                GetEnabledSetting<MaterialSetting>(settingName, settingType);
            if (validationSetting == null)
            {
                throw new InvalidCastException(
                    string.Format("Setting with key '{0}' is not found or in incorrect type", settingName));
            }
            // A setting without a Materials list gives an empty sequence, so callers can enumerate
            // the result without a null check.
            return validationSetting.Materials ?? Enumerable.Empty<string>();
        }

        public static FormatSetting GetFormatting(SettingName settingName, SettingType settingType)
        {
            FormatSetting formatSetting = GetEnabledSetting<FormatSetting>(settingName, settingType);
            if (formatSetting == null)
            {
                throw new InvalidCastException(
                    string.Format("Setting with key '{0}' is not found or in incorrect type", settingName));
            }
            return formatSetting;
        }

        /// <summary>
        /// The range a screen's entered values must fall in: the minimum and maximum of the
        /// screen's format setting (throws KeyNotFoundException like GetFormatting).
        /// </summary>
        public static FormatSetting GetFormatRange(SettingName settingName)
        {
            // Always looks in the Screen setting type, so the caller chooses only the name.
            return GetFormatting(settingName, SettingType.Screen);
        }

        public static ReadingSetting GetReadingsSetting(SettingName settingName, SettingType settingType)
        {
            ReadingSetting readingSetting = GetEnabledSetting<ReadingSetting>(settingName, settingType);
            if (readingSetting == null)
            {
                throw new InvalidCastException(
                    string.Format("Setting with key '{0}' is not found or in incorrect type", settingName));
            }
            return readingSetting;
        }
    }
}
