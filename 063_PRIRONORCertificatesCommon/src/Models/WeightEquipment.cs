/*
 * Wraps a weight-set equipment record for certificate editing. Its XML detail text is parsed on
 * demand into a class, a weight system, a set type and a list of per-weight rows, and
 * GetSaveableEquipment writes those values back as XML. Allowed values for these fields come from
 * an equipment-attributes process, reached through a static proxy and queried with the weight-set
 * equipment type. The lazy getters only fill in once the base entity carries detail XML. Until
 * then they keep returning null.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml.Serialization;
using CommonServiceLocator;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable]
    public class WeightEquipment : EquipmentBase
    {
        /// <summary>
        /// Attribute names, used both as keys in the stored XML attribute list and as names passed
        /// to the attributes process.
        /// </summary>
        public const string WeightSetTypeKey = "WeightSetType";
        public const string ClassKey = "Class";
        public const string WeightSystemKey = "WeightSystem";
        /// <summary>
        /// Fallbacks that LoadDetails applies when the stored XML lacks the WeightSystem or
        /// WeightSetType attribute.
        /// </summary>
        public const string DefaultWeightSystem = "Metric";
        public const string DefaultWeightSetType = "OIML";
        public const string UnitOfMeasureKey = "UnitOfMeasure";
        public const string MissingCmvValidationSeverityKey = "MissingCMVValidationSeverity";
        public const string IsCombinableClassKey = "IsCombinableClass";
        public const string AllowedEquipmentClassesKey = "AllowedEquipmentClassesForDeviceClass";
        public const int MaxNumberOfDecimals = 10;

        /// <summary>
        /// Shared by every instance and created on first access through the service locator.
        /// </summary>
        private static IProxy<IEquipmentAttributesProcess> _attributeProcess;
        private string _class;
        private List<Detail> _details;
        private bool _isAvailable;
        private bool _isCustom;
        private bool _useEquipment;
        private string _weightSetType;
        private string _weightSystem;
        /// <summary>
        /// Cached list of set types, filled once and guarded by LockObject.
        /// </summary>
        private static IList<string> _weightSetTypes;
        private static readonly object LockObject = new object();

        /// <summary>
        /// Parameterless constructor, as XmlSerializer requires; both dates start at today.
        /// </summary>
        public WeightEquipment()
        {
            DateOfIssue = DateTime.Today;
            CalibrationDue = DateTime.Today;
        }

        /// <summary>
        /// Builds the wrapper from a registry record: available and not yet in use, with the custom
        /// flag, the favorite flag and the id copied from it.
        /// </summary>
        public WeightEquipment(Equipment weightSet) : base(weightSet)
        {
            IsAvailable = true;
            UseEquipment = false;
            IsCustom = weightSet.IsCustom;
            IsFavorite = weightSet.IsFavorite;
            Id = weightSet.Id;
        }

        [XmlIgnore]
        public bool IsFavorite { get; set; }

        /// <summary> The registry's id of the set, kept with the certificate (a resumed equipment screen keys its sets by it). </summary>
        public long Id { get; set; }

        private static IProxy<IEquipmentAttributesProcess> AttributeProcess
        {
            get
            {
                return _attributeProcess ??
                       (_attributeProcess =
                            ServiceLocator.Current.GetInstance<IProxyFactory>().CreateProxy<IEquipmentAttributesProcess>());
            }
        }


        /// <summary>
        /// Reading WeightSetType may trigger LoadDetails. The result is true only when the type
        /// string maps to OIML_WEIGHT_BASKET.
        /// </summary>
        public bool IsWeightBasket => ((WeightSetType)(object)WeightSetType.ToEnumByStringValue<WeightSetType>()) == Models.WeightSetType.OIML_WEIGHT_BASKET;


        /// <summary>
        /// Within this class only LoadDetails assigns it, as the sum of the nominal values, so
        /// later edits to Details do not change it.
        /// </summary>
        [XmlIgnore]
        public double TotalWeight { get; set; }

        public bool EditingLocked { get; set; }

        public bool IsCustom
        {
            get { return _isCustom; }
            set
            {
                _isCustom = value;
                RaisePropertyChanged(() => IsCustom);
            }
        }

        /// <summary>
        /// Serialized under the element name "WeightDetails". It stays null when the entity has no
        /// detail XML.
        /// </summary>
        [XmlArray("WeightDetails")]
        public List<Detail> Details
        {
            get
            {
                if (_details == null)
                {
                    LoadDetails();
                }
                return _details;
            }
            set { _details = value; }
        }


        public override bool UseEquipment
        {
            get { return _useEquipment; }
            set
            {
                _useEquipment = value;
                RaisePropertyChanged(() => UseEquipment);
            }
        }

        public bool IsAvailable
        {
            get { return _isAvailable; }
            set
            {
                _isAvailable = value;
                RaisePropertyChanged(() => IsAvailable);
            }
        }


        /// <summary>
        /// Each lazy getter calls LoadDetails when its own field is null, and LoadDetails
        /// overwrites all of them. For example, after setting Class to "F1" while WeightSystem is
        /// still null, reading WeightSystem reloads and puts back the stored class.
        /// </summary>
        public string Class
        {
            get
            {
                if (_class == null)
                {
                    LoadDetails();
                }
                return _class;
            }
            set
            {
                _class = value;
                RaisePropertyChanged(() => Class);
            }
        }


        public string WeightSystem
        {
            get
            {
                if (_weightSystem == null)
                {
                    LoadDetails();
                }
                return _weightSystem;
            }
            set
            {
                _weightSystem = value;
                RaisePropertyChanged(() => WeightSystem);
            }
        }


        public string WeightSetType
        {
            get
            {
                if (_weightSetType == null)
                {
                    LoadDetails();
                }
                return _weightSetType;
            }
            set
            {
                _weightSetType = value;
                RaisePropertyChanged(() => WeightSetType);
            }
        }

        /// <summary>
        /// Double-checked locking: the second null test inside the lock keeps a thread that waited
        /// from fetching again. The query has no filter (null) and is cached for the life of the
        /// process.
        /// </summary>
        public static IList<string> WeightSetTypes
        {
            get
            {
                if (_weightSetTypes == null)
                {
                    lock (LockObject)
                    {
                        if (_weightSetTypes != null)
                        {
                            return _weightSetTypes;
                        }
                        _weightSetTypes = AttributeProcess.Call(x => x.GetAttributeValues(EquipmentType.WeightSet.ToString(), WeightSetTypeKey, null));
                    }
                }
                return _weightSetTypes;
            }
        }

        /// <summary>
        /// Not cached, so each call goes to the attributes process, filtered by the given set type.
        /// </summary>
        public static IList<string> GetUnitsOfMeasure(string weightSetType)
        {
            return AttributeProcess.Call(x => x.GetAttributeValues(EquipmentType.WeightSet.ToString(), UnitOfMeasureKey, weightSetType));
        }

        public static IList<string> GetWeightSystems(string weightSetType)
        {
            return AttributeProcess.Call(x => x.GetAttributeValues(EquipmentType.WeightSet.ToString(), WeightSystemKey, weightSetType));
        }

        public static IList<string> GetWeightSetClasses(string weightSetType)
        {
            return AttributeProcess.Call(x => x.GetAttributeValues(EquipmentType.WeightSet.ToString(), ClassKey, weightSetType));
        }

        /// <summary>
        /// Returns null when nothing is configured for the class and throws when more than one
        /// value is configured. Otherwise it parses the single value case-insensitively, and
        /// Enum.Parse throws for a name that Severity lacks.
        /// </summary>
        public static Severity? CMVValidationSeverity(string weightClass)
        {
            var values = AttributeProcess.Call(x => x.GetAttributeValues(EquipmentType.WeightSet.ToString(), MissingCmvValidationSeverityKey, weightClass));
            if (values == null || values.Count == 0)
            {
                return null;
            }
            if (values.Count > 1)
            {
                throw new ConfigurationErrorsException("MissingCMVValidationSeverity element cannot contain more than one defined value");
            }
            return (Severity)Enum.Parse(typeof(Severity), values.First(), true);
        }

        /// <summary>
        /// A class with no configuration counts as combinable. bool.Parse accepts "true" or "false"
        /// in any case and throws on other text.
        /// </summary>
        public static bool MayWeightClassBeCombineWithOters(string className)
        {
            var values = AttributeProcess.Call(x => x.GetAttributeValues(EquipmentType.WeightSet.ToString(), IsCombinableClassKey, className));
            if (values == null || values.Count == 0)
            {
                return true;
            }
            if (values.Count > 1)
            {
                throw new ConfigurationErrorsException("Multilpe class configuration appeared in the configuration equipment attribute configuration. Check the configuration.");
            }
            return bool.Parse(values.First());
        }

        /// <summary>
        /// Parses the entity's detail XML and sets the class, the weight system, the set type, the
        /// rows and the total in one pass.
        /// </summary>
        public void LoadDetails()
        {
            // Without an entity or XML, the fields are left as they are, so null lazy fields
            // trigger this method again on each read.
            if (DataEntity?.Details == null)
            {
                return;
            }
            var elem = new System.Xml.XmlDocument();
            elem.LoadXml(DataEntity.Details);
            var details = elem.Deserialize<WeightDetails>();
            // Attribute names are matched case-sensitively. A missing class falls back to the name
            // of the entity's equipment class rather than to a constant.
            var existingClass = details.Attributes?.FirstOrDefault(x => x.Name.Equals(ClassKey));
            Class = (existingClass != null) ? existingClass.Value : DataEntity.EquipmentClass.Name;
            var inherentWeightSystem = details.Attributes?.FirstOrDefault(x => x.Name.Equals(WeightSystemKey));
            WeightSystem = (inherentWeightSystem != null) ? inherentWeightSystem.Value : DefaultWeightSystem;
            var inherentWeightSetType = details.Attributes?.FirstOrDefault(x => x.Name.Equals(WeightSetTypeKey));
            WeightSetType = (inherentWeightSetType != null) ? inherentWeightSetType.Value : DefaultWeightSetType;

            // A conventional value is taken only when ConventionalSpecified is set; otherwise the
            // row gets the conversion of a null. A missing Items array gives an empty list.
            _details = details.Items?.Select(x => new Detail
            {
                Order = x.Order,
                Nominal = (NumberDisplay)x.Nominal,
                NominalUom = x.NominalUom,
                Conventional = (NumberDisplay)(x.ConventionalSpecified ? x.Conventional : (double?)null),
                Tolerance = (NumberDisplay)x.Tolerance,
                Uncertainty = (NumberDisplay)x.Uncertainty,
                Description = x.Description,
                IsWeightBasket =x.IsWeightBasket
            }).ToList() ?? new List<Detail>();
            // For example, nominals of 1, 2 and 5 give a TotalWeight of 8.
            TotalWeight = _details.Sum(d => (double)d.Nominal);
        }

        /// <summary>
        /// Identity is the wrapped entity's id. The result is false when either side is null, even
        /// if both are null.
        /// </summary>
        public bool Equals(Equipment equipment)
        {
            if (DataEntity == null || equipment == null)
            {
                return false;
            }
            return DataEntity.Id == equipment.Id;
        }

        /// <summary>
        /// The Class, WeightSetType, WeightSystem and Details getters below may trigger LoadDetails
        /// first, so unset values are filled from the stored XML before writing.
        /// </summary>
        public override Equipment GetSaveableEquipment()
        {
            var saveableEquipment = base.GetSaveableEquipment();
            saveableEquipment.IsCustom = IsCustom;
            saveableEquipment.EditingLocked = EditingLocked;
            // The three attributes are always written, so a reload finds them and does not use the
            // fallbacks.
            var details = new WeightDetails
            {
                Attributes = new[]
                {
                    new EquipmentAttribute {Name = ClassKey, Value = Class},
                    new EquipmentAttribute {Name = WeightSetTypeKey, Value = WeightSetType},
                    new EquipmentAttribute {Name = WeightSystemKey, Value = WeightSystem}
                },
                Items = new WeightDetail[Details.Count]
            };
            for (var i = 0; i < Details.Count; i++)
            {
                var item = new WeightDetail
                {
                    Nominal = (double)Details[i].Nominal,
                    NominalUom = Details[i].NominalUom,
                    Conventional = (Details[i].Conventional != null) ? Details[i].Conventional.ActualValue : 0,
                    ConventionalSpecified = Details[i].Conventional != null && Details[i].Conventional.Actual != null,
                    Tolerance = (double)Details[i].Tolerance,
                    Uncertainty = (double)Details[i].Uncertainty,
                    Order = Details[i].Order,
                    Description = Details[i].Description,
                    IsWeightBasket = Details[i].IsWeightBasket
                };
                details.Items[i] = item;
            }
            // Only the XML text of the serialized details is kept on the entity, and LoadDetails
            // parses that text again.
            saveableEquipment.Details = details.Serialize().InnerXml;
            return saveableEquipment;
        }

        /// <summary>
        /// One weight in the set, written under the XML type name "WeightDetail". Most numbers are
        /// NumberDisplay values converted to and from double.
        /// </summary>
        [Serializable]
        [XmlType("WeightDetail")]
        public class Detail
        {
            public Detail()
            {
            }

            /// <summary>
            /// Convenience constructor that sets only the nominal value.
            /// </summary>
            public Detail(double nominal) : this()
            {
                Nominal = (NumberDisplay)nominal;
            }

            public int Order { get; set; }
            public NumberDisplay Nominal { get; set; }
            public string NominalUom { get; set; }
            public string Description { get; set; }
            public NumberDisplay Conventional { get; set; }
            public NumberDisplay Uncertainty { get; set; }
            public NumberDisplay Tolerance { get; set; }
            public bool IsWeightBasket { get; set; }

        }
    }
}
