/*
 * Uncertainty component that adds four nullable results and a list of substitution components to
 * the base component. Each result is held as a double? that XmlSerializer ignores. It is paired
 * with a string property that carries it under the XML element name given in that property's
 * attribute. The string getters format through the base's FormatForSerialization. The setters pass
 * the text, plus a lambda naming the target property, to SetUncertaintyComponentValue. Both
 * constructors create the substitution list, so it is not null right after construction.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable()]
    public class ExtendedUncertaintyAtCalibrationComponent : UncertanityAtCalibrationComponent
    {

        #region [ Properties ] 

        /// <summary>
        /// Serialized as repeated SubstitutionComponent elements inside a SubstitutionComponents
        /// wrapper element.
        /// </summary>
        [XmlArrayItem(ElementName = "SubstitutionComponent")]
        public List<UncertanityAtCalibrationComponent> SubstitutionComponents { get; set; }

        /// <summary>
        /// Serializes to the CombinedUncertanity property
        /// </summary>
        [XmlElement("CombinedUncertanity", IsNullable = true)]
        public string StandardUncertaintyOfDiscreteValuesString
        {
            get { return FormatForSerialization(StandardUncertaintyOfDiscreteValues); }
            // The lambda only names which property receives the result; turning the text into a
            // double? is left to SetUncertaintyComponentValue.
            set { this.SetUncertaintyComponentValue<ExtendedUncertaintyAtCalibrationComponent>(x => x.StandardUncertaintyOfDiscreteValues, value); }
        }

        /// <summary>
        /// Numeric value behind StandardUncertaintyOfDiscreteValuesString; XmlIgnore means it
        /// reaches XML only through that string property.
        /// </summary>
        [XmlIgnore()]
        public double? StandardUncertaintyOfDiscreteValues { get; set; }

        /// <summary>
        /// Serializes to the KValue property
        /// </summary>
        [XmlElement("KValue", IsNullable = true)]
        public string KFactorString
        {
            get { return FormatForSerialization(KFactor); }
            set { this.SetUncertaintyComponentValue<ExtendedUncertaintyAtCalibrationComponent>(x => x.KFactor, value); }
        }

        [XmlIgnore()]
        public double? KFactor { get; set; }

        /// <summary>
        /// Serializes to the ValuePrintedOnCompletedCertificate property
        /// </summary>
        [XmlElement("ValuePrintedOnCompletedCertificate", IsNullable = true)]
        public string ExpandedUncertaintyAtCalibrationString
        {
            get { return FormatForSerialization(ExpandedUncertaintyAtCalibration); }
            set { this.SetUncertaintyComponentValue<ExtendedUncertaintyAtCalibrationComponent>(x => x.ExpandedUncertaintyAtCalibration, value); }
        }

        [XmlIgnore()]
        public double? ExpandedUncertaintyAtCalibration { get; set; }

        /// <summary>
        /// Serializes to the WelchSatterthwaite property
        /// </summary>
        [XmlElement("WelchSatterthwaite", IsNullable = true)]
        public string VeffString
        {
            get { return FormatForSerialization(Veff); }
            set { this.SetUncertaintyComponentValue<ExtendedUncertaintyAtCalibrationComponent>(x => x.Veff, value); }
        }

        [XmlIgnore()]
        public double? Veff { get; set; }

        #endregion [ Properties ]

        #region [ Constructors ]

        public ExtendedUncertaintyAtCalibrationComponent()
        {
            SubstitutionComponents = new List<UncertanityAtCalibrationComponent>();
        }

        public ExtendedUncertaintyAtCalibrationComponent(Options option)
            : base(option)
        {
            SubstitutionComponents = new List<UncertanityAtCalibrationComponent>();
        }

        #endregion [ Constructors ]

        /// <summary>
        /// Serialization method to set the ShouldSerializeEmptyElements flag to false on substitution components.
        /// </summary>
        public bool ShouldSerializeSubstitutionComponents()
        {
            // XmlSerializer calls this method before writing the list, so serializing changes each
            // child's ShouldSerializeEmptyElements flag to false, and the flag stays false on
            // those objects afterward.
            foreach (UncertanityAtCalibrationComponent cmp in SubstitutionComponents)
            {
                cmp.ShouldSerializeEmptyElements = false;
            }

            // An empty list returns false, so no SubstitutionComponents element is written at all.
            return SubstitutionComponents.Count > 0;
        }
    }
}
