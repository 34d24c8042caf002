/*
 * Defines the shape that XmlSerializer reads the settings lookup file into. The Settings list
 * holds one element per entry. The XmlInclude attributes on Setting let an entry be read as any of
 * the four derived classes, which the lookups in SSTRSettings then pick out by type. Name, enabled
 * flag and setting type are XML attributes on each entry, and the derived classes add their own
 * child data.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

namespace NorreRo.SSTR.LookupFiles
{
    public partial class SSTRSettings
    {
        /// <summary>
        /// Each item of the list is written and read as a Setting element, and derived entries are
        /// told apart by the xsi:type attribute that the XmlInclude attributes permit.
        /// </summary>
        [XmlArrayItem("Setting")]
        public List<Setting> Settings { get; set; }
    }

    [XmlInclude(typeof(ReadingSetting))]
    [XmlInclude(typeof(FormatSetting))]
    [XmlInclude(typeof(MaterialSetting))]
    [XmlInclude(typeof(ValidationSetting))]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class Setting
    {
        [XmlAttribute("name")]
        public SettingName Name { get; set; }
        [XmlAttribute("enabled")]
        public bool Enabled { get; set; }
        [XmlAttribute("settingType")]
        public SettingType SettingType { get; set; }
        /// <summary>
        /// Only the debugger uses this text, and the derived classes that define their own version
        /// append their fields to it.
        /// </summary>
        [XmlIgnore]
        [DebuggerHidden]
        protected string DebuggerDisplay => $"{nameof(Name)}: {Name}; {nameof(SettingType)}: {SettingType}; {nameof(Enabled)}: {Enabled};";
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ValidationSetting : Setting
    {
        [XmlElement("AllowedDefinition")]
        public AllowedDefinition AllowedDefinition { get; set; }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class AllowedDefinition
    {
        [XmlArrayItem("Manufacturer")]
        public List<string> Manufacturers { get; set; }
        [XmlArrayItem("ModelType")]
        public List<string> ModelTypes { get; set; }

        [XmlIgnore]
        [DebuggerHidden]
        private string DebuggerDisplay => $"Manufacturers: {string.Join(",", Manufacturers)};" +
                                          $"ModelTypes: {string.Join(",", ModelTypes)};";
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class MaterialSetting : Setting
    {
        [XmlArrayItem("Material")]
        public List<string> Materials { get; set; }
        [DebuggerHidden]
        protected string DebuggerDisplay => base.DebuggerDisplay + $"Materials: {string.Join(",", Materials)};";
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class FormatSetting : Setting
    {
        /// <summary>
        /// These four values have no XML attribute, so they are read from child elements named
        /// after the properties.
        /// </summary>
        public decimal Incrementation { get; set; }
        public decimal Decrementation { get; set; }
        /// <summary>The smallest and largest value the screen accepts.</summary>
        public decimal MinimumValue { get; set; }
        public decimal MaximumValue { get; set; }

        [DebuggerHidden]
        protected string DebuggerDisplay => base.DebuggerDisplay + $"{nameof(Incrementation)}: {Incrementation}; {nameof(Decrementation)}: {Decrementation};";
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ReadingSetting : Setting
    {
        /// <summary>
        /// The list sits inside a wrapping Readings element that holds one Reading element per
        /// entry.
        /// </summary>
        [XmlArray("Readings")]
        [XmlArrayItem("Reading")]
        public List<Reading> Readings { get; set; }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class Reading
    {
        [XmlAttribute("ordinal")]
        public int Ordinal { get; set; }
        [DebuggerHidden]
        protected string DebuggerDisplay => $"{nameof(Ordinal)}: {Ordinal};";
    }
}
