/*
 * Reads lookup tables from XML and answers per-model questions: which burette volume types a model
 * may use, which equipment a model needs for a set of interchangeable boards, whether a titrator
 * setting is on, and the details of a named test. Each table class derives from
 * LookupFilesDeserilizer<T>, and its static queries read the shared Instance from that base. Model
 * names and subtypes are compared case-insensitively, but board names in the equipment query are
 * compared exactly.
 */
namespace NorreRo.Titrator.LookupFiles
{
    using NorreRo.Core.Common;
    using PRIRONOR.Certificates.Common.Models;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;


    [XmlRoot("BuretteVolumeTypes", Namespace = "", IsNullable = false)]
    public class BuretteVolumeTypes : LookupFilesDeserilizer<BuretteVolumeTypes>
    {
        [XmlElement("BuretteVolumeType", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<BuretteVolumeType> Types { get; set; }

        public static IEnumerable<string> GetAllBuretteVolumeTypes()
        {
            return Instance.Types.Select(x => x.Type).OrderBy(x => x);
        }

        /// <summary>
        /// A type is returned when the model is not in its DisallowedModels, and either its
        /// AllowedModels is empty or it names the model, so a disallow entry beats an allow entry.
        /// For example, a type allowing only "A" is returned for "a" but not for "B".
        /// </summary>
        public static IEnumerable<string> GetBuretteVolumeTypes(string modelName)
        {
            return Instance.Types
                .Where(x => !x.DisallowedModels.Any(m => string.Equals(m.ModelName, modelName, StringComparison.InvariantCultureIgnoreCase))
                            && (!x.AllowedModels.Any() || x.AllowedModels.Any(m => string.Equals(m.ModelName, modelName, StringComparison.InvariantCultureIgnoreCase))))
                .Select(x => x.Type)
                .OrderBy(x => x);
        }
    }

    public class BuretteVolumeType
    {
        public string Type { get; set; }

        [XmlArrayItem("AllowedModel")]
        public List<BaseAllowedModel> AllowedModels { get; set; }

        [XmlArrayItem("DisallowedModel")]
        public List<BaseAllowedModel> DisallowedModels { get; set; }
    }

    public class BaseAllowedModel
    {
        public string ModelName { get; set; }

        public string SubType { get; set; }
    }

    public class TitratorEquipmentRequirements : LookupFilesDeserilizer<TitratorEquipmentRequirements>
    {
        public List<RequiredEquipment> Equipments { get; set; }

        public static IList<RequiredEquipment> GetRequiredEquipment(string deviceModel, IEnumerable<string> interchangeableBoardTypes)
        {
            // With no boards selected, the single board name "replacement" stands in, so equipment
            // tied to that name, or to no board at all, can still match.
            var boards = new List<string> { "replacement" };
            if (!interchangeableBoardTypes.Any())
                interchangeableBoardTypes = boards;

            return Instance.Equipments
                .Select(requiredEquipment => new
                    {
                        requiredEquipment,
                        requiredBoards = (!requiredEquipment.RequiredForBoards.Any()) ? interchangeableBoardTypes : requiredEquipment.RequiredForBoards
                    })
                .SelectMany(d => d.requiredBoards, (d, board) => new {d, board})
                .Join(interchangeableBoardTypes, d => d.board
                    , selectedBoard => selectedBoard, (d, selectedBoard) => new {d, selectedBoard})
                .Select(d => new
                    {
                        d,
                        joinCollections = d.d.d.requiredEquipment.Models.Concat(d.d.d.requiredEquipment.OptionalModels)
                    })
                .Select(d => new 
                    {
                        d,
                        allowedModels = !d.d.d.d.requiredEquipment.Enabled
                            ? (!d.joinCollections.Any(m => m.ModelName.Equals(deviceModel, StringComparison.InvariantCultureIgnoreCase)) ? 
                                new List<BaseAllowedModel> { new BaseAllowedModel { ModelName = deviceModel } } : new List<BaseAllowedModel>())
                            : d.joinCollections
                    })
                .SelectMany(d => d.allowedModels, (d, model) => new {d, model})
                .Where(d => (!d.d.d.d.d.d.requiredEquipment.Enabled || d.model.ModelName.Equals(deviceModel, StringComparison.InvariantCultureIgnoreCase)))
                .Select(d => d.d.d.d.d.d.requiredEquipment)
                .ToList();
        }
    }

    [System.Diagnostics.DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class TitratorSetting
    {
        [XmlAttribute("name")]
        public TitratorSettingName Name { get; set; }

        [XmlAttribute("enabled")]
        public bool Enabled { get; set; }

        [XmlAttribute("settingType")]
        public SettingType SettingType { get; set; }

        [XmlArrayItem("AllowedModel")]
        public List<AllowedModel> AllowedModels { get; set; }

        [XmlIgnore]
        private string DebuggerDisplay => $"{nameof(Name)}: {Name}; {nameof(SettingType)}: {SettingType}; {nameof(Enabled)}: {Enabled}";
    }

    public class TitratorSettings : LookupFilesDeserilizer<TitratorSettings>
    {
        /// <summary>
        /// An allowed-model entry with this name matches any model and subtype, but it ranks below
        /// exact entries in GetAllowedModel.
        /// </summary>
        public static string AnyModel = "ANY";

        [XmlArrayItem("TitratorSetting")]
        public List<TitratorSetting> Settings { get; set; }

        public static TitratorSetting GetTitratorSetting(TitratorSettingName settingName, SettingType settingType)
        {
            // Only the first setting with this name and type is used, and a missing setting throws
            // rather than defaulting.
            var setting = Instance.Settings.FirstOrDefault(x => x.Name == settingName && x.SettingType == settingType);
            if (setting == null)
                throw new Exception($"Titrator setting with key '{settingName}' was not found");

            return setting;
        }

        public static bool IsSettingEnabled(TitratorSettingName settingName, string deviceModel, string subType, SettingType settingType = SettingType.General)
        {
            var setting = GetTitratorSetting(settingName, settingType);
            var isSettingFound = GetAllowedModel(deviceModel, subType, setting);

            // When the setting is enabled, AllowedModels is an allow list and the result is true
            // only if an entry matches. When it is disabled, the list is a deny list and the
            // result is true only if none matches. Boards are not consulted.
            return setting.Enabled ? (isSettingFound != null) : (isSettingFound == null);
        }

        /// <summary>
        ///     Note that the information requested here is defined as a screen value
        /// </summary>
        public static bool IsSettingEnabled(TitratorSettingName settingName, string deviceModel, string boardType, string subType)
        {
            // A null board becomes an empty board list, and an empty list lifts the board
            // restriction when the setting is enabled.
            return IsSettingEnabled(settingName, deviceModel, boardType != null ? new List<string> {boardType} : Enumerable.Empty<string>(), subType);
        }

        // Checks the screen settings
        public static bool IsSettingEnabled(TitratorSettingName settingName, string deviceModel, IEnumerable<string> boardTypes, string subType = null)
        {
            return IsSettingEnabled(settingName, deviceModel, SettingType.Screen, boardTypes, subType);
        }

        // Checks the overriden settings
        public static bool IsSettingEnabled(TitratorSettingName settingName, string deviceModel, SettingType settingType, IEnumerable<string> boardTypes, string subType = null)
        {
            var setting = GetTitratorSetting(settingName, settingType);
            var allowedModel = GetAllowedModel(deviceModel, subType, setting);

            // Enabled: a matched entry passes if it lists no boards, no boards are given, or the
            // lists overlap. Disabled: a matched entry denies only on overlap. For example, with a
            // disabled setting and an entry for X with board Cannister, boards [Burette] give true
            // and [Cannister] give false.
            return setting.Enabled ? (allowedModel != null && (!allowedModel.AllowedBoards.Any() || !boardTypes.Any() || allowedModel.AllowedBoards.Intersect(boardTypes).Any()))
                                   : (allowedModel == null || !allowedModel.AllowedBoards.Intersect(boardTypes).Any());
        }

        private static AllowedModel GetAllowedModel(string deviceModel, string subType, TitratorSetting setting)
        {
            // Candidates are this model's entries whose SubType equals the requested one or is
            // blank, plus every ANY entry. The ranking is exact subtype 0, then blank subtype 1,
            // then ANY 99, and the stable OrderBy keeps file order for ties. A null subType
            // matches a null SubType at rank 0.
            return setting.AllowedModels.Where(x => (EqualsIgnoreCase(x.ModelName, deviceModel) && (EqualsIgnoreCase(subType, x.SubType) || string.IsNullOrWhiteSpace(x.SubType))) || EqualsIgnoreCase(x.ModelName, AnyModel))
                .OrderBy(x => EqualsIgnoreCase(x.ModelName, AnyModel) ? 99 : !EqualsIgnoreCase(subType, x.SubType) ? 1 : 0).FirstOrDefault();
        }

        internal static bool EqualsIgnoreCase(string left, string right)
        {
            // Two nulls compare equal, and a null never equals a non-null string.
            return string.Equals(left, right, StringComparison.InvariantCultureIgnoreCase);
        }
    }

    public class TitratorTestDetails : LookupFilesDeserilizer<TitratorTestDetails>
    {
        public TitratorTestDetails()
        {
            Details = new List<TestDetail>();
        }

        public List<TestDetail> Details { get; set; }

        public static TestDetail GetTestDetail(string testName)
        {
            // First throws InvalidOperationException when no test name matches.
            return Instance.Details.First(x => x.TestName.Equals(testName, StringComparison.InvariantCultureIgnoreCase));
        }
    }

    public class RequiredEquipment
    {
        /// <summary>
        ///     Used to specify whether the rest of the settings in this object should be used or not
        /// </summary>
        [XmlAttribute("enabled")]
        public bool Enabled { get; set; }

        [XmlAttribute("name")]
        public EquipmentType EquipmentType { get; set; }

        [XmlArrayItem("Model")]
        public List<BaseAllowedModel> Models { get; set; }

        [XmlArrayItem("Model")]
        public List<BaseAllowedModel> OptionalModels { get; set; }

        [XmlArrayItem("EquipmentType")]
        public List<EquipmentType> ReplaceWith { get; set; }

        [XmlArrayItem("Board")]
        public List<string> RequiredForBoards { get; set; }
    }
}
