/*
 * Holds the lookup-file settings deserialized by XmlSerializer through
 * LookupFilesDeserilizer<PCCSettings>, and answers static queries against the shared Instance.
 * Each query first picks an enabled Setting by name and setting type, narrowed to a subclass with
 * OfType<T>, and throws KeyNotFoundException when nothing matches. Most queries then look up a
 * per-model-type entry by name, ignoring case under the invariant culture. When no model matches,
 * the generic lookups return null, while the part, reading and option lookups return an empty
 * sequence. The classes below the lookup class mirror the XML layout: attributes, wrapped arrays
 * and unwrapped element lists.
 */
using NorreRo.Core.Common;
using NorreRo.PCC.LookupFiles;
using PRIRONOR.Certificates.Common.Diagnostics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace NorreRo.PCC.LookupFiles
{
    /// <summary>
    /// Root object of the lookup file; the Settings wrapper element holds one Setting element per
    /// entry, typed by the subclasses listed on Setting.
    /// </summary>
    public class PCCSettings : LookupFilesDeserilizer<PCCSettings>
    {
        [XmlArray("Settings")]
        [XmlArrayItem("Setting")]
        public List<Setting> Settings { get; set; }

        /// <summary>
        /// The first entry matching name, setting type and Enabled wins, so later duplicates are
        /// ignored; disabled entries never match.
        /// </summary>
        public static Setting GetEnabledSetting(SettingName settingName, SettingType settingType)
        {
            var setting = Instance.Settings.FirstOrDefault(x => x.Name == settingName && x.SettingType == settingType && x.Enabled);
            if (setting is null)
            {
                throw new KeyNotFoundException($"Setting with key '{settingName}' was not found");
            }

            return setting;
        }

        /// <summary>
        /// Compares the text of each entry's Name.ToString() with settingName using ordinal,
        /// case-sensitive equality, so a caller string that differs only in case finds nothing and
        /// throws.
        /// </summary>
        public static T GetEnabledSetting<T>(string settingName, SettingType settingType) where T : Setting
        {
            // OfType<T> drops entries deserialized as another subclass, so a right-named entry of
            // the wrong type also ends in KeyNotFoundException.
            var setting = Instance.Settings.OfType<T>().FirstOrDefault(x => string.Equals(x.Name.ToString(), settingName) && x.SettingType == settingType && x.Enabled);
            if (setting is null)
            {
                throw new KeyNotFoundException($"Setting with key '{settingName}' was not found");
            }

            return setting;
        }

        /// <summary>
        /// Same as the string overload but compares SettingName values directly.
        /// </summary>
        public static T GetEnabledSetting<T>(SettingName settingName, SettingType settingType) where T : Setting
        {
            var setting = Instance.Settings.OfType<T>().FirstOrDefault(x => x.Name == settingName && x.SettingType == settingType && x.Enabled);
            if (setting is null)
            {
                throw new KeyNotFoundException($"Setting with key '{settingName}' was not found");
            }

            return setting;
        }

        /// <summary>
        /// Reads the enabled General Validation entry; a missing entry throws KeyNotFoundException
        /// from GetEnabledSetting before any comparison happens.
        /// </summary>
        public static bool IsModelTypeEnabled(string modelType)
        {
            var setting = GetEnabledSetting<ValidationSetting>(SettingName.Validation, SettingType.General);
            if (setting is null)
            {
                throw new InvalidCastException($"Setting with key '{SettingName.Validation}' is not found or in incorrect type");
            }
            // Matching ignores case: with a ModelTypes list of "ABC", the argument "abc" returns
            // true. A missing AllowedDefinition or list returns false instead of throwing.
            return setting.AllowedDefinition?.ModelTypes?.Any(mt => string.Equals(mt, modelType, StringComparison.InvariantCultureIgnoreCase)) ?? false;
        }
        /// <summary>
        /// Same rules as IsModelTypeEnabled, applied to the Manufacturers list.
        /// </summary>
        public static bool IsManufacturerEnabled(string manufacturer)
        {
            var setting = GetEnabledSetting<ValidationSetting>(SettingName.Validation, SettingType.General);
            if (setting is null)
            {
                throw new InvalidCastException($"Setting with key '{SettingName.Validation}' is not found or in incorrect type");
            }
            return setting.AllowedDefinition?.Manufacturers?.Any(mt => string.Equals(mt, manufacturer, StringComparison.InvariantCultureIgnoreCase)) ?? false;
        }

        /// <summary>
        /// Returns the whole FormatSetting, with its Incrementation and Decrementation values, for
        /// the given name and type.
        /// </summary>
        public static FormatSetting GetFormatting(SettingName settingName, SettingType settingType)
        {
            var setting = GetEnabledSetting<FormatSetting>(settingName, settingType);
            if (setting is null)
            {
                throw new InvalidCastException($"Setting with key '{settingName}' is not found or in incorrect type");
            }

            return setting;
        }

        /// <summary>
        /// Throws when the setting is absent or disabled, but returns null when the setting has no
        /// ModelTypes list, when no model name matches, or when the matched model has no Values
        /// element.
        /// </summary>
        public static GenericSettingValues GetGenericSetting(SettingName settingName, SettingType settingType, string modelType)
        {
            var genericSetting = GetEnabledSetting<GenericSetting>(settingName, settingType);
            // Only the first model entry whose name matches ignoring case is used.
            var values = genericSetting?.ModelTypes?.FirstOrDefault(model => string.Equals(model.Name, modelType, StringComparison.InvariantCultureIgnoreCase));

            return values?.Values;
        }

        /// <summary>
        /// String-name overload; the name comparison follows GetEnabledSetting&lt;T&gt;(string, …),
        /// so it is case-sensitive.
        /// </summary>
        public static GenericSettingValues GetGenericSetting(string settingName, SettingType settingType, string modelType)
        {
            var genericSetting = GetEnabledSetting<GenericSetting>(settingName, settingType);
            var values = genericSetting?.ModelTypes?.FirstOrDefault(model => string.Equals(model.Name, modelType, StringComparison.InvariantCultureIgnoreCase));

            return values?.Values;
        }
        /// <summary>
        /// Works like GetGenericSetting but returns the KeyValues block of the matched model, or
        /// null in the same cases.
        /// </summary>
        public static GenericKeyValueSettingValues GetGenericKeyValueSetting(SettingName settingName, SettingType settingType, string modelType)
        {
            var genericSetting = GetEnabledSetting<GenericKeyValueSetting>(settingName, settingType);
            var values = genericSetting?.ModelTypes?.FirstOrDefault(model => string.Equals(model.Name, modelType, StringComparison.InvariantCultureIgnoreCase));

            return values?.KeyValues;
        }

        /// <summary>
        /// String-name overload of the key-value lookup, with the same case-sensitive setting name
        /// match.
        /// </summary>
        public static GenericKeyValueSettingValues GetGenericKeyValueSetting(string settingName, SettingType settingType, string modelType)
        {
            var genericSetting = GetEnabledSetting<GenericKeyValueSetting>(settingName, settingType);
            var values = genericSetting?.ModelTypes?.FirstOrDefault(model => string.Equals(model.Name, modelType, StringComparison.InvariantCultureIgnoreCase));

            return values?.KeyValues;
        }

        /// <summary>
        /// Returns the matched model's Parts list itself, not a copy, so changes to the result
        /// alter the shared settings.
        /// </summary>
        public static IEnumerable<Part> GetParts(SettingName settingName, SettingType settingType, string modelName)
        {
            var setting = GetEnabledSetting<PartSetting>(settingName, settingType);
            if (setting is null)
            {
                throw new InvalidCastException($"Setting with key '{settingName}' is not found or in incorrect type");
            }

            var parts = setting.ModelTypes.FirstOrDefault(m => string.Equals(m.Name, modelName, StringComparison.InvariantCultureIgnoreCase))?.Parts;
            // An unknown model name gives an empty sequence, so callers can enumerate the result
            // without a null check.
            return parts ?? Enumerable.Empty<Part>();
        }

        /// <summary>
        /// Same pattern as GetParts over ReadingPartSetting, returning the matched model's
        /// ReadingParts.
        /// </summary>
        public static IEnumerable<ReadingPart> GetReadings(SettingName settingName, SettingType settingType, string modelName)
        {
            var setting = GetEnabledSetting<ReadingPartSetting>(settingName, settingType);
            if (setting is null)
            {
                throw new InvalidCastException($"Setting with key '{settingName}' is not found or in incorrect type");
            }

            var readings = setting.ModelTypes.FirstOrDefault(m => string.Equals(m.Name, modelName, StringComparison.InvariantCultureIgnoreCase))?.ReadingParts;
            return readings ?? Enumerable.Empty<ReadingPart>();
        }

        /// <summary>
        /// Same pattern over OptionSetting. MaintenanceType plays no part in the match; only Name
        /// is compared.
        /// </summary>
        public static IEnumerable<ModelOption> GetOptions(SettingName settingName, SettingType settingType, string modelName)
        {
            var setting = GetEnabledSetting<OptionSetting>(settingName, settingType);
            if (setting is null)
            {
                throw new InvalidCastException($"Setting with key '{settingName}' is not found or in incorrect type");
            }

            var options = setting.ModelTypes.FirstOrDefault(m => string.Equals(m.Name, modelName, StringComparison.InvariantCultureIgnoreCase))?.Options;
            return options ?? Enumerable.Empty<ModelOption>();
        }
    }

    /// <summary>
    /// XmlSerializer reads a Setting element as a subclass only when that subclass is listed here,
    /// via an xsi:type value in the XML. A new subclass must be added to this list to be
    /// deserialized.
    /// </summary>
    [XmlInclude(typeof(OptionSetting))]
    [XmlInclude(typeof(PartSetting))]
    [XmlInclude(typeof(ReadingPartSetting))]
    [XmlInclude(typeof(FormatSetting))]
    [XmlInclude(typeof(ValidationSetting))]
    [XmlInclude(typeof(GenericSetting))]
    [XmlInclude(typeof(GenericKeyValueSetting))]
    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class Setting
    {
        /// <summary>
        /// Private members are not visible to subclasses, so each class declares its own copy for
        /// its DebuggerDisplay attribute to reference.
        /// </summary>
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// Parsed from the name attribute; text that is not a SettingName member makes
        /// deserialization fail.
        /// </summary>
        [XmlAttribute("name")]
        public SettingName Name { get; set; }
        /// <summary>
        /// An absent enabled attribute leaves false, which hides the entry from every lookup.
        /// </summary>
        [XmlAttribute("enabled")]
        public bool Enabled { get; set; }
        [XmlAttribute("settingType")]
        public SettingType SettingType { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ValidationSetting : Setting
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// When this element is missing the property stays null and both Is…Enabled checks return
        /// false.
        /// </summary>
        [XmlElement("AllowedDefinition")]
        public AllowedDefinition AllowedDefinition { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class AllowedDefinition
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// Items sit inside a Manufacturers wrapper element, one Manufacturer element each.
        /// </summary>
        [XmlArray("Manufacturers")]
        [XmlArrayItem("Manufacturer")]
        public List<string> Manufacturers { get; set; }
        [XmlArray("ModelTypes")]
        [XmlArrayItem("ModelType")]
        public List<string> ModelTypes { get; set; }
    }
    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class FormatSetting : Setting
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// Has no XML attribute markup, so it is read from a child element named after the
        /// property; when absent it stays 0.
        /// </summary>
        public decimal Incrementation { get; set; }

        public decimal Decrementation { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class GenericKeyValueSetting : Setting
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// Model entries are matched by Name ignoring case, and only the first match is used.
        /// </summary>
        [XmlArray("ModelTypes")]
        [XmlArrayItem("ModelType")]
        public List<GenericKeyValueSettingModelType> ModelTypes { get; set; }
    }
    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class GenericKeyValueSettingModelType
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Read from a child element named KeyValues; this object is what GetGenericKeyValueSetting
        /// returns.
        /// </summary>
        public GenericKeyValueSettingValues KeyValues { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class GenericKeyValueSettingValues
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [XmlAttribute("default")]
        public string Default { get; set; }

        [XmlAttribute("readOnly")]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// XmlElement on a list means KeyValue elements appear directly under the parent with no
        /// wrapper, unlike the XmlArray lists.
        /// </summary>
        [XmlElement("KeyValue")]
        public List<GenericKeyValueSettingKeyValue> KeyValues { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class GenericKeyValueSettingKeyValue
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        /// <summary>
        /// Key and Value are child elements, not attributes.
        /// </summary>
        public string Key { get; set; }
        public string Value { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class GenericSetting : Setting
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [XmlArray("ModelTypes")]
        [XmlArrayItem("ModelType")]
        public List<GenericSettingModelType> ModelTypes { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class GenericSettingModelType
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Read from a Values child element; this object is what GetGenericSetting returns.
        /// </summary>
        public GenericSettingValues Values { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class GenericSettingValues
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [XmlAttribute("default")]
        public string Default { get; set; }

        [XmlAttribute("readOnly")]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Value elements sit directly inside the parent with no wrapper element.
        /// </summary>
        [XmlElement("Value")]
        public List<string> Values { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ReadingPartSetting : Setting
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [XmlArray("ModelTypes")]
        [XmlArrayItem("ModelType")]
        public List<ReadingPartModelType> ModelTypes { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ReadingPartModelType
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [XmlAttribute("name")]
        public string Name { get; set; }
        /// <summary>
        /// Returned as-is by GetReadings for the model whose name matches ignoring case.
        /// </summary>
        [XmlArray("ReadingParts")]
        [XmlArrayItem("ReadingPart")]
        public List<ReadingPart> ReadingParts { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ReadingPart
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [XmlAttribute("name")]
        public string Name { get; set; }
        [XmlAttribute("section")]
        public string Section { get; set; }
        /// <summary>
        /// Range and RangeFunc are kept as raw strings; nothing here parses them.
        /// </summary>
        [XmlAttribute("range")]
        public string Range { get; set; }
        [XmlAttribute("rangeFunc")]
        public string RangeFunc { get; set; }
        [XmlAttribute("mandatory")]
        public bool Mandatory { get; set; }
        [XmlAttribute("rowVisualization")]
        public bool RowVisualization { get; set; }
        [XmlAttribute("argument")]
        public string Argument { get; set; }
        /// <summary>
        /// Parsed into the ReadingPartType enum; an unknown value makes deserialization fail.
        /// </summary>
        [XmlAttribute("partType")]
        public ReadingPartType PartType { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class PartSetting : Setting
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [XmlArray("ModelTypes")]
        [XmlArrayItem("ModelType")]
        public List<PartModelType> ModelTypes { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class PartModelType
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [XmlAttribute("name")]
        public string Name { get; set; }
        [XmlArray("Parts")]
        [XmlArrayItem("Part")]
        public List<Part> Parts { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class Part
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [XmlAttribute("name")]
        public string Name { get; set; }
        [XmlAttribute("section")]
        public string Section { get; set; }
        [XmlAttribute("mandatory")]
        public bool Mandatory { get; set; }
        [XmlAttribute("rowVisualization")]
        public bool RowVisualization { get; set; }
        /// <summary>
        /// Like the other bool attributes, an absent value reads as false.
        /// </summary>
        [XmlAttribute("useAnalyzerLocation")]
        public bool UseAnalyzerLocation { get; set; }
        [XmlAttribute("argument")]
        public string Argument { get; set; }
        [XmlAttribute("partType")]
        public PartType PartType { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class OptionSetting : Setting
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [XmlArray("ModelTypes")]
        [XmlArrayItem("ModelType")]
        public List<OptionModelType> ModelTypes { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class OptionModelType
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [XmlAttribute("name")]
        public string Name { get; set; }
        /// <summary>
        /// Read from the XML but not used by GetOptions, which selects a model by Name alone.
        /// </summary>
        [XmlAttribute("maintenanceType")]
        public string MaintenanceType { get; set; }
        [XmlArray("Options")]
        [XmlArrayItem("Option")]
        public List<ModelOption> Options { get; set; }
    }

    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ModelOption
    {
        [System.Diagnostics.DebuggerHidden]
        private string DebuggerDisplay => this.GetDebuggerDisplay();

        [XmlAttribute("optionType")]
        public string OptionType { get; set; }
        [XmlAttribute("name")]
        public string Name { get; set; }
        [XmlAttribute("mandatory")]
        public bool Mandatory { get; set; }
        [XmlAttribute("useComments")]
        public bool UseComments { get; set; }
        /// <summary>
        /// Parsed into the OptionValueName enum, so the default attribute must name one of its
        /// members.
        /// </summary>
        [XmlAttribute("default")]
        public OptionValueName Default { get; set; }
    }
}
