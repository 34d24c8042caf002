/*
 * Adds the uncertainty values U3 and U5 to U8 to the base component. Each value is a nullable
 * double in code and is exposed to XML as a string through a matching ...String property. The
 * getters and setters reuse the base formatting and parsing, so a set value of "0.5" is later
 * written as "0.5000000000000000", and blank text reads as null. The ShouldSerialize...String
 * methods follow the XmlSerializer naming convention. When ShouldSerializeEmptyElements is true,
 * which is the constructor default, every element is written and null ones become nil elements.
 * When it is false, only values that are present are written.
 */
namespace PRIRONOR.Certificates.Common.Models
{
    using System;
    using System.Xml.Serialization;
    using System.ComponentModel.DataAnnotations;

    [Serializable]
    [XmlInclude(typeof(ExtendedUncertaintyAtCalibrationComponent))]
    public class UncertanityAtCalibrationComponent : UncertanityComponent
    {
        [XmlElement("U3", IsNullable = true)]
        public string U3String
        {
            get { return FormatForSerialization(U3); }
            // The lambda returns object, so it arrives boxed in a conversion node.
            // SetPropertyValue unwraps that node to find the U3 property.
            set { SetUncertaintyComponentValue<UncertanityAtCalibrationComponent>(x => x.U3, value); }
        }
        [XmlIgnore]
        public double? U3 { get; set; }

        [XmlElement("U5", IsNullable = true)]
        public string U5String
        {
            get { return FormatForSerialization(U5); }
            set { SetUncertaintyComponentValue<UncertanityAtCalibrationComponent>(x => x.U5, value); }
        }
        [XmlIgnore]
        public double? U5 { get; set; }

        [XmlElement("U6", IsNullable = true)]
        public string U6String
        {
            get { return FormatForSerialization(U6); }
            set { SetUncertaintyComponentValue<UncertanityAtCalibrationComponent>(x => x.U6, value); }
        }
        [XmlIgnore]
        public double? U6 { get; set; }

        [XmlElement("U7", IsNullable = true)]
        public string U7String
        {
            get { return FormatForSerialization(U7); }
            set { SetUncertaintyComponentValue<UncertanityAtCalibrationComponent>(x => x.U7, value); }
        }
        [XmlIgnore]
        public double? U7 { get; set; }

        [XmlElement("U8", IsNullable = true)]
        public string U8String
        {
            get { return FormatForSerialization(U8); }
            set { SetUncertaintyComponentValue<UncertanityAtCalibrationComponent>(x => x.U8, value); }
        }
        [XmlIgnore]
        public double? U8 { get; set; }

        #region c'tor
        public UncertanityAtCalibrationComponent()
        {
        }

        /// <summary>
        /// The base constructor sets ShouldSerializeEmptyElements to true before recording the
        /// option.
        /// </summary>
        public UncertanityAtCalibrationComponent(Options option)
            : base(option)
        {
        }
        #endregion

        public bool ShouldSerializeU3String()
        {
            return ShouldSerializeEmptyElements
                ? true
                : U3.HasValue;
        }

        public bool ShouldSerializeU5String()
        {
            return ShouldSerializeEmptyElements
                ? true
                : U5.HasValue;
        }

        public bool ShouldSerializeU6String()
        {
            return ShouldSerializeEmptyElements
                ? true
                : U6.HasValue;
        }

        public bool ShouldSerializeU7String()
        {
            return ShouldSerializeEmptyElements
                ? true
                : U7.HasValue;
        }

        public bool ShouldSerializeU8String()
        {
            return ShouldSerializeEmptyElements
                ? true
                : U8.HasValue;
        }
    }
}
