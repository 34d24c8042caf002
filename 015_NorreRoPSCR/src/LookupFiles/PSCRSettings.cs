/*
 * Defines the object model read from a PSCR settings XML file and static lookups over it. Each
 * Setting carries a name, a type and an enabled flag. Subclasses add validation lists, decimal
 * formatting steps, per-model system parts or per-model options. Every lookup goes through
 * GetEnabledSetting, which picks the first enabled entry matching name, type and, in the generic
 * form, subclass. It throws KeyNotFoundException when none matches.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Diagnostics;
using NorreRo.Core.Common;

namespace NorreRo.PSCR.LookupFiles
{
	public enum SettingName
	{
		Validation,
		SystemDefinition,
		InstallationSiteCriteria,
		InstallationSiteEnvironmentCriteria,
		TasksCompleted,
		CalibrationData
	}

	public enum SettingType
	{
		General,
		Screen
	}

	public enum OptionValueName
	{
		None,
		Yes,
		No
	}

	/// <summary>
	/// All static methods work on the Instance inherited from LookupFilesDeserilizer; if its
	/// Settings list is null, the LINQ calls below throw ArgumentNullException.
	/// </summary>
	public class PSCRSettings : LookupFilesDeserilizer<PSCRSettings>
	{
		#region Variables and constractors

		/// <summary>
		/// Each list entry is an XML element named Setting inside a Settings element.
		/// </summary>
		[XmlArrayItem("Setting")]
		public List<Setting> Settings {
			get;
			set;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Duplicate entries may exist, but only the first enabled match is returned; a disabled
		/// entry is skipped as if absent, so the method never returns null.
		/// </summary>
		public static Setting GetEnabledSetting(SettingName settingName, SettingType settingType)
		{
			var setting = Instance.Settings.FirstOrDefault(x => x.Name == settingName 
				&& x.SettingType == settingType
				&& x.Enabled);
			
			if (setting == null)
			{
				throw new KeyNotFoundException(String.Format("Setting with key '{0}' was not found", settingName));
			}

			return setting;
		}

		public static T GetEnabledSetting<T>(SettingName settingName, SettingType settingType)
		where T : Setting
		{
			// OfType<T> filters before matching. An entry with the right name and type but another
			// subclass is ignored, and the call throws the same KeyNotFoundException as a missing
			// key.
			var setting = Instance.Settings.OfType<T>().FirstOrDefault(x => x.Name == settingName 
				&& x.SettingType == settingType 
				&& x.Enabled);

			if (setting == null)
			{
				throw new KeyNotFoundException(String.Format("Setting with key '{0}' was not found",
					settingName));
			}
			
			return setting;
		}

		public static bool IsModelTypeEnabled(string modelType)
		{
			var setting = GetEnabledSetting<ValidationSetting>(SettingName.Validation, SettingType.General);

			if (setting == null)
			{
				throw new InvalidCastException(String.Format("Setting with key '{0}' is not found or in incorrect type", 
						SettingName.Validation));
			}

			// Comparing with true turns a null AllowedDefinition or ModelTypes into false; for
			// example, ModelTypes ["X100"] with modelType "x100" gives true, and a null list gives
			// false.
			return setting.AllowedDefinition?.ModelTypes?.Any(mt => string.Equals(mt, modelType, StringComparison.InvariantCultureIgnoreCase)) == true;
		}

		public static bool IsManufacturerEnabled(string manufacturer)
		{
			var setting = GetEnabledSetting<ValidationSetting>(SettingName.Validation, SettingType.General);

			if (setting == null)
			{
				throw new InvalidCastException(String.Format("Setting with key '{0}' is not found or in incorrect type", 
						SettingName.Validation));
			}

			// Same rule as IsModelTypeEnabled, applied to the Manufacturers list of the same
			// Validation setting.
			return setting.AllowedDefinition?.Manufacturers?.Any(mt => string.Equals(mt, manufacturer, StringComparison.InvariantCultureIgnoreCase)) == true;
		}

		public static FormatSetting GetFormatting(SettingName settingName, SettingType settingType)
		{
			var setting = GetEnabledSetting<FormatSetting>(settingName, settingType);

			if (setting == null)
			{
				throw new InvalidCastException(String.Format("Setting with key '{0}' is not found or in incorrect type", 
						settingName));
			}

			return setting;
		}

		public static IEnumerable<SystemPart> GetSystemParts(SettingName settingName, SettingType settingType, string modelName)
		{
			var setting = GetEnabledSetting<SystemPartSetting>(settingName, settingType);

			if (setting == null)
			{
				throw new InvalidCastException(String.Format("Setting with key '{0}' is not found or in incorrect type", 
						settingName));
			}

			// Model names match case-insensitively and the first match wins. A null ModelTypes
			// list throws ArgumentNullException, and an entry with a null Name throws
			// NullReferenceException.
			var model = setting.ModelTypes.FirstOrDefault(m => m.Name.Equals(modelName, StringComparison.InvariantCultureIgnoreCase));

			// An unknown model or a model without Parts yields an empty sequence, so callers never
			// get null.
			return model?.Parts ?? Enumerable.Empty<SystemPart>();
		}

		public static IEnumerable<ModelOption> GetOptions(SettingName settingName, SettingType settingType, string modelName)
		{
			var setting = GetEnabledSetting<OptionSetting>(settingName, settingType);

			if (setting == null)
			{
				throw new InvalidCastException(String.Format("Setting with key '{0}' is not found or in incorrect type", 
						settingName));
			}

			// Matches the model as GetSystemParts does, returning an empty sequence for an unknown
			// model or missing Options.
			var model = setting.ModelTypes.FirstOrDefault(m => m.Name.Equals(modelName, StringComparison.InvariantCultureIgnoreCase));

			return model?.Options ?? Enumerable.Empty<ModelOption>();
		}
		
		#endregion
	}

	/// <summary>
	/// XmlInclude registers the four subclasses with XmlSerializer so a List&lt;Setting&gt; can
	/// hold them; such entries carry an xsi:type naming the subclass.
	/// </summary>
	[XmlInclude(typeof(FormatSetting))]
	[XmlInclude(typeof(ValidationSetting))]
	[XmlInclude(typeof(SystemPartSetting))]
	[XmlInclude(typeof(OptionSetting))]
	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public class Setting
	{
		#region Properties

		/// <summary>
		/// Enum attributes are read by member name, e.g. name="TasksCompleted"; a value naming no
		/// member makes XmlSerializer throw while reading.
		/// </summary>
		[XmlAttribute("name")]
		public SettingName Name { get; set; }

		/// <summary>
		/// A missing enabled attribute leaves false, so such a setting is never found by the
		/// lookups.
		/// </summary>
		[XmlAttribute("enabled")]
		public bool Enabled { get; set; }

		[XmlAttribute("settingType")]
		public SettingType SettingType { get; set; }
		#endregion

		#region Debug

		/// <summary>
		/// The debugger shows the text from GetDebuggerDisplay; nq drops the surrounding quotes.
		/// </summary>
		[DebuggerHidden]
		private string DebuggerDisplay => this.GetDebuggerDisplay();

		#endregion
	}

	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public class ValidationSetting : Setting
	{
		#region Properties

		[XmlElement("AllowedDefinition")]
		public AllowedDefinition AllowedDefinition { get; set; }

		#endregion

		#region Debug

		[DebuggerHidden]
		private string DebuggerDisplay => this.GetDebuggerDisplay();

		#endregion
	}

	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public class AllowedDefinition
	{
		#region Properties

		[XmlArrayItem("Manufacturer")]
		public List<string> Manufacturers {
			get;
			set;
		}

		[XmlArrayItem("ModelType")]
		public List<string> ModelTypes {
			get;
			set;
		}

		#endregion

		#region Debug

		[DebuggerHidden]
		private string DebuggerDisplay => this.GetDebuggerDisplay();

		#endregion
	}

	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public class FormatSetting : Setting
	{
		#region Properties

		/// <summary>
		/// Without XML attributes, these two are read from child elements named Incrementation and
		/// Decrementation.
		/// </summary>
		public decimal Incrementation { get; set; }

		public decimal Decrementation { get; set; }

		#endregion

		#region Debug

		[DebuggerHidden]
		private string DebuggerDisplay => this.GetDebuggerDisplay();

		#endregion
	}

	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public class SystemPartSetting : Setting
	{
		#region Properties

		[XmlArray("ModelTypes")]
		[XmlArrayItem("ModelType")]
		public List<SystemDefinitionModelType> ModelTypes { get; set; }

		#endregion

		#region Debug

		[DebuggerHidden]
		private string DebuggerDisplay => this.GetDebuggerDisplay();

		#endregion
	}

	public enum PartType
	{
		Base,
		SW,
		Tag,
		TagLocation,
		SCK,
		SCKLocation
	}

	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public class SystemDefinitionModelType
	{
		#region Properties

		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlArray("Parts")]
		[XmlArrayItem("Part")]
		public List<SystemPart> Parts { get; set; }

		#endregion

		#region Debug

		[DebuggerHidden]
		private string DebuggerDisplay => this.GetDebuggerDisplay();

		#endregion
	}

	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public class SystemPart
	{
		#region Properties
		
		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlAttribute("partType")]
		public PartType PartType { get; set; }
		#endregion

		#region Debug

		[DebuggerHidden]
		private string DebuggerDisplay => this.GetDebuggerDisplay();

		#endregion
	}

	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public class OptionSetting : Setting
	{
		#region Properties

		[XmlArray("ModelTypes")]
		[XmlArrayItem("ModelType")]
		public List<OptionModelType> ModelTypes { get; set; }

		#endregion

		#region Debug

		[DebuggerHidden]
		private string DebuggerDisplay => this.GetDebuggerDisplay();

		#endregion
	}

	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public class OptionModelType
	{
		#region Properties

		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlArray("Options")]
		[XmlArrayItem("Option")]
		public List<ModelOption> Options { get; set; }

		#endregion

		#region Debug

		[DebuggerHidden]
		private string DebuggerDisplay => this.GetDebuggerDisplay();

		#endregion
	}

	[DebuggerDisplay("{DebuggerDisplay,nq}")]
	public class ModelOption
	{
		#region Properties

		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlAttribute("mandatory")]
		public bool Mandatory { get; set; }

		[XmlAttribute("useComments")]
		public bool UseComments { get; set; }

		/// <summary>
		/// Without the attribute, the value is None, the enum's first member.
		/// </summary>
		[XmlAttribute("default")]
		public OptionValueName Default { get; set; }

		#endregion

		#region Debug

		[DebuggerHidden]
		private string DebuggerDisplay => this.GetDebuggerDisplay();

		#endregion
	}
}
