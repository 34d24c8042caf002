/*
 * XML root model for a settings element that holds repeated counter settings and allowable model
 * entries, read into two lists. SettingList exposes only the counter settings, typed as the
 * abstract Setting base.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable()]
    [XmlType(AnonymousType = true)]
	[XmlRoot("settings", Namespace = "", IsNullable = false)]
    public class Settings
    {
        /// <summary>
        /// Both lists start empty, so a new instance has no null lists.
        /// </summary>
        public Settings()
        {
            SpecificCertificateCounter = new List<SpecificCertificateCounterSetting>();
            SpecificCertificateAllowableModels = new List<SpecificCertificateAllowableModel>();
        }

        /// <summary>
        /// No wrapper element: each item is a sibling specificCertificateCounterSetting element
        /// directly under settings, written without a namespace prefix.
        /// </summary>
        [XmlElement("specificCertificateCounterSetting", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<SpecificCertificateCounterSetting> SpecificCertificateCounter { get; set; }

        [XmlElement("specificCertificateAllowableModel", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<SpecificCertificateAllowableModel> SpecificCertificateAllowableModels { get; set; }

        [XmlIgnore()]
        public List<Setting> SettingList
        {
            get
            {
                // Built anew on each read, so adding to the returned list does not change
                // Settings; allowable models are not included.
                var list = new List<Setting>();
                if (SpecificCertificateCounter != null)
                    list.AddRange(SpecificCertificateCounter);
                
                return list;

            }
        }
    }

    // NOTE: generated, and manually updated to include xml attributes & element types that
    // we are needing to use

    [Serializable()]
    [XmlInclude(typeof(SpecificCertificateCounterSetting))]
    [XmlInclude(typeof(SpecificCertificateAllowableModel))]
    public abstract class Setting
    {
        /// <summary>
        /// Name is carried as an XML attribute by each derived setting type.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }
    }

    /// <summary>
    /// One counter setting, read from a specificCertificateCounterSetting element whose attributes
    /// carry a type, a minimum, a maximum and two flags.
    /// </summary>
    [Serializable()]
    [XmlType("specificCertificateCounterSetting")]
    [XmlRoot("specificCertificateCounterSetting", Namespace = "", IsNullable = false)]
    public class SpecificCertificateCounterSetting : Setting
    {
        [XmlAttribute]
        public string SpecificType { get; set; }
        [XmlAttribute]
        public int Minimum { get; set; }
        [XmlAttribute]
        public int Maximum { get; set; }
        [XmlAttribute]
        public bool IsTechnicianSpecific { get; set; }
        [XmlAttribute]
        public bool IsEditable { get; set; }
    }
}
