/*
 * Carries in-use uncertainty components for XML. Each numeric value is a nullable double marked
 * XmlIgnore, paired with a string property that XmlSerializer reads and writes under the element
 * name. Getters render the double through FormatForSerialization. Setters hand the incoming text
 * to SetUncertaintyComponentValue, with an expression naming the double to fill, so both
 * directions go through the inherited helpers. Stored XML depends on the element names, so they
 * must not change when properties are renamed.
 */
using System;
using System.Linq.Expressions;
using System.ServiceModel;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.Common.Models
{
    [Serializable]
    public class UncertanityInUseComponent : UncertanityComponent
    {
        /// <summary>
        /// This pattern holds for every pair below: XmlSerializer sees only the string side, and
        /// the lambda tells the setter which double to update.
        /// </summary>
        [XmlElement("U10", IsNullable = true)]
        public String U10String
        {
            get
            {
                return FormatForSerialization(U10);
            }
            set
            {
                SetUncertaintyComponentValue<UncertanityInUseComponent>(x => x.U10, value);
            }
        }

        /// <summary>
        /// XmlSerializer ignores this value; code uses it directly, while U10String carries it in
        /// XML.
        /// </summary>
        [XmlIgnore]
        public double? U10 { get; set; }

        [XmlElement("U11", IsNullable = true)]
        public String U11String
        {
            get
            {
                return FormatForSerialization(U11);
            }
            set
            {
                SetUncertaintyComponentValue<UncertanityInUseComponent>(x => x.U11, value);
            }
        }

        [XmlIgnore]
        public double? U11 { get; set; }

        [XmlElement("U12", IsNullable = true)]
        public String U12String
        {
            get
            {
                return FormatForSerialization(U12);
            }
            set
            {
                SetUncertaintyComponentValue<UncertanityInUseComponent>(x => x.U12, value);
            }
        }

        [XmlIgnore]
        public double? U12 { get; set; }

        [XmlElement("U13", IsNullable = true)]
        public String U13String
        {
            get
            {
                return FormatForSerialization(U13);
            }
            set
            {
                SetUncertaintyComponentValue<UncertanityInUseComponent>(x => x.U13, value);
            }

        }

        [XmlIgnore]
        public double? U14 { get; set; }

        /// <summary>
        /// Unlike the other elements, U14 and U15 use IsNullable = false, so a null string leaves
        /// the element out entirely instead of writing it with xsi:nil.
        /// </summary>
        [XmlElement("U14", IsNullable = false)]
        public String U14String
        {
            get
            {
                return FormatForSerialization(U14);
            }
            set
            {
                SetUncertaintyComponentValue<UncertanityInUseComponent>(x => x.U14, value);
            }

        }

        [XmlIgnore]
        public double? U15 { get; set; }

        [XmlElement("U15", IsNullable = false)]
        public String U15String
        {
            get
            {
                return FormatForSerialization(U15);
            }
            set
            {
                SetUncertaintyComponentValue<UncertanityInUseComponent>(x => x.U15, value);
            }

        }

        /// <summary>
        /// This is the backing value for U13String, declared after U15 rather than beside its
        /// string.
        /// </summary>
        [XmlIgnore]
        public double? U13 { get; set; }

        [XmlElement("Alpha2W", IsNullable = true)]
        public String Alpha2WString
        {
            get
            {
                return FormatForSerialization(Alpha2W);
            }
            set
            {
                SetUncertaintyComponentValue<UncertanityInUseComponent>(x => x.Alpha2W, value);
            }
        }

        [XmlIgnore]
        public double? Alpha2W { get; set; }

        [XmlElement("Alpha2WAlternate", IsNullable = true)]
        public String Alpha2WAlternateString
        {
            get
            {
                return FormatForSerialization(Alpha2WAlternate);
            }
            set
            {
                SetUncertaintyComponentValue<UncertanityInUseComponent>(x => x.Alpha2WAlternate, value);
            }
        }

        [XmlIgnore]
        public double? Alpha2WAlternate { get; set; }

        /// <summary>
        /// XmlSerializer calls ShouldSerialize plus the property name before writing; returning
        /// false while Alpha2WAlternate is null omits the element instead of writing it as nil.
        /// </summary>
        public bool ShouldSerializeAlpha2WAlternateString()
        {
            return Alpha2WAlternate.HasValue;
        }

        [XmlElement("Beta2W", IsNullable = true)]
        public String Beta2WString
        {
            get
            {
                return FormatForSerialization(Beta2W);
            }
            set
            {
                SetUncertaintyComponentValue<UncertanityInUseComponent>(x => x.Beta2W, value);
            }
        }

        [XmlIgnore]
        public double? Beta2W { get; set; }
        /// <summary>
        /// The element name AlphaValue differs from the property name, so stored XML and this
        /// attribute must stay in step if either changes.
        /// </summary>
        [XmlElement("AlphaValue", IsNullable = true)]

       
        public String AlphaWString
        {
            get
            {
                return FormatForSerialization(Alpha);
            }
            set
            {
                SetUncertaintyComponentValue<UncertanityInUseComponent>(x => x.Alpha, value);
            }
        }

        [XmlIgnore]
        public double? Alpha { get; set; }
        /// <summary>
        /// This is written as BetaValue and backed by Beta, not Beta2W.
        /// </summary>
        [XmlElement("BetaValue", IsNullable = true)]
        public String BetaWString
        {
            get
            {
                return FormatForSerialization(Beta);
            }
            set
            {
                SetUncertaintyComponentValue<UncertanityInUseComponent>(x => x.Beta, value);
            }
        }
        [XmlIgnore]
        public double? Beta { get; set; }

        [XmlElement("A1", IsNullable = true)]


        public String A1String
        {
            get
            {
                return FormatForSerialization(A1);
            }
            set
            {
                SetUncertaintyComponentValue<UncertanityInUseComponent>(x => x.A1, value);
            }
        }

        [XmlIgnore]
        public double? A1 { get; set; }
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances while
        /// reading XML.
        /// </summary>
        public UncertanityInUseComponent()
        {

        }
        /// <summary>
        /// Passes the option straight to the base constructor and sets nothing here.
        /// </summary>
        public UncertanityInUseComponent(Options option)
            : base(option)
        {
        }

     
    }
}
