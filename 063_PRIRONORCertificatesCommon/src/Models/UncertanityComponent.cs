/*
 * Base uncertainty component with a load, an option and the values U1, U2 and U4. Each value is a
 * nullable double exposed to XML as a string. Reading a ...String property formats the value
 * through FormatForSerialization. Writing one parses the text through
 * SetUncertaintyComponentValue, which locates the target property from a lambda and sets it by
 * reflection in SetPropertyValue. The ShouldSerialize methods decide which elements XmlSerializer
 * emits.
 */
namespace PRIRONOR.Certificates.Common.Models
{
    using System;
    using System.Xml.Serialization;
    using System.Linq.Expressions;
    using System.Globalization;

    using PRIRONOR.Certificates.Common.Utils;

    [Serializable]
    [XmlInclude(typeof(UncertanityInUseComponent))]
    [XmlInclude(typeof(UncertanityAtCalibrationComponent))]
    [XmlInclude(typeof(ExtendedUncertaintyAtCalibrationComponent))]
    public class UncertanityComponent
    {
        #region c'tor
        public UncertanityComponent()
        {
            // Empty elements are written by default. Setting this to false drops null uncertainty
            // values from the XML.
            ShouldSerializeEmptyElements = true;
        }

        public UncertanityComponent(Options option)
            : this()
        {
            Option = option;
        }
        #endregion

        /// <summary>
        /// ShouldSerializeLoad omits this element entirely when Load is null.
        /// </summary>
        [XmlElement("ComponentLoadValue")]
        public double? Load { get; set; }

        public Options Option { get; set; }

        [XmlElement("U1", IsNullable=true)]
        public string U1String
        {
            get { return FormatForSerialization(U1); }
            set { SetUncertaintyComponentValue<UncertanityComponent>(x => x.U1, value); }
        }
        [XmlIgnore]
        public double? U1 { get; set; }

        [XmlElement("U2", IsNullable=true)]
        public string U2String
        {
            get { return FormatForSerialization(U2); }
            set { SetUncertaintyComponentValue<UncertanityComponent>(x => x.U2, value); }
        }
        [XmlIgnore]
        public double? U2 { get; set; }

        [XmlElement("U4", IsNullable = true)]
        public virtual string U4String
        {
            get { return FormatForSerialization(U4); }
            set { SetUncertaintyComponentValue<UncertanityComponent>(x => x.U4, value); }
        }
        [XmlIgnore]
        public double? U4 { get; set; }

        [XmlIgnore]
        public bool ShouldSerializeEmptyElements { get; set; }

        /// <summary>
        /// A selector such as x =&gt; x.U1 on a double? property reaches here as a Convert node,
        /// because the lambda returns object, and the member is read from that node's operand. A
        /// body that is not a member access throws ArgumentException. A member that is a field
        /// rather than a property is left unchanged without an error. The value is set on this
        /// instance by reflection, so it must fit the property's type.
        /// </summary>
        public void SetPropertyValue<T>(Expression<Func<T, object>> propertySelector, Object value) where T : UncertanityComponent
        {
            MemberExpression memberExpress;
            UnaryExpression unaryExpress = propertySelector.Body as UnaryExpression;
            if (unaryExpress != null)
            {
                memberExpress = unaryExpress.Operand as MemberExpression;
            }
            else
            {
                memberExpress = propertySelector.Body as MemberExpression;
            }

            if (memberExpress != null)
            {
                var property = memberExpress.Member as System.Reflection.PropertyInfo;
                if (property != null)
                {
                    property.SetValue(this, value, null);
                }
            }
            else
            {
                throw new ArgumentException("Unable to set uncertanity component value - property was not found!");
            }
        }

        public bool ShouldSerializeLoad()
        {
            return Load.HasValue;
        }

        public bool ShouldSerializeU1String()
        {
            // When empty elements are allowed, the U1 element is always written, and a null value
            // appears as a nil element because of IsNullable.
            return ShouldSerializeEmptyElements
                ? true
                : U1.HasValue;
        }

        public bool ShouldSerializeU2String()
        {
            return ShouldSerializeEmptyElements
                ? true
                : U2.HasValue;
        }

        public bool ShouldSerializeU4String()
        {
            return ShouldSerializeEmptyElements
                ? true
                : U4.HasValue;
        }

        /// <summary>
        /// Truncates the value with the Utils Truncate extension, then writes it with 16 fixed
        /// decimals in invariant culture. For example, 1.5 becomes "1.5000000000000000". A null
        /// value returns null.
        /// </summary>
        protected string FormatForSerialization(double? uncertaintyComponentValue)
        {
            return uncertaintyComponentValue.HasValue
                       ? uncertaintyComponentValue.Value.Truncate(16).ToString("F16", CultureInfo.InvariantCulture)
                       : null;
        }

        protected void SetUncertaintyComponentValue<T>(Expression<Func<T, object>> propertySelector, string value) where T : UncertanityComponent
        {
            double? val = null;

            // Null, empty or whitespace text clears the property to null. Other text is parsed in
            // invariant culture, and text that is not a number throws a FormatException.
            if (!string.IsNullOrWhiteSpace(value))
            {
                val = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }

            this.SetPropertyValue<T>(propertySelector, val);
        }
    }
}
