/*
 * Defines the object model that XmlSerializer fills from the settings XML read by PPMSettings.
 * Setting carries the name, settingType and enabled attributes that form the lookup key. Its
 * subclasses add per-model data: allowed manufacturers and model types, formatting steps, generic
 * value lists, system parts, options and calibration tests. Polymorphic elements resolve to a
 * concrete class through XmlInclude and the xsi:type attribute. Every class exposes a private
 * DebuggerDisplay string, built by DebuggerExtensions.GetDebuggerDisplay, for the debugger window.
 */
using PRIRONOR.Certificates.Common.Diagnostics;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

namespace NorreRo.PPM.LookupFiles
{
    /// <summary>
    /// XmlSerializer only accepts these listed subclasses in place of Setting. A new setting kind
    /// must be added here, or an element naming it in xsi:type fails to deserialize.
    /// </summary>
    [XmlIncludeAttribute(typeof(CalibrationInfoSetting))]
    [XmlIncludeAttribute(typeof(OptionSetting))]
    [XmlIncludeAttribute(typeof(SystemPartSetting))]
    [XmlIncludeAttribute(typeof(FormatSetting))]
    [XmlIncludeAttribute(typeof(ValidationSetting))]
    [XmlIncludeAttribute(typeof(GenericSetting))]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class Setting
    {
        
        /// <summary>
        /// Parsed into the SettingName enum, so the attribute text must equal a member name
        /// exactly; unknown text makes deserialization throw.
        /// </summary>
        [XmlAttributeAttribute("name")]
        public SettingName Name
        {
            get;
            set;
        }
        
        /// <summary>
        /// A missing attribute leaves false, and PPMSettings lookups skip disabled entries, so a
        /// setting needs enabled="true" to be found.
        /// </summary>
        [XmlAttributeAttribute("enabled")]
        public bool Enabled
        {
            get;
            set;
        }
        
        /// <summary>
        /// Together with Name this is the key the PPMSettings lookups match on.
        /// </summary>
        [XmlAttributeAttribute("settingType")]
        public SettingType SettingType
        {
            get;
            set;
        }
        
        /// <summary>
        /// Named by the DebuggerDisplay attribute above; nq shows the string without quotes. Each
        /// subclass declares its own copy so the debugger formats the derived object.
        /// </summary>
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ValidationSetting : Setting
    {
        /// <summary>
        /// When this element is absent, IsModelTypeEnabled and IsManufacturerEnabled both return
        /// false.
        /// </summary>
        [XmlElementAttribute("AllowedDefinition")]
        public AllowedDefinition AllowedDefinition
        {
            get;
            set;
        }
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class AllowedDefinition
    {
        /// <summary>
        /// With no XmlArray attribute the wrapper element takes the property name, Manufacturers,
        /// holding repeated Manufacturer elements.
        /// </summary>
        [XmlArrayItemAttribute("Manufacturer")]
        public List<string> Manufacturers
        {
            get;
            set;
        }
        /// <summary>
        /// Read from a ModelTypes wrapper holding ModelType elements; lookups compare entries
        /// ignoring case.
        /// </summary>
        [XmlArrayItemAttribute("ModelType")]
        public List<string> ModelTypes
        {
            get;
            set;
        }
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class FormatSetting : Setting
    {
        
        /// <summary>
        /// Without XML attributes this is read from a child element of the same name. XmlSerializer
        /// parses decimals in invariant form, so the text needs a dot separator.
        /// </summary>
        public decimal Incrementation
        {
            get;
            set;
        }
        
        public decimal Decrementation
        {
            get;
            set;
        }
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class GenericSetting : Setting
    {
        /// <summary>
        /// Each ModelType child is matched by its name attribute, ignoring case, in
        /// GetGenericSetting, which returns that entry's Values.
        /// </summary>
        [XmlArrayAttribute("ModelTypes")]
        [XmlArrayItemAttribute("ModelType")]
        public List<GenericSettingModelType> ModelTypes
        {
            get;
            set;
        }
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class GenericSettingModelType
    {
        [XmlAttributeAttribute("name")]
        public string Name
        {
            get;
            set;
        }
        
        /// <summary>
        /// Read from a child element named Values, because no XML attribute renames it.
        /// </summary>
        public GenericSettingValues Values
        {
            get;
            set;
        }
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class GenericSettingValues
    {
        
        /// <summary>
        /// Kept as raw text; nothing in this model checks it against the Values list.
        /// </summary>
        [XmlAttributeAttribute("default")]
        public string Default
        {
            get;
            set;
        }
        
        /// <summary>
        /// A missing attribute leaves false.
        /// </summary>
        [XmlAttributeAttribute("readOnly")]
        public bool ReadOnly
        {
            get;
            set;
        }
        
        /// <summary>
        /// XmlElement on a list means repeated Value elements sit directly inside Values, with no
        /// extra wrapper.
        /// </summary>
        [XmlElementAttribute("Value")]
        public List<string> Values
        {
            get;
            set;
        }
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartSetting : Setting
    {
        /// <summary>
        /// GetSystemParts uses the first ModelType whose name matches ignoring case.
        /// </summary>
        [XmlArrayAttribute("ModelTypes")]
        [XmlArrayItemAttribute("ModelType")]
        public List<SystemDefinitionModelType> ModelTypes
        {
            get;
            set;
        }
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemDefinitionModelType
    {
        [XmlAttributeAttribute("name")]
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// A missing Parts element leaves null, which GetSystemParts treats as an empty sequence.
        /// </summary>
        [XmlArrayAttribute("Parts")]
        [XmlArrayItemAttribute("Part")]
        public List<SystemPart> Parts
        {
            get;
            set;
        }
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPart
    {
        
        [XmlAttributeAttribute("name")]
        public string Name
        {
            get;
            set;
        }
        
        [XmlAttributeAttribute("section")]
        public string Section
        {
            get;
            set;
        }
        
        [XmlAttributeAttribute("rowVisualization")]
        public bool RowVisualization
        {
            get;
            set;
        }
        
        [XmlAttributeAttribute("useAnalyzerLocation")]
        public bool UseAnalyzerLocation
        {
            get;
            set;
        }
        
        /// <summary>
        /// Parsed into the PartType enum, so the attribute text must match a member name.
        /// </summary>
        [XmlAttributeAttribute("partType")]
        public PartType PartType
        {
            get;
            set;
        }
        
        /// <summary>
        /// Whether this element is absent or present but empty changes GetSystemParts. An absent
        /// element keeps the part for any maintenance type. An empty element returns the part only
        /// when no maintenance type is given.
        /// </summary>
        [XmlElementAttribute("MaintenanceTypes")]
        public SystemPartMaintenanceTypes MaintenanceTypes
        {
            get;
            set;
        }
        /// <summary>
        /// Name and value pairs are kept as strings, read from a Parameters wrapper of Parameter
        /// elements.
        /// </summary>
        [XmlArrayAttribute("Parameters")]
        [XmlArrayItemAttribute("Parameter")]
        public List<SystemPartParameter> Parameters
        {
            get;
            set;
        }
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartMaintenanceTypes
    {
        /// <summary>
        /// Repeated Value elements with no wrapper. Each is compared ignoring case with a
        /// MaintenanceType enum name.
        /// </summary>
        [XmlElementAttribute("Value")]
        public List<string> Values
        {
            get;
            set;
        }
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class SystemPartParameter
    {
        
        [XmlAttributeAttribute("name")]
        public string Name
        {
            get;
            set;
        }
        
        [XmlAttributeAttribute("value")]
        public string Value
        {
            get;
            set;
        }
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class OptionSetting : Setting
    {
        [XmlArrayAttribute("ModelTypes")]
        [XmlArrayItemAttribute("ModelType")]
        public List<OptionModelType> ModelTypes
        {
            get;
            set;
        }
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class OptionModelType
    {
        
        [XmlAttributeAttribute("name")]
        public string Name
        {
            get;
            set;
        }
        
        /// <summary>
        /// A plain string rather than the enum, so any text is accepted. GetOptions compares it
        /// with the enum name, or with the empty string when no maintenance type is given.
        /// </summary>
        [XmlAttributeAttribute("maintenanceType")]
        public string MaintenanceType
        {
            get;
            set;
        }
        /// <summary>
        /// A missing Options list makes GetOptions return an empty sequence.
        /// </summary>
        [XmlArrayAttribute("Options")]
        [XmlArrayItemAttribute("Option")]
        public List<ModelOption> Options
        {
            get;
            set;
        }
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ModelOption
    {
        
        [XmlAttributeAttribute("optionType")]
        public string OptionType
        {
            get;
            set;
        }
        
        [XmlAttributeAttribute("name")]
        public string Name
        {
            get;
            set;
        }
        
        [XmlAttributeAttribute("mandatory")]
        public bool Mandatory
        {
            get;
            set;
        }
        
        [XmlAttributeAttribute("useComments")]
        public bool UseComments
        {
            get;
            set;
        }
        
        /// <summary>
        /// Parsed into the OptionValueName enum; unknown text makes deserialization throw.
        /// </summary>
        [XmlAttributeAttribute("default")]
        public OptionValueName Default
        {
            get;
            set;
        }
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class CalibrationInfoSetting : Setting
    {
        [XmlArrayAttribute("ModelTypes")]
        [XmlArrayItemAttribute("ModelType")]
        public List<CalibrationModelType> ModelTypes
        {
            get;
            set;
        }
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class CalibrationModelType
    {
        
        [XmlAttributeAttribute("name")]
        public string Name
        {
            get;
            set;
        }
        
        [XmlAttributeAttribute("section")]
        public string Section
        {
            get;
            set;
        }
        
        /// <summary>
        /// Matched in GetCalibrationTests the same way as the option maintenance type. Several
        /// entries sharing the same name and maintenance type are all returned.
        /// </summary>
        [XmlAttributeAttribute("maintenanceType")]
        public string MaintenanceType
        {
            get;
            set;
        }
        /// <summary>
        /// Read from a CalibrationTests wrapper holding Test elements.
        /// </summary>
        [XmlArrayAttribute("CalibrationTests")]
        [XmlArrayItemAttribute("Test")]
        public List<CalibrationTest> CalibrationTests
        {
            get;
            set;
        }
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class CalibrationTest
    {
        
        [XmlAttributeAttribute("name")]
        public string Name
        {
            get;
            set;
        }
        
        [XmlAttributeAttribute("limit")]
        public string Limit
        {
            get;
            set;
        }
        
        /// <summary>
        /// Held as text only; nothing in this model interprets this or the other function
        /// attributes.
        /// </summary>
        [XmlAttributeAttribute("resultFunc")]
        public string ResultFunc
        {
            get;
            set;
        }
        
        [XmlAttributeAttribute("passFunc")]
        public string PassFunc
        {
            get;
            set;
        }
        
        [XmlAttributeAttribute("isActiveFunc")]
        public string IsActiveFunc
        {
            get;
            set;
        }
        
        /// <summary>
        /// Parsed into the CalibrationInfoType enum, so the attribute text must match a member
        /// name.
        /// </summary>
        [XmlAttributeAttribute("calibrationInfoType")]
        public CalibrationInfoType CalibrationInfoType
        {
            get;
            set;
        }
        
        /// <summary>
        /// Declared with the base type, so the concrete class is chosen by xsi:type from the
        /// subclasses registered on CalibrationTestParameters.
        /// </summary>
        [XmlElementAttribute("Parameters")]
        public CalibrationTestParameters Parameters
        {
            get;
            set;
        }
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    /// <summary>
    /// Registering ReferenceParameters lets a Parameters element with xsi:type naming it
    /// deserialize as that subclass instead of the empty base.
    /// </summary>
    [XmlIncludeAttribute(typeof(ReferenceParameters))]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class CalibrationTestParameters
    {
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class ReferenceParameters : CalibrationTestParameters
    {
        
        /// <summary>
        /// Read from the annotation attribute; left null when absent.
        /// </summary>
        [XmlAttributeAttribute("annotation")]
        public string Annotation
        {
            get;
            set;
        }
        
        [DebuggerHidden]
        private string DebuggerDisplay 
        {
            get 
            {
                return DebuggerExtensions.GetDebuggerDisplay(this);
            }
        }
    }
}
